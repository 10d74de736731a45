/*
 * Plays the tutorial cursor animation. The mouse texture fades in over 2 s, then moves and shrinks
 * while its body and button textures fade in. It then alternates the button and body textures
 * twice while toggling Data.tip.HintBrick, fades everything out, clears Data.mouseDisable and
 * destroys itself. Each stage starts from the previous stage's OnComplete or its end, so they run
 * strictly in order.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class UICourse : MonoBehaviour {

    public UITexture mouse;
    public UITexture mouseMain;
    public UITexture mouseBtn;

    private void Awake()
    {
        StartCoroutine(DisPlay());
    }

    private IEnumerator DisPlay()
    {
        // Waits one frame before the fade-in starts.
        yield return 0;
        float start = 0;
        float finish = 1;

        DOTween.To(() => start, x =>
        {
            start = x;
        }, finish, 2).SetEase(Ease.InOutQuart).OnUpdate(() =>
        {
            mouse.alpha = start;
        }).OnComplete(()=> {
            StartCoroutine(PlayMove());
        });
    }

    private IEnumerator PlayMove()
    {
        yield return null;
        // Values are UI local coordinates for the cursor's start and end positions.
        Vector3 start1 = new Vector3(155, -280, 0);
        Vector3 finish1 = new Vector3(-18, -95, 0);

        DOTween.To(() => start1, x =>
        {
            start1 = x;
        }, finish1, 2).SetEase(Ease.InOutQuart).OnUpdate(() =>
        {
            mouse.transform.localPosition = start1;
        });

        float start2 = 1;
        float finish2 = 0.75f;

        DOTween.To(() => start2, x =>
        {
            start2 = x;
        }, finish2, 2).SetEase(Ease.InOutQuart).OnUpdate(() =>
        {
            mouse.alpha = start2;
        });

        Vector3 start3 = Vector3.one;
        Vector3 finish3 = new Vector3(0.3f, 0.3f, 0.3f);

        DOTween.To(() => start3, x =>
        {
            start3 = x;
        }, finish3, 2).SetEase(Ease.InOutQuart).OnUpdate(() =>
        {
            mouse.transform.localScale = start3;
        });

        float start5 = 0;
        float finish5 = 0.75f;

        // All four tweens share the same 2 s duration and ease, so they finish together and only
        // this one's completion moves to the next stage.
        DOTween.To(() => start5, x =>
        {
            start5 = x;
        }, finish5, 2).SetEase(Ease.InOutQuart).OnUpdate(() =>
        {
            mouseMain.alpha = start5;
            mouseBtn.alpha = start5;
        }).OnComplete(() => {
            StartCoroutine(PlayClick());
        }); ;
    }

    private IEnumerator PlayClick()
    {
        yield return new WaitForSeconds(0.5f);
        // HintBrick(true) pairs with showing the button texture. Each press lasts 1.2 s, with a 1
        // s gap between the two.
        Data.tip.HintBrick(true);
        IsShow(false);
        yield return new WaitForSeconds(1.2f);
        Data.tip.HintBrick(false);
        IsShow(true);
        yield return new WaitForSeconds(1);
        Data.tip.HintBrick(true);
        IsShow(false);
        yield return new WaitForSeconds(1.2f);
        Data.tip.HintBrick(false);
        IsShow(true);
        StartCoroutine(PlayHide());
    }

    private IEnumerator PlayHide()
    {
        yield return new WaitForSeconds(1);
        float start = 0.75f;
        float finish = 0;

        DOTween.To(() => start, x => {
            start = x;
        }, finish, 1).SetEase(Ease.InOutQuart).OnUpdate(() => {
            mouseMain.alpha = start;
            mouseBtn.alpha = start;
            mouse.alpha = start;
        }).OnComplete(() => {
            // The flag is cleared just before this object is destroyed.
            Data.mouseDisable = false;
            Destroy(this.gameObject);
        });

      
    }

    public void IsShow(bool isShow)
    {
        // Exactly one of the two textures is active at any time.
        mouseMain.gameObject.SetActive(isShow);
        mouseBtn.gameObject.SetActive(!isShow);
    }
}
