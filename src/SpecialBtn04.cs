/*
 * Button that toggles three models between two preset positions. Clicks are gated as in
 * SpecialBtn02 and only count on the btnColor object. BtnPress locks Data.isModeRotating, sinks
 * and whitens the button, then calls PlayUpAnim or PlayDownAnim according to isMove. Each of those
 * flips isMove, tweens all three models over 0.75 s, and ends in BtnPutUp, which unlocks, restores
 * the button and calls GameRoot.Instance.ErgodicEvent.
 */
using UnityEngine;
using DG.Tweening;

public class SpecialBtn04 : MonoBehaviour {

    public Renderer btnColor; //按钮的子对象  控制按钮颜色
    /// <summary>
    /// Passed only to SoundMgr.Instance.PlayModelRotAudio.
    /// </summary>
    public int amount = 4;
    public float time = 0.15f;//模型旋转声音的动画效果  

    public string btntype;
    public Transform model1;
    public Transform model2;
    public Transform model3;
    private Color originalColor;//初始颜色
    /// <summary>
    /// Sink distance on press, added back in BtnPutUp.
    /// </summary>
    private float movePos = 0.09f;
    /// <summary>
    /// False means the models are at their first positions, so the next press runs PlayUpAnim.
    /// </summary>
    private bool isMove;

    void Awake()
    {
        // Renderer.material is this renderer's own instance, so recolouring affects only this
        // button.
        originalColor = btnColor.material.GetColor("_Color");
    }

    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0))//鼠标按下
        {
            if (UICamera.isOverUI)
            {
                return;
            }

            if (Data.isModeRotating) { return; }
            if (Physics.Raycast(ray, out hit))
            {
                // Clicks on any object other than btnColor are ignored by this instance.
                if (hit.transform.gameObject != btnColor.gameObject) { return; }//不是按钮颜色
                if (Data.isModeRotating) { return; }
                if (hit.collider.GetComponentInParent<SpecialBtn04>())
                {
                    if (Data.isWin)
                    {
                        return;
                    }
                    if (Data.isFail)
                    {
                        return;
                    }
                    hit.collider.GetComponentInParent<SpecialBtn04>().BtnPress();
                }
            }
        }
    }

    public void BtnPress()
    {
        if (Data.isModeRotating) { return; }
        // Stays set until the last tween's OnComplete runs BtnPutUp, so presses during the
        // animation are rejected.
        Data.isModeRotating = true;
        StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(amount, time));//播放声音 针旋转声音
        transform.position += -transform.forward * movePos;//按下
        btnColor.material.SetColor("_Color", Color.white);//颜色
        // Alternates: the first press plays up, the second plays down, and so on.
        if (!isMove)
        {
            PlayUpAnim();
        }
        else
        {
            PlayDownAnim();
        }

    }

    public void BtnPutUp()
    {
        Data.isModeRotating = false;
        transform.position += transform.forward * movePos;
        btnColor.material.SetColor("_Color", originalColor);
        GameRoot.Instance.ErgodicEvent();
    }



    //涉及动画运动逻辑的  根据例子写的运动动画
    public void PlayUpAnim()
    {
        // Flipped at the start; the shared flag prevents a second press before the tweens finish.
        isMove = true;
        // Trace: model1 local y goes from 2 to 3, model2 local x from -1 to -2, model3 local z
        // from -1 to -2. Starts are absolute, so a model elsewhere snaps to them.
        float startModel1 = 2f;
        DOTween.To(() => startModel1, x => startModel1 = x, 3, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            model1.localPosition = new Vector3(model1.localPosition.x, startModel1, model1.localPosition.z);
        });
        float startModel2 = -1f;
        DOTween.To(() => startModel2, x => startModel2 = x, -2, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            model2.localPosition = new Vector3(startModel2, model2.localPosition.y, model2.localPosition.z);
        });
        float startModel3 = -1f;
        DOTween.To(() => startModel3, x => startModel3 = x, -2, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            model3.localPosition = new Vector3(model3.localPosition.x, model3.localPosition.y, startModel3);
        }).OnComplete(delegate ()
        {
            BtnPutUp();
        });
    }
    public void PlayDownAnim()
    {
        // Exact reverse of PlayUpAnim: y from 3 to 2, x from -2 to -1, z from -2 to -1.
        isMove = false;
        float startModel1 = 3f;
        DOTween.To(() => startModel1, x => startModel1 = x, 2, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            model1.localPosition = new Vector3(model1.localPosition.x, startModel1, model1.localPosition.z);
        });
        float startModel2 = -2f;
        DOTween.To(() => startModel2, x => startModel2 = x, -1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            model2.localPosition = new Vector3(startModel2, model2.localPosition.y, model2.localPosition.z);
        });
        float startModel3 = -2f;
        DOTween.To(() => startModel3, x => startModel3 = x, -1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            model3.localPosition = new Vector3(model3.localPosition.x, model3.localPosition.y, startModel3);
        }).OnComplete(delegate ()
        {
            // Unlocks once all three tweens, sharing duration and ease, have finished.
            BtnPutUp();
        });
    }
}
