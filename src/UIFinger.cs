/*
 * Plays a one-time finger hint overlay: the background fades in, then the up-finger fades in, then
 * a loop alternates the finger images and flips Data.ClickMode until the panel is clicked. Each
 * stage starts the next from its tween's OnComplete, so Awake leads to DisPlay, then
 * DisPlayFinger, then PlayChange. The click sets isStop, stores "IsFinger" in PlayerPrefs, fades
 * everything out, clears Data.mouseDisable and destroys the object.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class UIFinger: MonoBehaviour
{
    public UISprite panelBG;
    public GameObject fingerUp;
    public GameObject fingerDown;
	private bool isStop;
	private bool canClick;

	private void Awake()
	{
		StartCoroutine(DisPlay());
		UIEventListener.Get(panelBG.gameObject).onClick = ClickBGPanel;
    }

    IEnumerator DisPlay()
	{
		yield return 0;
		float start = 0;
		float finish = 0.8f;
		// The local start goes from 0 to 0.8 over 2 seconds, and OnUpdate copies it into the
		// panel's alpha while keeping its RGB.
		var tween = DOTween.To(() => start, x => start = x, finish, 2).SetEase(Ease.InOutQuart).OnUpdate(() =>
		{
			panelBG.color = new Color(panelBG.color.r, panelBG.color.g, panelBG.color.b, start);
		});

		tween.OnComplete(() =>
		{
			StartCoroutine(DisPlayFinger());
		});
    }

	IEnumerator DisPlayFinger()
	{
		yield return 0;
		float start = 0;
		// This 0.666 matches fingerStart in ClosePanel, so the fade-out begins from the alpha
		// reached here.
		float finish = 0.666f;
		fingerUp.SetActive(true);
		var spr = fingerUp.GetComponent<UISprite>();
		var tween=DOTween.To(() => start, x => start = x, finish, 1).SetEase(Ease.InOutQuart).OnUpdate(() =>
		{
			spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, start);
		});

		tween.OnComplete(() =>
		{
			StartCoroutine(PlayChange());
		});
	}


	IEnumerator PlayChange()
	{
		yield return new WaitForSeconds(0.5f);
		// isStop is checked only at the start of each pass, so a click lets the current pass
		// finish before the loop exits.
		while (!isStop)
		{
			IsShow(false);
			Data.ClickMode = !Data.ClickMode;
			UIMrg.Instance.ChangeSizeB();
			yield return new WaitForSeconds(0.3f);
			IsShow(true);
			yield return new WaitForSeconds(1);
			// Clicks take effect only after one full pass, about 1.8 seconds after the loop
			// starts.
			canClick = true;
		}
    }

	public void IsShow(bool isShow)
	{
		fingerUp.SetActive(isShow);
		fingerDown.SetActive(!isShow);
	}

	public void ClickBGPanel(GameObject go)
	{
		if (!canClick)
			return;
		// Turning off the collider and canClick keeps a second click from starting ClosePanel
		// again.
		panelBG.GetComponent<Collider>().enabled = false;
		canClick = false;
		isStop = true;
		Data.FingerAnim = 1;
		PlayerPrefs.SetInt("IsFinger", 1);
		PlayerPrefs.Save();
		StartCoroutine(ClosePanel());
    }

	IEnumerator ClosePanel()
    {
		yield return 0;
		float start = panelBG.color.a;
		float finish = 0;

		float fingerStart = 0.666f;
		float fingerFinish = 0;

		var sprUp = fingerUp.GetComponent<UISprite>();
		var sprDown = fingerDown.GetComponent<UISprite>();
		var tween=DOTween.To(() => start, x => start = x, finish, 0.5f).SetEase(Ease.InOutQuart).OnUpdate(() =>
		{
			panelBG.color = new Color(panelBG.color.r, panelBG.color.g, panelBG.color.b, start);
		});

		DOTween.To(() => fingerStart, x => fingerStart = x, fingerFinish, 0.5f).SetEase(Ease.InOutQuart).OnUpdate(() =>
		{
			sprUp.color = new Color(sprUp.color.r, sprUp.color.g, sprUp.color.b, fingerStart);
			sprDown.color = new Color(sprDown.color.r, sprDown.color.g, sprDown.color.b, fingerStart);
		});

		// Both tweens last 0.5 seconds, so teardown waits only for the background tween.
		tween.OnComplete(()=> {
			OnDestroy();
		});
    }
    
    public void OnDestroy()
	{
		Data.mouseDisable = false;
		Destroy(gameObject);
	}
}
