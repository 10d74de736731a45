/*
 * Shows a face's bomb count as a texture offset and runs its press-and-hold hint. Awake finds the
 * owning BoxMrg two levels up and registers the object named tip in Data.tip. HintBrick recolours
 * the surfaces that LevelCtrl's searches stored in allSurface, skipping any with istrun set. Both
 * number updates take the x offset from Data.OffsetX[bombNum], one tweened and one immediate, and
 * both do nothing once the BoxMrg is destroyed.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Num : MonoBehaviour
{
    [HideInInspector]
    public Tween tween;
    [HideInInspector]
    public List<Surface> allSurface;
    public int bombNum;
    public MeshRenderer mesh;
    BoxMrg parent;
    public List<GameObject> arrow = new List<GameObject>();

    public void Awake()
    {
        parent = transform.parent.parent.GetComponent<BoxMrg>();
        if (transform.name == "tip")
        {
            Data.tip = this;
        }
    }

    public void HintBrick(bool isPress)
    {
        if (isPress)
            Data.isTiping = true;
        else
            Data.isTiping = false;

        for (int i = 0; i < allSurface.Count; i++)
        {
            if (allSurface[i].istrun == false)
                allSurface[i].ChangeColor(isPress);
        }
    }

    #region
    public void DynamicChangeNumber()
    {
        if (parent.isDestroy)
            return;
        // Outside levels 35 to 39, a running tween is completed before the new one starts, so the
        // number first jumps to its previous target.
        if (Data.currentLevel < 35 || Data.currentLevel > 39)
            tween.Kill(true);
        float current = mesh.material.GetTextureOffset("_MainTex").x;
        float finish = Data.OffsetX[bombNum];
        tween = DOTween.To(() => current, x => current = x, finish, 0.4f).SetEase(Ease.InOutExpo).OnUpdate(() =>
        {
            if (parent.isDestroy)
                return;
            mesh.material.SetTextureOffset("_MainTex", new Vector2(current, -0.015f));
        });
    }
    #endregion

    public void StaticChangeNumber()
    {
        if (parent.isDestroy)
            return;
        float finish = Data.OffsetX[bombNum];
        mesh.material.SetTextureOffset("_MainTex", new Vector2(finish, -0.015f));
    }

}
