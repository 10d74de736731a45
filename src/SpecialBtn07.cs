/*
 * Moves two models one unit at a time with four buttons: "LL" and "LR" shift ModelLeft along world
 * X by -1 and +1, and "RR" and "RL" shift ModelRight along world Z by -1 and +1. CheckModelPos
 * decides from the current positions whether a button may still act. A button that has reached its
 * limit is shown in Data.gray1 and flagged isGray. Pressing one button of a pair restores the
 * color of its partner, found through otherBtnColor, if that partner was gray. Like the other
 * button scripts, it takes Data.isModeRotating on press and releases it in BtnPutUp, which then
 * calls GameRoot.Instance.ErgodicEvent.
 */
using DG.Tweening;
using UnityEngine;

public class SpecialBtn07 : MonoBehaviour {

    public Renderer btnColor;
    public Renderer otherBtnColor;

    private Color originalColor;

    public string btntype;

    public Transform ModelLeft;
    public Transform ModelRight;

    /// <summary>
    /// Tracks whether the button is currently shown gray; the partner button reads and clears it in
    /// PlayMove.
    /// </summary>
    public bool isGray = false;

    /// <summary>
    /// Passed with time to SoundMgr's rotation audio coroutine.
    /// </summary>
    private int amount = 2;

    private float time = 0.3f;

    private float movePos = 0.09f;

    private void Awake()
    {
        originalColor = btnColor.material.GetColor("_Color");

        // A button already at its limit when the scene starts is grayed with a zero-length fade.
        if (!CheckModelPos())
        {
            isGray = true;
            ChangeBtnColor(btnColor, originalColor, Data.gray1, 0);
        }
    }

    private void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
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
                if (hit.transform.gameObject != gameObject)
                {
                    return;
                }
                if (Data.isModeRotating)
                {
                    return;
                }
                if (hit.collider.GetComponent<SpecialBtn07>())
                {
                    if (Data.isWin)
                    {
                        return;
                    }
                    if (Data.isFail)
                    {
                        return;
                    }
                    // Checked on this instance, which is the hit one because of the gameObject
                    // test above, so a blocked button ignores clicks.
                    if (!CheckModelPos())
                    {
                        return;
                    }
                    hit.collider.GetComponent<SpecialBtn07>().BtnPress();
                }
            }
        }
    }

    public bool CheckModelPos()
    {
        // The casts truncate toward zero, so positions are compared in whole units. For example,
        // ModelLeft at x = -3 blocks LL and at x = 0 blocks LR, which keeps it between -3 and 0,
        // and RR and RL hold ModelRight's z to the same range.
        int LPos = (int)ModelLeft.position.x;
        int RPos = (int)ModelRight.position.z;
        if (btntype == "LL" && LPos == -3)
        {
            return false;
        }
        if (btntype == "LR" && LPos == 0)
        {
            return false;
        }
        if (btntype == "RR" && RPos == -3)
        {
            return false;
        }
        if (btntype == "RL" && RPos == 0)
        {
            return false;
        }

        return true;
    }

    public void BtnPress()
    {
        if (Data.isModeRotating)
        {
            return;
        }
        Data.isModeRotating = true;
        StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(amount, time));
        transform.position += -transform.forward * movePos;
        btnColor.material.SetColor("_Color", Color.white);
        PlayMove();
    }

    /// <summary>
    /// isChange false leaves the button's color alone, so a gray set just before in PlayMove is not
    /// replaced by originalColor.
    /// </summary>
    public void BtnPutUp(bool isChange = true)
    {
        Data.isModeRotating = false;
        transform.position += transform.forward * movePos;
        if (isChange)
        {
            btnColor.material.SetColor("_Color", originalColor);
        }
        GameRoot.Instance.ErgodicEvent();
    }

    public void PlayMove()
    {
        if (btntype == "LR")
        {
            // Moving away from a limit frees the partner, so its gray is faded to this button's
            // own originalColor and its flag is cleared. For example, at x = -3 LL is gray;
            // pressing LR fades LL back and moves the model to -2.
            if (otherBtnColor.GetComponent<SpecialBtn07>().isGray)
            {
                ChangeBtnColor(otherBtnColor, Data.gray1, originalColor);
                otherBtnColor.GetComponent<SpecialBtn07>().isGray = false;
            }
            float start = ModelLeft.position.x;
            // start is read from the current position, so each press moves exactly one unit from
            // wherever the model sits.
            float finish = start + 1;
            DOTween.To(() => { return start; }, x => { start = x; }, finish, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                ModelLeft.position = new Vector3(start, ModelLeft.position.y, ModelLeft.position.z);
            })
            .OnComplete(() =>
            {
                bool isChange = true;
                // Re-checked after the move: pressing LR at x = -1 ends at 0, so LR grays itself
                // and keeps that gray through BtnPutUp.
                if (!CheckModelPos())
                {
                    isGray = true;
                    isChange = false;
                    ChangeBtnColor(btnColor, originalColor, Data.gray1, 0);
                }
                BtnPutUp(isChange);
            });
        }
        else if (btntype == "LL")
        {
            if (otherBtnColor.GetComponent<SpecialBtn07>().isGray)
            {
                ChangeBtnColor(otherBtnColor, Data.gray1, originalColor);
                otherBtnColor.GetComponent<SpecialBtn07>().isGray = false;
            }
            // Mirror of LR: one unit toward -X, graying itself when x reaches -3.
            float start = ModelLeft.position.x;
            float finish = start - 1;
            DOTween.To(() => { return start; }, x => { start = x; }, finish, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                ModelLeft.position = new Vector3(start, ModelLeft.position.y, ModelLeft.position.z);
            })
            .OnComplete(() =>
            {
                bool isChange = true;
                if (!CheckModelPos())
                {
                    isGray = true;
                    isChange = false;
                    ChangeBtnColor(btnColor, originalColor, Data.gray1, 0);
                }
                BtnPutUp(isChange);
            });
        }

        else if (btntype == "RL")
        {
            if (otherBtnColor.GetComponent<SpecialBtn07>().isGray)
            {
                ChangeBtnColor(otherBtnColor, Data.gray1, originalColor);
                otherBtnColor.GetComponent<SpecialBtn07>().isGray = false;
            }
            // ModelRight moves along world Z instead; RL adds one unit and is blocked at z = 0.
            float start = ModelRight.position.z;
            float finish = start + 1;
            DOTween.To(() => { return start; }, x => { start = x; }, finish, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                ModelRight.position = new Vector3(ModelRight.position.x, ModelRight.position.y,start);
            })
            .OnComplete(() =>
            {
                bool isChange = true;
                if (!CheckModelPos())
                {
                    isGray = true;
                    isChange = false;
                    ChangeBtnColor(btnColor, originalColor, Data.gray1, 0);
                }
                BtnPutUp(isChange);
            });
        }

        else if (btntype == "RR")
        {
            if (otherBtnColor.GetComponent<SpecialBtn07>().isGray)
            {
                ChangeBtnColor(otherBtnColor, Data.gray1, originalColor);
                otherBtnColor.GetComponent<SpecialBtn07>().isGray = false;
            }
            // RR subtracts one unit and is blocked at z = -3.
            float start = ModelRight.position.z;
            float finish = start - 1;
            DOTween.To(() => { return start; }, x => { start = x; }, finish, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(() =>
            {
                ModelRight.position = new Vector3(ModelRight.position.x, ModelRight.position.y,start);
            })
            .OnComplete(() =>
            {
                bool isChange = true;
                if (!CheckModelPos())
                {
                    isGray = true;
                    isChange = false;
                    ChangeBtnColor(btnColor, originalColor, Data.gray1, 0);
                }
                BtnPutUp(isChange);
            });
        }
    }

    /// <summary>
    /// start is a captured parameter copy that the tween advances and writes into the material on
    /// each update; time defaults to 0.5 s, and callers pass 0 when graying a button that has
    /// reached its limit.
    /// </summary>
    public void ChangeBtnColor(Renderer target, Color start, Color finish, float time = 0.5f)
    {
        DOTween.To(() => { return start; }, x => { start = x; }, finish, time).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            target.material.SetColor("_Color", start);
        });
    }
}
