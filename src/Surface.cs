/*
 * One face of the board: a coloured mesh with its own collider that covers a number object until
 * ChangeTurn(true) reveals it. MistakeCheck turns a click into an outcome. A left click on a bomb
 * face marks it with a shrink-then-grow tween, and a right click on any other face reveals it; the
 * other two cases shake the face. Revealing moves the face from Data.HideFace to Data.TipFace
 * before GameRoot recounts and checks for a win. Shakes are skipped while one is already running
 * or a rotation is in progress.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Surface : MonoBehaviour
{
    [HideInInspector]
    public bool isShading;

    [HideInInspector]
    public bool istrun;

    [HideInInspector]
    public BoxMrg parent;
    [HideInInspector]
    public Color originalColor;

    public FaceColor faceColor = FaceColor.Orange;

    public Num number;
    public MeshRenderer mesh;
    public FaceState faceState;

    public static Transform hitLast;

    private void Awake()
    {
        // Cached before any hover brightening, so ChangeColor can always return to it.
        originalColor = mesh.material.color;
        parent = transform.parent.GetComponent<BoxMrg>();

        // The starting state follows the scene: a face whose mesh is already disabled counts as
        // revealed.
        if (mesh.enabled)
        {
            ChangeTurn(false);
        }
        else
        {
            ChangeTurn(true);
        }

        // A face in state None is switched off entirely but marked as turned.
        if (faceState == FaceState.None)
        {
            istrun = true;
            this.gameObject.GetComponent<MeshRenderer>().enabled = false;
            this.gameObject.GetComponent<Surface>().enabled = false;
            number.enabled = false;
        }
    }

    /// <summary>
    /// 切换面板
    /// </summary>
    /// <param name="isShow">切换Show默认翻转</param>
    public void ChangeTurn(bool isShow)
    {
        // The two states mirror each other: a shown face exposes its number, its active arrows and
        // the number's collider, while a hidden face has only its own mesh and collider on.
        istrun = isShow;
        number.mesh.enabled = isShow;
        HideArrow(isShow);
        number.GetComponent<Collider>().enabled = isShow;
        transform.GetComponent<Collider>().enabled = !isShow;
        mesh.enabled = !isShow;
    }

    public void HideArrow(bool isShow)
    {
        for (int arrowNum = 0; arrowNum < number.arrow.Count; arrowNum++)
        {
            // Inactive arrows are skipped, so their renderers stay as they were.
            if (number.arrow[arrowNum].gameObject.activeSelf)
            {
                number.arrow[arrowNum].GetComponent<MeshRenderer>().enabled = isShow;
            }
        }
    }

    /// <summary>
    /// 玩家犯错
    /// </summary>
    public void MistakeCheck(string button)
    {
        // Only "left" and "right" are handled; any other string does nothing.
        if (button == "left")
        {
            if (faceState != FaceState.Bomb)
            {
                if (!isShading && !Data.isModeRotating && !Data.isSceneRotating)
                {
                    StartCoroutine(Shake());
                }
            }
            else
            {
                TweenNarrow();
            }
        }
        else if (button == "right")
        {
            if (faceState == FaceState.Bomb)
            {
                if (!isShading && !Data.isModeRotating && !Data.isSceneRotating)
                {
                    StartCoroutine(Shake());
                }
            }
            else
            {
                DisappearFace();
            }
        }
    }

    public IEnumerator Shake()
    {
        SoundMgr.Instance.blendList.Add(false);
        isShading = true;
        // Intensity falls by 0.005 per frame from 0.08, so the shake lasts about 16 frames
        // whatever the frame rate.
        float shakeIntensity = 0.08f; // 振幅 偏移量
        float timer = 0.3f;
        // Captured once so every frame offsets from the same centre and the face is put back
        // exactly at the end.
        Vector3 pos = transform.position; // 晃动中心点

        GameRoot.Instance.MistakeLightEffect();

        while (shakeIntensity > 0)
        {
            timer -= Time.deltaTime;
            // Two separate samples give independent offsets along forward and up.
            float _forward = Random.insideUnitCircle.x * shakeIntensity;
            float _right = Random.insideUnitCircle.y * shakeIntensity;

            // pos 中心点坐标 重新生成点
            Vector3 finish = transform.forward * _forward + transform.up * _right;
            transform.position = pos + finish;

            shakeIntensity -= 0.005f; // 振幅变化
            yield return null; // 返回循环
        }
        transform.position = pos; // 回归中心点
        isShading = false;
        yield break;
    }

    public void GetBombNum()
    {
        number.bombNum = LevelCtrl.Instance.CheckType(this);
    }

    /// <summary>
    /// s隐藏面板
    /// </summary>
    public void DisappearFace()
    {
        SoundMgr.Instance.blendList.Add(true);
        ChangeTurn(true);
        Data.faceType = "Normal";

        // The prefab is loaded from Resources on each reveal, and parent is set before
        // Spread.Start reads it.
        GameObject p = Instantiate(Resources.Load("Effect/spread")) as GameObject;
        p.GetComponent<Spread>().parent = this;

        // The lists are updated before CheckSelfNum and CheckWin so both see the face as revealed.
        Data.TipFace.Add(this);
        Data.HideFace.Remove(this);
        GameRoot.Instance.CheckSelfNum();
        GameRoot.Instance.CheckWin();
    }

    public void ChangeColor(bool isEnter)
    {
        Color color = mesh.material.color;
        // Entering multiplies the current colour, so repeated enters compound (0.5 becomes 0.8,
        // then 1.28). Exiting resets to the cached original.
        Color finish = isEnter ? color * 1.6f : originalColor;
        mesh.material.color = finish;
    }

    #region 动画

    /// <summary>
    /// 缩小补间
    /// </summary>
    public void TweenNarrow()
    {
        SoundMgr.Instance.blendList.Add(true);
        istrun = true;
        Data.faceType = "Bomb";
        // CheckWin runs at once, before the animation.
        GameRoot.Instance.CheckWin();

        if (UIMrg.Instance != null)
        {
            UIMrg.Instance.UpDateBombNum(false);
        }

        // Disabling the collider stops the marked face from being clicked again.
        transform.GetComponent<Collider>().enabled = false;
        Vector3 start = Vector3.one;
        Vector3 finish = Vector3.zero;
        // Scale goes from 1 to 0 in 0.1 s, then TweenEnlarge grows it back.
        DOTween.To(() => start, x => { start = x; }, finish, 0.1f).OnUpdate(() => { transform.localScale = start; }).SetEase(Ease.OutExpo)
            .OnComplete(TweenEnlarge);
    }

    /// <summary>
    /// 放大补间
    /// </summary>
    public void TweenEnlarge()
    {
        Vector3 start = Vector3.zero;
        Vector3 finish = Vector3.one;
        // The bomb colour is applied while the face is at zero scale, so it reappears already
        // recoloured.
        mesh.material.color = Data.BombColor;

        DOTween.To(() => start, x => { start = x; }, finish, 0.1f).OnUpdate(() =>
        {
            // Any negative y is clamped to zero scale.
            if (start.y < 0)
            {
                transform.localScale = Vector3.zero;
            }
            else
            {
                transform.localScale = start;
            }
        }).SetEase(Ease.OutBack);

        // Called at once, not when the grow tween completes.
        GameRoot.Instance.ErgodicEvent();
    }

    public void OnDestroy()
    {
        // Guards against the shared list being gone when the object is destroyed.
        if (Data.TipFace == null) return;
        Data.TipFace.Remove(this);
    }

    #endregion 动画
}
