/*
 * Drives a three-button mechanism, one center button and two side buttons, that the player picks
 * with a mouse raycast. Pressing the center button toggles its isTarget flag. It also slides
 * moveLeft along local Z and moveRight along local X between 0.5 and 1.5, and fades the side
 * buttons between gray and their own colors. Side buttons refuse presses until the center's
 * isTarget is true, and then turn rotLeft or rotRight by 90 degrees. Every press sets the shared
 * Data.isModeRotating lock, and BtnPutUp, run from the last tween's completion, releases it,
 * raises the button and calls GameRoot.Instance.ErgodicEvent.
 */
using DG.Tweening;
using UnityEngine;

public class SpecialBtn05 : MonoBehaviour {

    public Renderer btnColor;

    /// <summary>
    /// Read in Awake before any graying, so it holds the material's starting color; other buttons
    /// read it through GetComponent when fading the side buttons.
    /// </summary>
    private Color originalColor;

    public Renderer centerBtn;
    public Renderer leftBtn;
    public Renderer rightBtn;

    public Transform moveLeft;
    public Transform moveRight;
    public Transform rotLeft;
    public Transform rotRight;

    /// <summary>
    /// Set only by the center button's PlayMoveAnim; side buttons check it on the center button to
    /// decide whether they may act.
    /// </summary>
    [HideInInspector]
    public bool isTarget = false;

    public string btntype;

    public int amount = 4;

    public float time = 0.15f;

    /// <summary>
    /// Distance the button sinks along -forward on press and rises in BtnPutUp; the two moves
    /// cancel, so the button ends where it started.
    /// </summary>
    private float movePos = 0.09f;

    private void Awake()
    {
        originalColor = btnColor.material.GetColor("_Color");
        // Side buttons start gray because they stay inactive until the center button is first
        // pressed.
        if (btntype != "center")
        {
            btnColor.material.SetColor("_Color", Data.gray);
        }
    }

    void Update () {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Every instance runs this check, but BtnPress sets Data.isModeRotating synchronously, so
        // instances updated later in the same frame stop at the early return below and the click
        // is handled once.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (UICamera.isOverUI)
            {
                return;
            }
            if (Data.isModeRotating)
            {
                return;
            }
            if (Physics.Raycast(ray, out hit))
            {
                if (Data.isModeRotating)
                {
                    return;
                }
                if (hit.collider.GetComponent<SpecialBtn05>())
                {
                    if (Data.isWin)
                    {
                        return;
                    }
                    if (Data.isFail)
                    {
                        return;
                    }
                    // Calls BtnPress on the hit button, which may be a different instance from the
                    // one running this Update.
                    hit.collider.GetComponent<SpecialBtn05>().BtnPress();
                }
            }
        }
	}

    public void BtnPress()
    {
        if (Data.isModeRotating)
        {
            return;
        }
        // A side button is ignored while the center's isTarget is false; the lock is not taken, so
        // nothing else changes.
        if (btntype != "center" && !centerBtn.GetComponent<SpecialBtn05>().isTarget)
        {
            return;
        }
        // Taken before any tween starts and released only in BtnPutUp, so no second press can
        // start while an animation runs.
        Data.isModeRotating = true;
        StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(amount, time));
        transform.position += -transform.forward * movePos;
        btnColor.material.SetColor("_Color", Color.white);

        if (btntype == "center")
        {
            PlayMoveAnim();
        }
        else if (btntype == "left")
        {
            PlayLeftRotAnim();
        }
        else if (btntype == "right")
        {
            PlayRightRotAnim();
        }
    }

    public void BtnPutUp()
    {
        Data.isModeRotating = false;
        transform.position += transform.forward * movePos;
        btnColor.material.SetColor("_Color", originalColor);
        GameRoot.Instance.ErgodicEvent();
    }

    public void PlayMoveAnim()
    {
        if (!isTarget)
        {
            isTarget = true;
            ChangeBtnColor(leftBtn, Data.gray, leftBtn.GetComponent<SpecialBtn05>().originalColor);
            ChangeBtnColor(rightBtn, Data.gray, rightBtn.GetComponent<SpecialBtn05>().originalColor);
            float startModel1 = 0.5f;
            float finishModel1 = 1.5f;
            // Tweens a captured local float and writes it as moveLeft's local Z on each update;
            // the values are absolute, so the model lands at 1.5 wherever it was before.
            DOTween.To(() => { return startModel1; }, x => { startModel1 = x; }, finishModel1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                moveLeft.localPosition = new Vector3(moveLeft.localPosition.x, moveLeft.localPosition.y, startModel1);
            });
            float startModel2 = 0.5f;
            float finishModel2 = 1.5f;
            // Only this second tween calls BtnPutUp; both tweens last 0.75 s, so the lock opens as
            // both moves end.
            DOTween.To(() => { return startModel2; }, x => { startModel2 = x; }, finishModel2, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                moveRight.localPosition = new Vector3(startModel2, moveRight.localPosition.y, moveRight.localPosition.z);
            })
                .OnComplete(()=>
                {
                    BtnPutUp();
                });
        }
        else if (isTarget)
        {
            // Reverse path: the side buttons fade back to gray and both models return from 1.5 to
            // 0.5.
            isTarget = false;
            ChangeBtnColor(leftBtn, leftBtn.GetComponent<SpecialBtn05>().originalColor, Data.gray);
            ChangeBtnColor(rightBtn, rightBtn.GetComponent<SpecialBtn05>().originalColor, Data.gray);
            float startModel1 = 1.5f;
            float finishModel1 = 0.5f;
            DOTween.To(() => { return startModel1; }, x => { startModel1 = x; }, finishModel1, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                moveLeft.localPosition = new Vector3(moveLeft.localPosition.x, moveLeft.localPosition.y, startModel1);
            });
            float startModel2 = 1.5f;
            float finishModel2 = 0.5f;
            DOTween.To(() => { return startModel2; }, x => { startModel2 = x; }, finishModel2, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                moveRight.localPosition = new Vector3(startModel2, moveRight.localPosition.y, moveRight.localPosition.z);
            })
                .OnComplete(() =>
                {
                    BtnPutUp();
                });
        }
    }

    public void PlayLeftRotAnim()
    {
        Quaternion startQuater = rotLeft.rotation;
        // Pre-multiplying applies the 90 degree turn about world -X on top of the current
        // rotation, so repeated presses keep adding quarter turns.
        Quaternion finishQuater = Quaternion.AngleAxis(90,-Vector3.right)* rotLeft.rotation;
        float start = 0;
        float finish = 1;
        DOTween.To(() => { return start; }, x => { start = x; }, finish, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            // The tween runs start from 0 to 1, and Lerp blends between the two fixed end
            // rotations by that fraction.
            rotLeft.rotation =Quaternion.Lerp(startQuater,finishQuater, start);
        })
        .OnComplete(() =>
        {
            // Rounds each local Euler angle to a whole degree so small float error, such as
            // 89.9998 becoming 90, does not build up across presses.
            rotLeft.localEulerAngles = new Vector3(Mathf.Round(rotLeft.localEulerAngles.x), Mathf.Round(rotLeft.localEulerAngles.y), Mathf.Round(rotLeft.localEulerAngles.z));
            BtnPutUp();
        });
    }

    public void PlayRightRotAnim()
    {
        Quaternion startQuater = rotRight.rotation;
        // Same quarter turn as the left button, but about world Z.
        Quaternion finishQuater = Quaternion.AngleAxis(90, Vector3.forward) * rotRight.rotation;
        float start = 0;
        float finish = 1;
        DOTween.To(() => { return start; }, x => { start = x; }, finish, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            rotRight.rotation = Quaternion.Lerp(startQuater, finishQuater, start);
        })
        .OnComplete(() =>
        {
            rotRight.localEulerAngles = new Vector3(Mathf.Round(rotRight.localEulerAngles.x), Mathf.Round(rotRight.localEulerAngles.y), Mathf.Round(rotRight.localEulerAngles.z));
            BtnPutUp();
        });
    }

    /// <summary>
    /// start is a parameter copy captured by the closure, so the tween changes only that copy and
    /// pushes it into the material on each update; the fade lasts 1 s.
    /// </summary>
    public void ChangeBtnColor(Renderer target,Color start, Color finish)
    {
        DOTween.To(() => { return start; }, x => { start = x; }, finish, 1).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            target.material.SetColor("_Color", start);
        });
    }
}
