/*
 * Runs a level. Start counts numbers on every face, splits the faces into Data.TipFace and
 * Data.HideFace, resets per-level state and camera size, and starts tutorial coroutines.
 * ErgodicEvent runs after box turns, fillet releases and box destruction; it recounts numbers,
 * then CheckSelfNum finds boxes that are fully turned with zero visible numbers. It marks those
 * boxes and shrinks them after a delay. CheckWin sets Data.isWin once every face is turned, and
 * MistakeLightEffect flashes a light on a wrong click.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameRoot : MonoBehaviour
{
    /// <summary>
    /// allface is filled by RefreshAllNum, and GetTipList and CheckWin iterate it, so RefreshAllNum
    /// must run first.
    /// </summary>
    [HideInInspector]
    public Surface[] allface;
    public static GameRoot Instance;
    Tween tween;
    void Start()
    {
        Instance = this;
        RefreshAllNum();
        GetTipList();
        Data.ClickMode = false;
        UIMrg.Instance.adminNum = 0;
        UIMrg.Instance.ChangeClickMode(Data.ClickMode);

        // These paths are relative to this object; if a child is missing, Find returns null and
        // the chained GetComponent throws.
        Data.mainCamera = transform.Find("CameraGroup/MainCamera").GetComponent<Camera>();
        Data.mistakeLight = transform.Find("LightingGroup/Mistacklight").GetComponent<Light>();
        Data.winLight = transform.Find("LightingGroup/Winlight").GetComponent<Light>();
        // CameraDepthCtrl reads Data.mainCamera, so it must run after the lookups above.
        CameraDepthCtrl();
        if (UIMrg.Instance != null)
        {
            // For example, a level whose mistakeNum entry is -1 runs in free mode; any other value
            // clears free mode.
            if (Data.mistakeNum[Data.currentLevel] == -1)
            {
                Data.isFree = true;
            }
            else
            {
                Data.isFree = false;
            }
            UIMrg.Instance.RefreshDotNum();
            UIMrg.Instance.UpDateBombNum(true);
        }
        StartCoroutine(CheckLevelTip());
        StartCoroutine(CheckLevelFinger());
        StartCoroutine(UIMrg.Instance.DotAnim1());
        ChangeMouseKey();
    }
    public void CameraDepthCtrl()
    {
        Data.isWin = false;
        Data.isFail = false;
        Data.faceType = string.Empty;
        Data.mainCamera.depth = -1f;
        if (Data.uiCamera != null)
        {
            Data.uiCamera.depth = 1f;
        }
        Data.isSize = false;
        Data.lastIndex = Data.currentIndex;
        Data.isSceneRotating = false;
        Data.isModeRotating = false;
        // For example, with scaling 1.78 and a camSize entry of 6, the size becomes 10.68.
        Data.mainCamera.orthographicSize = Data.scaling * Data.camSize[Data.currentLevel];
        // The integer Random.Range excludes its maximum, so this picks 1 to 8 and retries until
        // the value differs from the previous level's index.
        do
        {
            Data.currentIndex = Random.Range(1, 9);
        } while (Data.currentIndex == Data.lastIndex);
        SoundMgr.Instance.blendList.Clear();
        StartCoroutine(SoundMgr.Instance.PlayEffectAudio());
    }
    
    IEnumerator CheckLevelFinger()
    {
        // The finger hint appears only on build index 1 when the highest level is at most 1 and
        // the saved finger flag is 0; the mouse is disabled at once and the finger shows after 3.5
        // s.
        if (SceneManager.GetActiveScene().buildIndex == 1 && Data.hightLevel <= 1 && Data.FingerAnim == 0)
        {
            Data.mouseDisable = true;
            yield return new WaitForSeconds(3.5f);
            UIMrg.Instance.uiFinger.SetActive(true);
        }
    }
    IEnumerator CheckLevelTip()
    {
        if (SceneManager.GetActiveScene().buildIndex == 5 && Data.hightLevel <= 5 && Data.tipAnim == 0)
        {
            Data.mouseDisable = true;
            yield return new WaitForSeconds(1f);
            Instantiate(Resources.Load("Prefabs/Scene/UICourse"));
            yield return new WaitForSeconds(10f);
            // The loop keeps spawning UITip1 and then UITip2, one cycle every 4.4 s, until
            // Data.tipAnim becomes nonzero.
            while (Data.tipAnim == 0)
            {
                Instantiate(Resources.Load("Prefabs/Scene/UITip1"));
                yield return new WaitForSeconds(1.4f);
                Instantiate(Resources.Load("Prefabs/Scene/UITip2"));
                yield return new WaitForSeconds(3f);
            }
        }
    }
    public void ChangeMouseKey()
    {
        // mouseState 1 shows model1 in both boxes and 0 shows model2; any other value, or a
        // missing UIMrg, leaves the models unchanged.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (UIMrg.Instance != null && UIMrg.Instance.mouseState == 1)
            {
                transform.Find("GameBox/boxModel1/model1").gameObject.SetActive(true);
                transform.Find("GameBox/boxModel1/model2").gameObject.SetActive(false);
                transform.Find("GameBox/boxModel2/model1").gameObject.SetActive(true);
                transform.Find("GameBox/boxModel2/model2").gameObject.SetActive(false);
            }
            else if (UIMrg.Instance != null && UIMrg.Instance.mouseState == 0)
            {
                transform.Find("GameBox/boxModel1/model1").gameObject.SetActive(false);
                transform.Find("GameBox/boxModel1/model2").gameObject.SetActive(true);
                transform.Find("GameBox/boxModel2/model1").gameObject.SetActive(false);
                transform.Find("GameBox/boxModel2/model2").gameObject.SetActive(true);
            }
        }
    }
    public void RefreshAllNum()
    {
        allface = transform.GetComponentsInChildren<Surface>();
        for (int i = 0; i < allface.Length; i++)
        {
            // Each face recomputes its bomb count first, and its number display is then updated
            // from that count.
            allface[i].GetBombNum();
            allface[i].number.StaticChangeNumber();
        }
        CheckSelfNum();
    }
    public void ErgodicEvent()
    {
        // Faces in TipFace get DynamicChangeNumber and faces in HideFace get StaticChangeNumber,
        // each after a fresh GetBombNum.
        for (int i = 0; i < Data.TipFace.Count; i++)
        {
            Data.TipFace[i].GetBombNum();
            Data.TipFace[i].number.DynamicChangeNumber();
        }
        for (int i = 0; i < Data.HideFace.Count; i++)
        {
            Data.HideFace[i].GetBombNum();
            Data.HideFace[i].number.StaticChangeNumber();
        }
        CheckSelfNum();
    }
    public void GetTipList()
    {                  //整理数字面和空白面
        Data.TipFace.Clear();
        Data.HideFace.Clear();
        foreach (Surface face in allface)
        {
            if (face.istrun)
            {
                Data.TipFace.Add(face);
            }
            else
            {
                Data.HideFace.Add(face);
            }
        }
    }
    public void CheckSelfNum()
    {                  //检测盒子并销毁  
        // destroyed is set before the 0.45 s wait, so calls to ErgodicEvent during that wait skip
        // the box and start no second coroutine.
        List<BoxMrg> doneBoxes = new List<BoxMrg>();
        BoxMrg[] allBoxes = transform.GetComponentsInChildren<BoxMrg>();
        for (int i = 0; i < allBoxes.Length; i++)
        {
            if (CheckBox(allBoxes[i]) == true)
            {
                doneBoxes.Add(allBoxes[i]);
            }
        }
        for (int i = 0; i < doneBoxes.Count; i++)
        {
            doneBoxes[i].destroyed = true;
            StartCoroutine(WaitTime(doneBoxes[i]));
        }
    }
    public bool CheckBox(BoxMrg box)
    {
        if (box.destroyed == true) { return false; }                                //当盒子已销毁且标识为已销毁，不再执行检测
        foreach (var item in box.surfaceChild)
        {
            if (item.istrun != true)
            {
                return false;
            }
        }
        for (int i = 0; i < box.numberChild.Count; i++)
        {
            // A null entry in the number list fails the check.
            if (box.numberChild[i] == null) { return false; }
            // Only active numbers must be zero, and inactive ones are ignored.
            if (box.numberChild[i].gameObject.activeSelf == true && box.numberChild[i].bombNum != 0)
            {
                return false;
            }
        }
        // Every surface linked to each number must also be turned, so faces outside the box can
        // hold it back; null links are skipped.
        for (int i = 0; i < box.numberChild.Count; i++)
        {
            for (int j = 0; j < box.numberChild[i].allSurface.Count; j++)
            {
                if (box.numberChild[i].allSurface[j] != null)
                {
                    if (box.numberChild[i].allSurface[j].istrun != true)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }
    public IEnumerator WaitTime(BoxMrg Box)
    {
        yield return new WaitForSeconds(0.45f);                                     //反转动画时间长短
        Box.HideBoxAnim();
    }
    public void CheckWin()
    {                                 //检测胜利  
        bool isWin = true;
        // The loop has no break, but any single unturned face leaves isWin false.
        for (int i = 0; i < allface.Length; i++)
        {
            if (allface[i].istrun == false)
            {
                isWin = false;
            }
        }
        if (isWin == true)
        {
            Data.isWin = true;
            DealWinEffect();
        }
    }
    public void DealWinEffect()
    {
        // faceType "Normal" shows the win at once and "Bomb" after 0.35 s; any other value sets
        // Data.isWin but shows no win UI.
        if (Data.faceType == "Normal")
        {
            if (UIMrg.Instance != null)
            {
                SoundMgr.Instance.PlayGameAudio("Win");
                UIMrg.Instance.WinUI();
            }
        }
        else if (Data.faceType == "Bomb")
        {
            StartCoroutine(WaitTime());
        }
    }
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.35f);
        if (UIMrg.Instance != null)
        {
            SoundMgr.Instance.PlayGameAudio("Win");
            UIMrg.Instance.WinUI();
        }
    }
    public void MistakeLightEffect()
    {                    //点错灯光闪烁效果
        UIMrg.Instance.PlayDotAnim();
        Data.mistakeLight.enabled = true;
        var start = 300f;
        var finish = 0f;
        if (tween != null)
        {
            // Kill(false) stops the previous flash without its OnComplete, so the light stays
            // enabled for the new flash.
            tween.Kill(false);
        }
        // The light range falls from 300 to 0 over 0.4 s, and then the light is turned off.
        tween = DOTween.To(() => start, x => start = x, finish, 0.4f).OnUpdate(() =>
        {
            Data.mistakeLight.range = start;
        });
        tween.OnComplete(() => Data.mistakeLight.enabled = false);
    }
}
