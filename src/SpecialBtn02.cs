/*
 * Turns a clickable 3D button into a four-press cycle that shifts groups of objects and then puts
 * them back. On a left click, Update casts a ray from the mouse. It ignores the click while over
 * UI, while the shared Data.isModeRotating flag is set, or once Data.isWin or Data.isFail holds.
 * BtnPress sets that flag, starts the rotation sound, sinks and whitens the button, and hands off
 * to PlayMoveAnim. PlayMoveAnim reparents objects and tweens the groups. The last tween's
 * completion calls BtnPutUp, which clears the flag, raises the button, restores its colour and
 * calls GameRoot.Instance.ErgodicEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SpecialBtn02 : MonoBehaviour {

    public Renderer btnColor; //按钮的子对象  控制按钮颜色
    /// <summary>
    /// amount and time are only passed on to SoundMgr.Instance.PlayModelRotAudio.
    /// </summary>
    public int amount = 4;
    public float time = 0.15f;//模型旋转声音的动画效果  
    /// <summary>
    /// Distance the button sinks along -forward on press; BtnPutUp adds the same amount back, so
    /// the button ends where it started.
    /// </summary>
    private float movePos = 0.09f;
    public string btntype;
    private Color originalColor;//初始颜色
    /// <summary>
    /// Press counter: runs 1 to 4, and step 4 resets it to 0, so the fifth press repeats step 1.
    /// </summary>
    private int value;

    /// <summary>
    /// group1 to group4 are the moving parents; group0 receives the objects that stay still in a
    /// step.
    /// </summary>
    public Transform group0;
    public Transform group1;
    public Transform group2;
    public Transform group3;
    public Transform group4;
    /// <summary>
    /// listGroup1 to 3 are reparented on step 1 and listGroup4 to 6 on step 3.
    /// </summary>
    public List<GameObject> listGroup1 = new List<GameObject>();
    public List<GameObject> listGroup2 = new List<GameObject>();
    public List<GameObject> listGroup3 = new List<GameObject>();
    public List<GameObject> listGroup4 = new List<GameObject>();
    public List<GameObject> listGroup5 = new List<GameObject>();
    public List<GameObject> listGroup6 = new List<GameObject>();

    void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so the colour changes
        // below touch only this button.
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
                // Only a hit on the btnColor object counts, so a click elsewhere is ignored by
                // this instance.
                if (hit.transform.gameObject != btnColor.gameObject) { return; }//不是按钮颜色
                if (Data.isModeRotating) { return; }
                if (hit.collider.GetComponentInParent<SpecialBtn02>())
                {
                    if (Data.isWin)
                    {
                        return;
                    }
                    if (Data.isFail)
                    {
                        return;
                    }
                    hit.collider.GetComponentInParent<SpecialBtn02>().BtnPress();
                }
            }
        }
    }

    public void BtnPress()
    {
        if (Data.isModeRotating) { return; }
        // Set before any tween starts, so clicks during the 0.75 s animation are rejected until
        // BtnPutUp clears it.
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
        // Runs only from a tween's OnComplete, after the flag, position and colour are restored.
        GameRoot.Instance.ErgodicEvent();
    }


    //涉及动画运动逻辑的 几次点击会有旋转后（动画播放之后）的结果  有些许不同
    public void PlayMoveAnim()
    {
        // Trace: press 1 moves group1 to x 1 and group2 to x -1; press 2 returns both to x 0;
        // press 3 moves group3 to z 1 and group4 to z -1; press 4 returns them to z 0.
        value++;
        if (value == 1)
        {
            // Reparent before tweening so the listed objects ride with their group; assigning
            // Transform.parent keeps their world positions.
            SetGroup(listGroup1, group1);
            SetGroup(listGroup2, group2);
            SetGroup(listGroup3, group0);
            float startGroup1 = 0f;
            // Tweens a local float from 0 to 1 and writes it into group1's local x on each update;
            // x is set absolutely, so group1 must start at x 0 or it jumps.
            DOTween.To(() => startGroup1, x => startGroup1 = x, 1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                group1.localPosition = new Vector3(startGroup1, group1.localPosition.y, group1.localPosition.z);
            });
            float startGroup2 = 0f;
            // Only this tween has OnComplete; both share duration and ease, so they finish
            // together and BtnPutUp runs once per press.
            DOTween.To(() => startGroup2, x => startGroup2 = x, -1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                group2.localPosition = new Vector3(startGroup2, group2.localPosition.y, group2.localPosition.z);
            }).OnComplete(delegate ()
            {
                BtnPutUp();
            });
        }
        else if (value == 2)
        {
            // Assumes step 1 left group1 at x 1 and group2 at x -1; no reparenting here, so the
            // same children move back.
            float startGroup1 = 1f;
            DOTween.To(() => startGroup1, x => startGroup1 = x, 0, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                group1.localPosition = new Vector3(startGroup1, group1.localPosition.y, group1.localPosition.z);
            });
            float startGroup2 = -1f;
            DOTween.To(() => startGroup2, x => startGroup2 = x, 0, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                group2.localPosition = new Vector3(startGroup2, group2.localPosition.y, group2.localPosition.z);
            }).OnComplete(delegate ()
            {
                BtnPutUp();
            });
        }
        else if (value == 3)
        {
            // Same pattern as step 1 but along local z, with the other three lists.
            SetGroup(listGroup4, group3);
            SetGroup(listGroup5, group4);
            SetGroup(listGroup6, group0);
            float startGroup3 = 0f;
            DOTween.To(() => startGroup3, x => startGroup3 = x, 1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                group3.localPosition = new Vector3(group3.localPosition.x, group3.localPosition.y, startGroup3);
            });
            float startGroup4 = 0f;
            DOTween.To(() => startGroup4, x => startGroup4 = x, -1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                group4.localPosition = new Vector3(group4.localPosition.x, group4.localPosition.y, startGroup4);
            }).OnComplete(delegate ()
            {
                BtnPutUp();
            });
        }
        else if (value == 4)
        {
            // Reset before the tweens so the next press starts the cycle again at step 1.
            value = 0;
            float startGroup3 = 1f;
            DOTween.To(() => startGroup3, x => startGroup3 = x, 0, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                group3.localPosition = new Vector3(group3.localPosition.x, group3.localPosition.y, startGroup3);
            });
            float startGroup4 = -1f;
            DOTween.To(() => startGroup4, x => startGroup4 = x, 0, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                group4.localPosition = new Vector3(group4.localPosition.x, group4.localPosition.y, startGroup4);
            }).OnComplete(delegate ()
            {
                BtnPutUp();
            });
        }
    }
    //set父物体
    public void SetGroup(List<GameObject> child, Transform parent)
    {
        // Moves every listed object under the given parent; an empty list does nothing.
        for (int i = 0; i < child.Count; i++)
        {
            child[i].transform.parent = parent;
        }
    }
}
