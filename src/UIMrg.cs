/*
 * Runs the game's NGUI overlay: the opening fade, a settings panel with mouse-button and sound
 * toggles kept in PlayerPrefs, level navigation, the level-select bar, a two-digit bubble counter
 * and a row of dots. Awake publishes the singleton and wires every click handler, then Start loads
 * the scene for the current level and fades the cover panel away. The left, right and level-icon
 * handlers all spawn the SceneCut prefab under this object, set its direction or target level, and
 * destroy it after 2 seconds. Shared static Data drives most choices: mouseDisable blocks input,
 * currentLevel and hightLevel decide what is unlocked, and isOpen is cleared and set around the
 * fades.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class UIMrg : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other objects reach this overlay without a scene search; the last instance
    /// to wake replaces it.
    /// </summary>
    public static UIMrg Instance;
    public GameObject settingBtn;
    public GameObject optionGroup;
    public GameObject bombGroup;
    public GameObject backgroundBtn;
    public GameObject mouseBtn;
    public GameObject voiceBtn;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject exitBtn;
    public GameObject dot;
    public GameObject dotBG;
    public GameObject changeClick;
    public GameObject uiFinger;

    /// <summary>
    /// Clicked ten times while on level 2, this sprite sets Data.hightLevel to 50.
    /// </summary>
    public UISprite admin;
    public UISprite clickLeft;
    public UISprite clickRight;
    public UIGrid grid;
    public UIPanel AwakeCut;

    public MeshRenderer num1;
    public MeshRenderer num2;

    /// <summary>
    /// Dots spawned by RefreshDotNum; PlayDotAnim takes them from the end, so Count is the number
    /// still shown.
    /// </summary>
    private List<Transform> dotGroup = new List<Transform>();
    [HideInInspector]
    public int mouseState;
    [HideInInspector]
    public int voiceState;
    [HideInInspector]
    public int initBombNum; //记录前一次气泡数量;

    /// <summary>
    /// Units-digit tween of the bubble counter; its OnComplete stores the new count in initBombNum.
    /// </summary>
    private Tween tween;
    /// <summary>
    /// Tens-digit tween of the bubble counter, killed together with the units tween before each
    /// update.
    /// </summary>
    private Tween tensTween;
    private int currentDot;

    public List<UISprite> levelIcon = new List<UISprite>();
    /// <summary>
    /// Counts clicks on the admin sprite; only the exact value 10 raises hightLevel, later clicks
    /// change nothing.
    /// </summary>
    public int adminNum;

    private void Awake()
    {
        Instance = this;
        mouseState = PlayerPrefs.GetInt("Mouse", 0);

        // Needs a child named "Camera" holding a Camera component, or this line throws.
        Data.uiCamera = transform.Find("Camera").GetComponent<Camera>();

        UIEventListener.Get(settingBtn).onClick = OpenSetting;
        UIEventListener.Get(backgroundBtn).onClick = CloseSetting;
        UIEventListener.Get(mouseBtn).onClick = OnMouseFunc;
        UIEventListener.Get(mouseBtn).onHover = OnHoverMouse;
        UIEventListener.Get(voiceBtn).onClick = OnVoiceFunc;
        UIEventListener.Get(exitBtn).onClick = ExitGame;
        UIEventListener.Get(leftBtn).onClick = LeftBtnFunc;
        UIEventListener.Get(rightBtn).onClick = RightBtnFunc;
        UIEventListener.Get(admin.gameObject).onClick = AdminClick;
        // Every level icon shares SelectLevel, which reads the target level from the icon's object
        // name.
        for (int i = 0; i < levelIcon.Count; i++)
        {
            UIEventListener.Get(levelIcon[i].gameObject).onClick = SelectLevel;
        }

    }

    private void Start()
    {
        StartCoroutine(GameAwake());
    }

    public void AdminClick(GameObject go)  //修改等级
    {
        // Clicks on other levels are ignored and do not count.
        if (Data.currentLevel == 2)
        {
            adminNum += 1;
            if (adminNum == 10)
            {
                Data.hightLevel = 50;
            }
        }
    }


    private IEnumerator GameAwake()
    {
        // The scene name is the level number as text, so level 3 loads the scene named "3".
        SceneManager.LoadScene(Data.currentLevel.ToString());
        // The cover panel stays fully opaque for 1.5 seconds while the scene loads, then fades.
        yield return new WaitForSeconds(1.5f);
        float start = 1f, finish = 0f;
        Tween tween = DOTween.To(() => start, x => start = x, finish, 1.5f).OnUpdate(() =>
        {
            // Input opens halfway through the fade, about 0.75 seconds in, not when the fade ends.
            if (start < 0.5f)
            {
                Data.isOpen = true;
            }
            AwakeCut.alpha = start;
        });
        tween.OnComplete(() =>
        {
            // The cover is destroyed once hidden, so GameAwake can run only once per instance.
            Destroy(AwakeCut.gameObject);
        });
    }

    private void OpenSetting(GameObject go)
    {
        if (Data.mouseDisable) return;
        SoundMgr.Instance.PlayUIAudio();
        settingBtn.SetActive(false);
        optionGroup.SetActive(true);
        float optionStart = 0, optionFinish = 1;
        // Fades the panel alpha from 0 to 1 over 0.6 seconds.
        Tween optionTween = DOTween.To(() => optionStart, x => optionStart = x, optionFinish, 0.6f).SetEase(Ease.InOutExpo).OnUpdate(() =>
        {
            optionGroup.GetComponent<UIPanel>().alpha = optionStart;
        });
        optionTween.OnComplete(() =>
        {
            // The background collider is enabled only after the fade, so a click on it cannot
            // start closing a half-open panel.
            backgroundBtn.GetComponent<Collider>().enabled = true;
        });

        // Slides the bubble counter from y 5 to y -110 at the same pace as the fade; CloseSetting
        // runs the reverse path.
        Vector3 numstart = new Vector3(3, 5f, 0), numFinish = new Vector3(3, -110f, 0);
        DOTween.To(() => numstart, x => numstart = x, numFinish, 0.6f).SetEase(Ease.InOutCubic).OnUpdate(() =>
        {
            bombGroup.transform.localPosition = numstart;
        });

        // Moves the click indicator from y 0 to y -115, mirrored in CloseSetting.
        Vector3 mouseStart = new Vector3(0f, 0f, 0f), mouseFinish = new Vector3(0f, -115f, 0);
        DOTween.To(() => mouseStart, x => mouseStart = x, mouseFinish, 0.6f).SetEase(Ease.InOutCubic).OnUpdate(() =>
        {
            changeClick.transform.localPosition = mouseStart;
        });



        // Shows the icon group that matches the saved button mode; mode1 for state 1, mode2 for
        // state 0.
        if (mouseState == 1)
        {
            mouseBtn.transform.Find("mode1").gameObject.SetActive(true);
            mouseBtn.transform.Find("mode2").gameObject.SetActive(false);
        }
        else if (mouseState == 0)
        {
            mouseBtn.transform.Find("mode1").gameObject.SetActive(false);
            mouseBtn.transform.Find("mode2").gameObject.SetActive(true);
        }

        // Values outside 0 to 3 match no branch and leave the current sprite as it is.
        voiceState = PlayerPrefs.GetInt("Voice", 0);
        if (voiceState == 0)
        {
            voiceBtn.GetComponent<UISprite>().spriteName = "ui_voice01";
        }
        else if (voiceState == 1)
        {
            voiceBtn.GetComponent<UISprite>().spriteName = "ui_voice02";
        }
        else if (voiceState == 2)
        {
            voiceBtn.GetComponent<UISprite>().spriteName = "ui_voice03";
        }
        else if (voiceState == 3)
        {
            voiceBtn.GetComponent<UISprite>().spriteName = "ui_voice04";
        }

        // Also refreshes the level bar, so it reflects hightLevel each time the panel opens.
        RefreshBar();
    }





    private void CloseSetting(GameObject go)
    {
        // Disabled first so repeated clicks during the 0.6 second fade out cannot trigger a second
        // close.
        backgroundBtn.GetComponent<Collider>().enabled = false;
        float optionStart = 1, optionFinish = 0;
        Tween optionTween = DOTween.To(() => optionStart, x => optionStart = x, optionFinish, 0.6f).SetEase(Ease.InOutExpo).OnUpdate(() =>
        {
            optionGroup.GetComponent<UIPanel>().alpha = optionStart;
        });
        // The settings button returns only after the panel is fully hidden.
        optionTween.OnComplete(() =>
        {
            optionGroup.SetActive(false);
            settingBtn.SetActive(true);
        });

        Vector3 numstart = new Vector3(3, -110f, 0), numFinish = new Vector3(3, 5f, 0);
        DOTween.To(() => numstart, x => numstart = x, numFinish, 0.6f).SetEase(Ease.InOutCubic).OnUpdate(() =>
        {
            bombGroup.transform.localPosition = numstart;
        });

        Vector3 mouseStart = new Vector3(0f, -115f, 0f), mouseFinish = new Vector3(0, 0f, 0);
        DOTween.To(() => mouseStart, x => mouseStart = x, mouseFinish, 0.6f).SetEase(Ease.InOutCubic).OnUpdate(() =>
        {
            changeClick.transform.localPosition = mouseStart;
        });

    }

    public void OnMouseFunc(GameObject go)
    {
        // Toggles between 0 and 1; any other value skips both branches but is still passed on and
        // saved.
        if (mouseState == 1)
        {
            SoundMgr.Instance.PlayUIAudio();
            mouseBtn.transform.Find("mode1").gameObject.SetActive(false);
            mouseBtn.transform.Find("mode2").gameObject.SetActive(true);
            mouseState = 0;
        }
        else if (mouseState == 0)
        {
            SoundMgr.Instance.PlayUIAudio();
            mouseBtn.transform.Find("mode1").gameObject.SetActive(true);
            mouseBtn.transform.Find("mode2").gameObject.SetActive(false);
            mouseState = 1;
        }
        // Tells GameRoot to switch which mouse button it uses before the new state is saved.
        GameRoot.Instance.ChangeMouseKey();
        // Reapplies the hover highlight so the icon group just shown appears bright at once.
        OnHoverMouse(null, true);
        PlayerPrefs.SetInt("Mouse", mouseState);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Hover brightens the active group's button and mouse sprites to alpha 0.862; leaving dims
    /// them to 0.47.
    /// </summary>
    public void OnHoverMouse(GameObject go = null, bool isHover = true)
    {
        if (isHover)
        {
            if (mouseState == 1)
            {
                mouseBtn.transform.Find("mode1/right").GetComponent<UISprite>().alpha = 0.862f;
                mouseBtn.transform.Find("mode1/mouse").GetComponent<UISprite>().alpha = 0.862f;
            }
            else if (mouseState == 0)
            {
                mouseBtn.transform.Find("mode2/left").GetComponent<UISprite>().alpha = 0.862f;
                mouseBtn.transform.Find("mode2/mouse").GetComponent<UISprite>().alpha = 0.862f;
            }
        }
        else
        {
            if (mouseState == 1)
            {
                mouseBtn.transform.Find("mode1/right").GetComponent<UISprite>().alpha = 0.47f;
                mouseBtn.transform.Find("mode1/mouse").GetComponent<UISprite>().alpha = 0.47f;
            }
            else if (mouseState == 0)
            {
                mouseBtn.transform.Find("mode2/left").GetComponent<UISprite>().alpha = 0.47f;
                mouseBtn.transform.Find("mode2/mouse").GetComponent<UISprite>().alpha = 0.47f;
            }
        }
    }



    /// <summary>
    /// Advances 0 to 1 to 2 to 3 and back to 0, swapping the icon and passing the new state to
    /// MuteCtrl; for example state 2 becomes 3 with the "ui_voice04" sprite.
    /// </summary>
    public void OnVoiceFunc(GameObject go)
    {
        if (voiceState == 0)
        {
            SoundMgr.Instance.PlayUIAudio();
            voiceBtn.GetComponent<UISprite>().spriteName = "ui_voice02";
            voiceState = 1;
            SoundMgr.Instance.MuteCtrl(1);
        }
        else if (voiceState == 1)
        {
            SoundMgr.Instance.PlayUIAudio();
            voiceBtn.GetComponent<UISprite>().spriteName = "ui_voice03";
            voiceState = 2;
            SoundMgr.Instance.MuteCtrl(2);
        }
        else if (voiceState == 2)
        {
            SoundMgr.Instance.PlayUIAudio();
            voiceBtn.GetComponent<UISprite>().spriteName = "ui_voice04";
            voiceState = 3;
            SoundMgr.Instance.MuteCtrl(3);
        }
        else if (voiceState == 3)
        {
            SoundMgr.Instance.PlayUIAudio();
            voiceBtn.GetComponent<UISprite>().spriteName = "ui_voice01";
            voiceState = 0;
            SoundMgr.Instance.MuteCtrl(0);
        }
        PlayerPrefs.SetInt("Voice", voiceState);
        PlayerPrefs.Save();
    }

    public void LeftBtnFunc(GameObject go)
    {
        if (Data.mouseDisable) return;
        // On level 1, going back is allowed only once hightLevel is 50; on any other level it is
        // always allowed.
        if (Data.currentLevel == 1)
        {
            if (Data.hightLevel == 50)
            {
                SoundMgr.Instance.PlayUIAudio();
                // isNext false makes the SceneCut move backward; it is destroyed 2 seconds later.
                GameObject cut = Instantiate(Resources.Load("Prefabs/Scene/SceneCut")) as GameObject;
                Tools.AddChild(cut.transform, this.transform);
                cut.GetComponent<SceneCut>().isNext = false;
                Destroy(cut, 2f);
            }
        }
        else
        {
            SoundMgr.Instance.PlayUIAudio();
            GameObject cut = Instantiate(Resources.Load("Prefabs/Scene/SceneCut")) as GameObject;
            Tools.AddChild(cut.transform, this.transform);
            cut.GetComponent<SceneCut>().isNext = false;
            Destroy(cut, 2f);
        }
    }

    public void RightBtnFunc(GameObject go)
    {
        if (Data.mouseDisable) return;
        // Checks the build index of the active scene, not Data.currentLevel, so scene 0 always may
        // move forward.
        int currentLevel = SceneManager.GetActiveScene().buildIndex;
        if (currentLevel == 0)
        {
            // Callers pass an object named "false" to suppress the click sound, as the original
            // note says.
            if (go.name != "false") //防止重复播放
                SoundMgr.Instance.PlayUIAudio();
            GameObject cut = Instantiate(Resources.Load("Prefabs/Scene/SceneCut")) as GameObject;
            Tools.AddChild(cut.transform, this.transform);
            cut.GetComponent<SceneCut>().isNext = true;
            Destroy(cut, 2f);
        }
        else
        {
            // Forward is allowed only below the highest unlocked level, or on level 50 whatever
            // hightLevel is; for example with hightLevel 5, level 4 can move on but level 5
            // cannot.
            if (Data.currentLevel < Data.hightLevel || Data.currentLevel == 50)
            {
                if (go.name != "false")
                    SoundMgr.Instance.PlayUIAudio();
                GameObject cut = Instantiate(Resources.Load("Prefabs/Scene/SceneCut")) as GameObject;
                Tools.AddChild(cut.transform, this.transform);
                cut.GetComponent<SceneCut>().isNext = true;
                Destroy(cut, 2f);
            }
        }
    }


    public void SelectLevel(GameObject go)
    {
        if (Data.mouseDisable) return;
        SoundMgr.Instance.PlayUIAudio();
        // Icon names must be plain integers, since int.Parse throws on anything else.
        string levelNum = go.name;
        GameObject cut = Instantiate(Resources.Load("Prefabs/Scene/SceneCut")) as GameObject;
        Tools.AddChild(cut.transform, this.transform);
        cut.GetComponent<SceneCut>().levelIndex = int.Parse(levelNum);
        Destroy(cut, 2f);
        RefreshBar();
    }

    public void WinUI()
    {
        GameObject win = Instantiate(Resources.Load("Prefabs/Scene/SceneWin")) as GameObject;
        Tools.AddChild(win.transform, this.transform);
    }

    public void RefreshBar()
    {
        StartCoroutine(WaitFrame());
    }

    /// <summary>
    /// Waits one frame before touching the icons so the values set this frame are in place.
    /// </summary>
    private IEnumerator WaitFrame()
    {
        yield return 0;
        // Assumes levelIcon holds at least 50 entries; with hightLevel 5, icons 0 to 4 become 0.27
        // alpha and clickable, the rest 0.06.
        for (int i = 0; i < 50; i++)
        {
            if (i < Data.hightLevel)
            {
                levelIcon[i].alpha = 0.27f;
                levelIcon[i].GetComponent<Collider>().enabled = true;
            }
            else
            {
                // Locked icons are only dimmed; a collider enabled earlier stays enabled.
                levelIcon[i].alpha = 0.06f;
            }
        }

        // The current level's icon, index currentLevel minus 1, is shown at full alpha and made
        // unclickable; level 0 has no icon.
        if (Data.currentLevel != 0)
        {
            levelIcon[Data.currentLevel - 1].alpha = 1f;
            levelIcon[Data.currentLevel - 1].GetComponent<Collider>().enabled = false;
        }
    }

    public void UpDateBombNum(bool isFirst = false)
    {
        // The first update animates over 1 second, later ones over 0.5 seconds.
        float time = 0.5f;
        if (isFirst)
            time = 1f;
        // Kill(true) completes the running tweens, which fires the OnComplete below, so
        // initBombNum already holds the last target before the new count starts.
        tensTween.Kill(true);
        tween.Kill(true);
        int curBombNum = 0;
        //计算当前气泡数
        for (int i = 0; i < GameRoot.Instance.allface.Length; i++)
        {
            // Only faces in the Bomb state whose istrun flag is false are counted.
            if (GameRoot.Instance.allface[i].faceState == FaceState.Bomb && !GameRoot.Instance.allface[i].istrun)
            {
                curBombNum++;
            }
        }

        // Each digit scrolls its texture between Data.OffsetY entries; going from 23 to 17 moves
        // the tens from OffsetY[2] to OffsetY[1] and the units from OffsetY[3] to OffsetY[7].
        float num1start = Data.OffsetY[initBombNum / 10], num1Finish = Data.OffsetY[curBombNum / 10];
        tensTween = DOTween.To(() => num1start, x => num1start = x, num1Finish, time).SetEase(Ease.InOutExpo).OnUpdate(() =>
        {
            num1.material.SetTextureOffset("_MainTex", new Vector2(-0.015f, num1start));
        });

        float num2start = Data.OffsetY[initBombNum % 10], num2Finish = Data.OffsetY[curBombNum % 10];
        tween = DOTween.To(() => num2start, x => num2start = x, num2Finish, time).SetEase(Ease.InOutExpo).OnUpdate(() =>
        {
            num2.material.SetTextureOffset("_MainTex", new Vector2(-0.015f, num2start));
        });
        tween.OnComplete(() =>
        {
            // Stored only on completion, so the next call starts from the count actually shown.
            initBombNum = curBombNum;
        });
    }

    public void OnReloadScene()
    {
        GameObject sceneFail = Instantiate(Resources.Load("Prefabs/Scene/SceneFail")) as GameObject;
        Tools.AddChild(sceneFail.transform, this.transform);
    }

    /// <summary>
    /// Callers must start this with StartCoroutine; it runs only on level 8 while hightLevel is 8
    /// or less and the "isDot" pref is 0, and sets that pref to 1 at the end, so it plays once.
    /// </summary>
    public IEnumerator DotAnim1()
    {
        if (Data.currentLevel == 8 && Data.hightLevel <= 8 && PlayerPrefs.GetInt("isDot",0) == 0)
        {
            // Input stays closed for the whole sequence and reopens at its end.
            Data.isOpen = false;
            yield return 0;
            UISprite bgSprite = dotBG.GetComponent<UISprite>();
            // Only active dot sprites are found, so dots that are inactive at this point are not
            // animated.
            UISprite[] dotArr = grid.transform.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < dotArr.Length; i++)
            {
                // Each dot starts invisible at x 894, keeping its own y.
                dotArr[i].color = new Color(dotArr[i].color.r, dotArr[i].color.g, dotArr[i].color.b, 0);
                dotArr[i].transform.localPosition = new Vector3(894, dotArr[i].transform.localPosition.y, 0);
            }

            dotBG.SetActive(true);
            bgSprite.color = new Color(bgSprite.color.r, bgSprite.color.g, bgSprite.color.b, 0.005f);
            // Each wait equals or exceeds the tween before it, so the background fade, dot fade,
            // slide to x 0 and background close run one after another.
            yield return new WaitForSeconds(1.2f);
            float bgStart = 0.005f, bgFinish = 0.8f;
            DOTween.To(() => bgStart, x => bgStart = x, bgFinish, 1f).OnUpdate(() =>
            {
                bgSprite.color = new Color(bgSprite.color.r, bgSprite.color.g, bgSprite.color.b, bgStart);
            });
            yield return new WaitForSeconds(1.2f);
            float dotColorStart = 0, dotColorFinish = 0.51f;
            DOTween.To(() => dotColorStart, x => dotColorStart = x, dotColorFinish, 1.5f).OnUpdate(() =>
            {
                for (int i = 0; i < dotArr.Length; i++)
                {
                    dotArr[i].color = new Color(dotArr[i].color.r, dotArr[i].color.g, dotArr[i].color.b, dotColorStart);
                }
            });

            yield return new WaitForSeconds(1.5f);
            float dotPosStart = 894f, dotPosFinish = 0;
            DOTween.To(() => dotPosStart, x => dotPosStart = x, dotPosFinish, 2.5f).SetEase(Ease.InOutQuart).OnUpdate(() =>
            {
                for (int i = 0; i < dotArr.Length; i++)
                {
                    dotArr[i].transform.localPosition = new Vector3(dotPosStart, dotArr[i].transform.localPosition.y, 0);
                }
            });
            yield return new WaitForSeconds(2.5f);
            float bgCloseStart = 0.8f, bgCloseFinish = 0;
            DOTween.To(() => bgCloseStart, x => bgCloseStart = x, bgCloseFinish, 1f).OnUpdate(() =>
            {
                bgSprite.color = new Color(bgSprite.color.r, bgSprite.color.g, bgSprite.color.b, bgCloseStart);
            });
            yield return new WaitForSeconds(1f);
            dotBG.SetActive(false);
            Data.isOpen = true;
            PlayerPrefs.SetInt("isDot", 1);
            PlayerPrefs.Save();
        }
    }




    #region Dot


    public void RefreshDotNum()
    {
        // In free mode the grid is hidden, but its dots are still rebuilt below.
        if (Data.isFree)
        {
            grid.gameObject.SetActive(false);
        }
        else
        {
            grid.gameObject.SetActive(true);
        }
        // Includes inactive children so every old dot is removed; Destroy is deferred to the end
        // of the frame.
        UISprite[] lastDot = grid.gameObject.GetComponentsInChildren<UISprite>(true);

        for (int i = 0; i < lastDot.Length; i++)
        {
            Destroy(lastDot[i].gameObject);
        }
        dotGroup.Clear();


        int currentLevel = Data.currentLevel;
        // The dot count comes from Data.mistakeNum for this level; zero leaves the grid empty and
        // skips repositioning.
        currentDot = Data.mistakeNum[currentLevel];
        if (currentDot == 0) return;
        for (int i = 0; i < currentDot; i++)
        {
            // Each copy of the dot template is parented to the grid with zero position and unit
            // scale; the grid lays them out.
            GameObject pb = Tools.AddChild(Instantiate(dot).transform, grid.transform).gameObject;
            pb.transform.localPosition = Vector3.zero;
            pb.transform.localScale = Vector3.one;
            dotGroup.Add(pb.transform);
        }

        // Repositions over the next two seconds, once the destroyed dots are gone, so the new row
        // lines up.
        StartCoroutine(NextRefreshGrid());

    }



    public void ChangeSizeB()
    {
        // Grows both click sprites from their current scale to 1.3 over 0.2 seconds; the right
        // sprite keeps a negative x to stay mirrored.
        float start = clickLeft.transform.localScale.y, finish = 1.3f;
        Tween tween = DOTween.To(() => start, x => start = x, finish, 0.2f).SetEase(Ease.InOutExpo).OnUpdate(() =>
        {
            clickLeft.transform.localScale = new Vector3(start, start, start);
            clickRight.transform.localScale = new Vector3(-start, start, start);
        });
        tween.OnComplete(() =>
        {
            // Shrinks back once the grow ends, giving one pulse per call.
            ChangeSizeS();
        });
    }

    public void ChangeSizeS()
    {
        float start = clickLeft.transform.localScale.y, finish = 1f;
        // Switches the visible side to Data.ClickMode before the shrink starts.
        ChangeClickMode(Data.ClickMode);
        Tween tween = DOTween.To(() => start, x => start = x, finish, 0.2f).SetEase(Ease.InOutExpo).OnUpdate(() =>
        {
            clickLeft.transform.localScale = new Vector3(start, start, start);
            clickRight.transform.localScale = new Vector3(-start, start, start);
        });

    }
    /// <summary>
    /// Sets the scales directly with no tween, keeping the right sprite mirrored.
    /// </summary>
    public void ResetSize()
    {
        clickLeft.transform.localScale = Vector3.one;
        clickRight.transform.localScale = new Vector3(-1, 1, 1);
    }

    /// <summary>
    /// Exactly one of the two click sprites is active: left when isLeft is true, right otherwise.
    /// </summary>
    public void ChangeClickMode(bool isLeft)
    {
        clickLeft.gameObject.SetActive(isLeft);
        clickRight.gameObject.SetActive(!isLeft);
    }

    private IEnumerator NextRefreshGrid()
    {
        yield return 0;
        float time = 0;
        // Repositions on every frame for two seconds, a time summed from Time.deltaTime.
        while (time < 2f)
        {
            time += Time.deltaTime;
            grid.Reposition();
            yield return 0;
        }
    }


    public void PlayDotAnim()
    {
        // Free mode neither uses a dot nor fails the level.
        if (Data.isFree) return;
        if (dotGroup.Count > 0)
        {
            StartCoroutine(UpdatePlay());
        }
        else
        {
            // With no dots left, the next mistake marks the level failed and shows the fail
            // screen.
            Data.isFail = true;
            OnReloadScene();
        }
    }
    private IEnumerator UpdatePlay()
    {
        yield return 0;
        bool isStop = false; //默认false;
        Vector3 start = Vector3.one;
        Vector3 finish = Vector3.zero;
        // Takes the last dot and removes it from the list; the object stays under the grid and
        // only shrinks to zero scale.
        GameObject obj = dotGroup[dotGroup.Count - 1].gameObject;
        dotGroup.Remove(dotGroup[dotGroup.Count - 1]);

        DOTween.To(() => start, x => start = x, finish, 0.8f).SetEase(Ease.InOutQuart).OnUpdate(() =>
        {
            // Once x goes below 0 the scale is no longer written, so it never turns negative.
            if (isStop) return;
            if (start.x < 0)
            {
                isStop = true;
            }
            obj.transform.localScale = start;
        });

    }

    #endregion
    public void ExitGame(GameObject go)
    {
        // The click sound is started before Application.Quit, which does nothing in the editor.
        SoundMgr.Instance.PlayUIAudio();
        Application.Quit();
    }
}
