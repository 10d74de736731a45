/*
 * A clickable 3D button that, when pressed, sinks in, turns white and slides three models one
 * after another along local y, alternating direction on each press. Update raycasts on left mouse
 * down and presses only when no UI is hit, no rotation is running, the game is neither won nor
 * failed, and the paired button behind otherBtnColor is not down. BtnPress sets
 * Data.isModeRotating as a lock. Each movement tween ends in BtnPutUp, which clears the lock,
 * raises the button, restores its colour and calls GameRoot.Instance.ErgodicEvent. A "Left" button
 * moves the models toward -1 and any other button moves them toward +1.
 */
using DG.Tweening;
using UnityEngine;

public class SpecialBtn08 : MonoBehaviour
{
    public Renderer btnColor;
    public Transform model1;
    public Transform model2;
    public Transform model3;
    public Renderer otherBtnColor;
    /// <summary>
    /// Only the exact string "Left" selects the left sequences; any other value, null included,
    /// runs the right ones.
    /// </summary>
    public string btntype;
    /// <summary>
    /// Both the left and the right sequences use this ease and leftTime, in both directions.
    /// </summary>
    public Ease leftEase;
    public float leftTime;
    /// <summary>
    /// Goes true as soon as a move-up starts and false only when a move-down finishes; the paired
    /// button reads it to refuse presses.
    /// </summary>
    public bool isDown;

    private Color originalColor;
    /// <summary>
    /// Flags that flip on every press so the next press of that side reverses the previous
    /// movement.
    /// </summary>
    private bool leftDir;
    private bool rightDir;
    /// <summary>
    /// Passed with time to SoundMgr.PlayModelRotAudio when a press starts.
    /// </summary>
    public int amount = 2;
    public float time = 0.3f;

    /// <summary>
    /// Distance the button is pushed along -forward on press and brought back in BtnPutUp.
    /// </summary>
    private float movePos = 0.09f;

    private void Awake()
    {
        // Cached so BtnPutUp can restore it after the press turns the button white.
        originalColor = btnColor.material.GetColor("_Color");
        // All three models start at y = 0, the level that both up sequences begin from.
        model1.localPosition = new Vector3(model1.localPosition.x, 0, model1.localPosition.z);
        model2.localPosition = new Vector3(model2.localPosition.x, 0, model2.localPosition.z);
        model3.localPosition = new Vector3(model3.localPosition.x, 0, model3.localPosition.z);
    }

    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (UICamera.isOverUI)
                return;

            if (Data.isModeRotating)
                return;

            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                // Every instance runs this Update, so each one ignores hits that landed on another
                // object.
                if (hit.transform.gameObject != this.gameObject)
                    return;

                if (Data.isModeRotating)
                    return;

                if (hit.collider.GetComponent<SpecialBtn08>())
                {
                    if (Data.isWin)
                        return;

                    if (Data.isFail)
                        return;

                    // Blocks a press while the paired button still holds its models moved.
                    if (otherBtnColor.GetComponent<SpecialBtn08>().isDown)
                        return;

                    hit.collider.GetComponent<SpecialBtn08>().BtnPress();
                }
            }
        }
    }

    public void BtnPress()
    {
        // Also guards direct calls, since Update checks the lock before the raycast but BtnPress
        // can be called on its own.
        if (Data.isModeRotating)
        {
            return;
        }

        // Released only by BtnPutUp when the movement tween completes, so overlapping presses are
        // refused.
        Data.isModeRotating = true;
        StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(amount, time));

        //deep
        transform.position += -transform.forward * movePos;
        btnColor.material.SetColor("_Color", Color.white);

        // Each side keeps its own direction flag, so a left and a right button toggle
        // independently.
        if (btntype == "Left")
        {
            if (!leftDir)
            {
                PlayLeftMoveUp();
            }
            else
            {
                PlayLeftMoveDown();
            }
        }
        else
        {
            if (!rightDir)
            {
                PlayRightMoveUp();
            }
            else
            {
                PlayRightMoveDown();
            }
        }
    }

    public void BtnPutUp()
    {
        Data.isModeRotating = false;
        // Exactly undoes the push made in BtnPress.
        transform.position += transform.forward * movePos;
        btnColor.material.SetColor("_Color", originalColor);
        GameRoot.Instance.ErgodicEvent();
    }

    public void PlayLeftMoveUp()
    {
        isDown = true;
        ChangeBtnColor(otherBtnColor, originalColor, Data.gray);
        leftDir = true;
        // One value runs from 0 to -3 and each unit of it drives one model in turn. For example,
        // at -1.5 model1 is clamped at -1, model2 is at -0.5 and model3 is untouched.
        float start = 0;
        float finish = -3;
        DOTween.To(() => start, x =>
        {
            start = x;
        }, finish, leftTime).SetEase(leftEase).OnUpdate(() =>
        {
            if (start <= 0 && start > -1)
            {
                model1.localPosition = new Vector3(model1.localPosition.x, start, model1.localPosition.z);
            }
            else if (start <= -1)
            {
                model1.localPosition = new Vector3(model1.localPosition.x, -1, model1.localPosition.z);
            }

            if (start < -1 && start > -2)
            {
                model2.localPosition = new Vector3(model2.localPosition.x, start + 1, model2.localPosition.z);
            }
            else if (start <= -2)
            {
                model2.localPosition = new Vector3(model2.localPosition.x, -1, model2.localPosition.z);
            }

            if (start < -2 && start > -3)
            {
                model3.localPosition = new Vector3(model3.localPosition.x, start + 2, model3.localPosition.z);
            }
            else if (start == -3)
            {
                model3.localPosition = new Vector3(model3.localPosition.x, -1, model3.localPosition.z);
            }
        }).OnComplete(BtnPutUp);
    }

    public void PlayLeftMoveDown()
    {
        leftDir = false;
        ChangeBtnColor(otherBtnColor, Data.gray, originalColor);
        // Runs from -3 back to 0 in reverse order, so model3 rises first. At -2.5, model3 is at
        // -0.5 and the other two keep their -1.
        float start = -3;
        float finish = 0;
        DOTween.To(() => start, x =>
        {
            start = x;
        }, finish, leftTime).SetEase(leftEase).OnUpdate(() =>
        {
            if (start < -2 && start > -3)
            {
                model3.localPosition = new Vector3(model3.localPosition.x, start + 2, model3.localPosition.z);
            }
            else if (start >= -2)
            {
                model3.localPosition = new Vector3(model3.localPosition.x, 0, model3.localPosition.z);
            }

            if (start < -1 && start > -2)
            {
                model2.localPosition = new Vector3(model2.localPosition.x, start + 1, model2.localPosition.z);
            }
            else if (start >= -1)
            {
                model2.localPosition = new Vector3(model2.localPosition.x, 0, model2.localPosition.z);
            }

            if (start < 0 && start > -1)
            {
                model1.localPosition = new Vector3(model1.localPosition.x, start, model1.localPosition.z);
            }
            else if (start == 0)
            {
                model1.localPosition = new Vector3(model1.localPosition.x, 0, model1.localPosition.z);
            }
        }).OnComplete(() =>
        {
            // isDown is cleared only after the models are fully back, so the paired button stays
            // blocked for the whole return.
            isDown = false;
            BtnPutUp();
        });
    }

    public void PlayRightMoveUp()
    {
        isDown = true;
        ChangeBtnColor(otherBtnColor, originalColor, Data.gray);
        rightDir = true;
        // Mirror of the left sequence toward +1. At 2.25, model1 and model2 are at 1 and model3 is
        // at 0.25.
        float start = 0;
        float finish = 3;
        DOTween.To(() => start, x =>
        {
            start = x;
        }, finish, leftTime).SetEase(leftEase).OnUpdate(() =>
        {
            if (start >= 0 && start < 1)
            {
                model1.localPosition = new Vector3(model1.localPosition.x, start, model1.localPosition.z);
            }
            else if (start >= 1)
            {
                model1.localPosition = new Vector3(model1.localPosition.x, 1, model1.localPosition.z);
            }

            if (start > 1 && start < 2)
            {
                model2.localPosition = new Vector3(model2.localPosition.x, start - 1, model2.localPosition.z);
            }
            else if (start >= 2)
            {
                model2.localPosition = new Vector3(model2.localPosition.x, 1, model2.localPosition.z);
            }

            if (start > 2 && start < 3)
            {
                model3.localPosition = new Vector3(model3.localPosition.x, start - 2, model3.localPosition.z);
            }
            else if (start == 3)
            {
                model3.localPosition = new Vector3(model3.localPosition.x, 1, model3.localPosition.z);
            }
        }).OnComplete(BtnPutUp);
    }

    public void PlayRightMoveDown()
    {
        rightDir = false;
        ChangeBtnColor(otherBtnColor, Data.gray, originalColor);
        // Runs from 3 back to 0, lowering model3 first and model1 last.
        float start = 3;
        float finish = 0;
        DOTween.To(() => start, x =>
        {
            start = x;
        }, finish, leftTime).SetEase(leftEase).OnUpdate(() =>
        {
            if (start > 2 && start < 3)
            {
                model3.localPosition = new Vector3(model3.localPosition.x, start - 2, model3.localPosition.z);
            }
            else if (start <= 2)
            {
                model3.localPosition = new Vector3(model3.localPosition.x, 0, model3.localPosition.z);
            }

            if (start > 1 && start < 2)
            {
                model2.localPosition = new Vector3(model2.localPosition.x, start - 1, model2.localPosition.z);
            }
            else if (start <= 1)
            {
                model2.localPosition = new Vector3(model2.localPosition.x, 0, model2.localPosition.z);
            }

            if (start > 0 && start < 1)
            {
                model1.localPosition = new Vector3(model1.localPosition.x, start, model1.localPosition.z);
            }
            else if (start == 0)
            {
                model1.localPosition = new Vector3(model1.localPosition.x, 0, model1.localPosition.z);
            }
        }).OnComplete(() =>
        {
            isDown = false;
            BtnPutUp();
        });
    }

    /// <summary>
    /// Tweens its own start parameter and writes it to _Color each update. Its 0.75 s default does
    /// not depend on the movement time.
    /// </summary>
    public void ChangeBtnColor(Renderer target, Color start, Color finish, float time = 0.75f)
    {
        DOTween.To(() => start, x =>
        {
            start = x;
        }, finish, time).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            target.material.SetColor("_Color", start);
        });
    }
}
