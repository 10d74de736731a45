/*
 * Toggle button that slides a model between two positions. Each frame, Update checks for a left
 * click that raycasts onto this button while no UI, rotation, win or fail state blocks it.
 * BtnPress then sets Data.isModeRotating, pushes the button in and starts a one-second tween of
 * the model. When the tween completes, BtnPutUp clears the flag, restores the button and calls
 * GameRoot's ErgodicEvent. The paired other button is greyed out while this one holds the model at
 * its target, and pressing is refused while the other holds its target.
 */
using DG.Tweening;
using UnityEngine;

public class SpecialBtn01 : MonoBehaviour {
	public Renderer btnColor;												// 按钮颜色
	public GameObject model;                                                // 模型
    public SpecialBtn01 other;											// 另一个按钮
    public int amount = 4;													// 多少个音频播放
    public float time = 0.15f;												// 音频播放间隔时间
    /// <summary>
    /// Depth the button moves along its forward axis when pressed and when released.
    /// </summary>
    private float movePos = 0.09f;											// 位移
    [HideInInspector]
    public bool isTarget = false;                                         // 判定当前模型位置
	public float modelStart;
	public float modelFinish;
	/// <summary>
	/// Only "left" and "right" move the model; "left" drives the z axis and any other value reads
	/// x.
	/// </summary>
	public string btntype;
    Color originalColor;

	void Awake () {
		// Cached once so the button's colour can be restored after it turns white on press.
		originalColor = btnColor.material.GetColor("_Color");
	}
    void Update () {
		if (Input.GetMouseButtonDown (0)) {
			// 通过鼠标点击的位置发出一条射线
            if (UICamera.isOverUI) {
                return;
            }
            if (Data.isModeRotating) {        // 防止在动画播放时第二次点击
                return; 
            }
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                // Every button runs this check, so only the instance that was hit handles the
                // click.
                if (hit.transform.gameObject != gameObject) {
                    return;
                }
                if (Data.isModeRotating) {
                    return;
                }
                // 获取组建，判定射线是否射中按钮
                if (hit.collider.GetComponent<SpecialBtn01>()) {
                    if (Data.isWin) {
                        return;
                    }
                    if (Data.isFail) {
                        return;
                    }
                    hit.collider.GetComponent<SpecialBtn01>().BtnPress();          // 调用按钮被按下
                }
            }
		}
	}

    public void BtnPress() {
        if (Data.isModeRotating) {         // 防止在按钮转动动画时按下其他的按钮
            return; 
        }
        if (other.isTarget) {              // 如果当前模型已经在目标位置
            return;
        }
        Data.isModeRotating = true;
		StartCoroutine(SoundMgr.Instance.PlayModelRotAudio (amount, time));
        // The forward offset applied here is undone in BtnPutUp, which keeps the button's resting
        // position stable.
        transform.position += -transform.forward * movePos;
		btnColor.material.SetColor("_Color", Color.white);
		PlayMoveAnim ();
    }

    public void BtnPutUp() {
        Data.isModeRotating = false;
        transform.position += transform.forward * movePos;
		btnColor.material.SetColor("_Color", originalColor);
		GameRoot.Instance.ErgodicEvent ();
    }

	public void PlayMoveAnim() {
		float originalPos = btntype == "left" ? model.transform.localPosition.z : model.transform.localPosition.x;
		// Uses exact float equality: only a model sitting exactly at modelStart moves to
		// modelFinish; any other position moves back to modelStart. Example: modelStart 0 and
		// modelFinish 2 with z at 0 tweens z from 0 to 2 and sets isTarget.
		float _start = originalPos == modelStart ? modelStart : modelFinish ;
		float _finish = originalPos == modelStart ? modelFinish : modelStart ;

		if (_finish == modelFinish) {
			isTarget = true;
			ChangeBtnColor (other.GetComponent<Renderer> (), originalColor, Data.gray);		// 只有当模型在目标位置时，才改变对应开关颜色
		} else {
			isTarget = false;
			ChangeBtnColor (other.GetComponent<Renderer> (), Data.gray, originalColor);  // 恢复另一个按钮颜色
		}
		Tween tween = DOTween.To(() => _start, x => _start = x, _finish, 1).SetEase(Ease.InOutQuint).OnUpdate(() => {
			if(btntype == "left") {
				// The tween sets world position, but the two untouched axes are taken from the
				// local position.
				model.transform.position = new Vector3(model.transform.localPosition.x, model.transform.localPosition.y, _start);
			} else if(btntype == "right") {
				model.transform.position = new Vector3(_start, model.transform.localPosition.y, model.transform.localPosition.z);
			}
		});
		// Releasing the button only after the move completes keeps Data.isModeRotating set for the
		// full second, blocking other presses.
		tween.OnComplete (() => {
			BtnPutUp ();
		});
	}

	public void ChangeBtnColor(Renderer target, Color start, Color finish) {
		// Tweens a copy of start toward finish over one second and writes it to the target
		// material each update.
		DOTween.To(() => start, x => start = x, finish, 1).SetEase(Ease.InOutQuint).OnUpdate(() => {
			target.material.SetColor("_Color", start);
		});
	}
}
