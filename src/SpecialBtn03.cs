/*
 * Button whose btntype string picks its action. "move" toggles two objects between two fixed
 * positions, while "rotLeft" and "rotRight" turn one of two models by 90 degrees. Input is gated
 * the same way as SpecialBtn02, except the ray must hit this GameObject itself. BtnPress locks
 * Data.isModeRotating, plays the sound, sinks and whitens the button, and calls PlayMoveAnim. The
 * chosen tween's completion calls BtnPutUp, which unlocks the flag, restores the button and calls
 * GameRoot.Instance.ErgodicEvent.
 */
using UnityEngine;
using DG.Tweening;

public class SpecialBtn03 : MonoBehaviour {

    public Renderer btnColor; //按钮的子对象  控制按钮颜色

    public Transform rotModel1;//旋转的几个物体
    public Transform rotModel2;
    public GameObject moveModel3;//移动的几个物体
    public GameObject moveModel4;
    /// <summary>
    /// False means the move models sit at their -1 positions, and the next "move" press sends them
    /// to +1; true means the reverse.
    /// </summary>
    private bool isMove;//移动的模型朝向逻辑 是否已经移动

    public string btntype;
    private Color originalColor;//初始颜色
    public int amount = 4;
    public float time = 0.15f;//模型旋转声音的动画效果  
    /// <summary>
    /// Sink distance on press, added back in BtnPutUp.
    /// </summary>
    private float movePos = 0.09f;

    void Awake()
    {
        // Uses this renderer's own material instance, so only this button is recoloured.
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
                // Here the collider must be on the object carrying this script, unlike the
                // btnColor check in the other buttons.
                if (hit.transform.gameObject != this.gameObject) { return; }//不是按钮
                if (Data.isModeRotating) { return; }
                if (hit.collider.GetComponent<SpecialBtn03>())
                {
                    if (Data.isWin)
                    {
                        return;
                    }
                    if (Data.isFail)
                    {
                        return;
                    }
                    hit.collider.GetComponent<SpecialBtn03>().BtnPress();
                }
            }
        }
    }

    public void BtnPress()
    {
        if (Data.isModeRotating) { return; }
        Data.isModeRotating = true;
        StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(amount, time));//播放声音 针旋转声音
        transform.position += -transform.forward * movePos;//按下
        btnColor.material.SetColor("_Color", Color.white);//颜色
        PlayMoveAnim();

    }

    public void BtnPutUp()
    {
        Data.isModeRotating = false;
        transform.position += transform.forward * movePos;
        btnColor.material.SetColor("_Color", originalColor);
        GameRoot.Instance.ErgodicEvent();
    }

    //涉及动画运动逻辑的  根据例子写的运动动画
    public void PlayMoveAnim()
    {
        // btntype is matched by exact, case-sensitive string.
        if (btntype == "move")
        {
            if (!isMove)
            {
                // Flipped before tweening; Data.isModeRotating already blocks another press until
                // the tween ends.
                isMove = true;

                // moveModel3 moves on local z and moveModel4 on local x, both from -1 to 1; the
                // start is absolute, so a model not at -1 jumps there first.
                float startmodel3 = -1f;
                DOTween.To(() => startmodel3, x => startmodel3 = x, 1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
                {
                    moveModel3.transform.localPosition = new Vector3(moveModel3.transform.localPosition.x, moveModel3.transform.localPosition.y, startmodel3);
                });

                float startmodel4 = -1f;
                DOTween.To(() => startmodel4, x => startmodel4 = x, 1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
                {
                    moveModel4.transform.localPosition = new Vector3(startmodel4, moveModel4.transform.localPosition.y, moveModel4.transform.localPosition.z);
                }).OnComplete(delegate ()
                {
                    BtnPutUp();
                });

            }
            else if (isMove)
            {
                isMove = false;

                float startmodel3 = 1f;
                DOTween.To(() => startmodel3, x => startmodel3 = x, -1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
                {
                    moveModel3.transform.localPosition = new Vector3(moveModel3.transform.localPosition.x, moveModel3.transform.localPosition.y, startmodel3);
                });

                float startmodel4 = 1f;
                DOTween.To(() => startmodel4, x => startmodel4 = x, -1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
                {
                    moveModel4.transform.localPosition = new Vector3(startmodel4, moveModel4.transform.localPosition.y, moveModel4.transform.localPosition.z);
                }).OnComplete(delegate ()
                {
                    BtnPutUp();
                });
            }

        }
        else if (btntype == "rotLeft")
        {
            // rotLeft turns rotModel1 about world forward; rotRight turns rotModel2 about world
            // -right.
            RotFunction(rotModel1, Vector3.forward);
        }
        else if (btntype == "rotRight")
        {
            RotFunction(rotModel2, -Vector3.right);
        }
    }
    //手动旋转的物体逻辑
    public void RotFunction(Transform model, Vector3 vec)
    {
        Quaternion startQuater;
        Quaternion finishQuater;
        startQuater = model.rotation;
        // Multiplying on the left applies the turn about a world axis. For example, forward gives
        // a 90 degree turn about world z whatever the model's current orientation.
        finishQuater = Quaternion.AngleAxis(90, vec) * model.rotation;//返回一个绕axis旋转angle度的四元数（按点乘方向旋转 变化后的之前的位置）
        float start = 0;
        DOTween.To(() => start, x => start = x, 1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            // start eases from 0 to 1 with InOutQuint, so the model eases between the two stored
            // rotations.
            model.rotation = Quaternion.Lerp(startQuater, finishQuater, start);//根据平滑度返回一个介于startingRotation和finalRotation之间的四元数，该四元数会根据插值系数start进行旋转。
        }).OnComplete(delegate ()
        {
            // Rounds local Euler angles to whole degrees so float drift, such as 89.99997, does
            // not build up over repeated 90 degree turns.
            model.localEulerAngles = new Vector3(Mathf.Round(model.localEulerAngles.x), Mathf.Round(model.localEulerAngles.y), Mathf.Round(model.localEulerAngles.z));
            BtnPutUp();
        });
    }
}
