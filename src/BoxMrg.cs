/*
 * Shrinks and destroys a box once GameRoot finds all of its faces and numbers resolved, and then
 * asks for a fresh recount. Awake collects the child Num objects tagged "Number" and the Surface
 * objects tagged "Surface", and GameRoot.CheckBox reads both lists. HideBoxAnim tweens the scale
 * to zero and destroys the object when the tween ends. OnDestroy then calls GameRoot.ErgodicEvent
 * and takes the box's surfaces out of the shared Data.TipFace and Data.HideFace lists.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class BoxMrg : MonoBehaviour
{
    /// <summary>
    /// isDestroy is set only in the tween's completion callback, so a box removed any other way
    /// skips the recount and list cleanup in OnDestroy.
    /// </summary>
    [HideInInspector]
    public bool isDestroy = false;
    /// <summary>
    /// isdestroy is the guard the tween callbacks check, so the scale stops changing and Destroy
    /// runs only once.
    /// </summary>
    private bool isdestroy = false;
    [HideInInspector]
    public bool destroyed = false;
    public static BoxMrg Instance;
    public bool destroySelf;
    [HideInInspector]
    public List<Num> numberChild = new List<Num>();
    [HideInInspector]
    public List<Surface> surfaceChild = new List<Surface>();
    Tween tween;
    private void Awake()
    {
        // When several boxes exist, Instance ends up as whichever one ran Awake last.
        Instance = this;
        foreach (var item in transform.GetComponentsInChildren<Num>())
        {
            if (item.transform.tag == "Number")
            {
                numberChild.Add(item);
            }
        }
        foreach (var item in transform.GetComponentsInChildren<Surface>())
        {
            if (item.transform.tag == "Surface")
            {
                surfaceChild.Add(item);
            }
        }
    }
    public void HideBoxAnim()
    {
        // A box with destroySelf unset or tagged "BoxRot" never shrinks, though GameRoot has
        // already marked it destroyed, so it is not checked again.
        if (destroySelf == false) { return; }
        if (gameObject.tag == "BoxRot") { return; }
        var start = transform.localScale;
        var finish = new Vector3(0, 0, 0);
        if (isdestroy == false)
        {
            // start is a local copy of the scale that the tween drives to zero over 0.15 s, and
            // OnUpdate copies it onto the transform each frame.
            tween = DOTween.To(() => start, x => start = x, finish, 0.15f).SetEase(Ease.OutCubic).OnUpdate(() =>
            {
                if (isdestroy == true) { return; }
                transform.localScale = start;
            });

            tween.OnComplete(() =>
            {
                // isDestroy must be true before Destroy, because OnDestroy reads it when Unity
                // actually removes the object.
                isDestroy = true;
                if (isdestroy == true) { return; }
                Destroy(gameObject);
                isdestroy = true;
            });
        }

    }
    void OnDestroy()
    {
        if (isDestroy == false) { return; }
        // If the tween is still alive, Kill(true) fires OnComplete, which returns early because
        // isdestroy was already set there.
        if (tween != null) { tween.Kill(true); }
        GameRoot.Instance.ErgodicEvent();
        ListRemove();
    }
    public void ListRemove()
    {
        for (int i = 0; i < surfaceChild.Count; i++)
        {
            Data.TipFace.Remove(surfaceChild[i]);
            Data.HideFace.Remove(surfaceChild[i]);
        }
    }

}
