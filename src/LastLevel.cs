/*
 * Drives a final-stage display of letter tiles and a push button. Awake caches the button's rest
 * pose and colour, builds a table from letters to texture offsets and five groups of seven
 * characters, then shows group 0 on the top tiles and group 1 on the side tiles. A click on the
 * collider named btn_left calls BtnPress, which steps keyIndex through a cycle: two presses scroll
 * the tiles to new groups, and two more flip this object 180 degrees. The isDown flag blocks
 * further presses until a tween's completion calls BtnPutUp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LastLevel : MonoBehaviour
{
    public GameObject btn;
    public List<MeshRenderer> topMeshItem = new List<MeshRenderer>();
    public List<MeshRenderer> sideMeshItem = new List<MeshRenderer>();
    /// <summary>
    /// Renderer of the button's child named 01. Its _Color turns white while the button is pressed
    /// and is restored from originalColor afterwards.
    /// </summary>
    Renderer btnColor;
    Color originalColor;
    /// <summary>
    /// Maps 27 single-character keys, A to Z plus ~, to a vertical texture offset. Entries step
    /// down by about 0.037 each, from -0.0365 for A to -0.9984 for ~.
    /// </summary>
    Dictionary<string, float> wordDic = new Dictionary<string, float>();
    /// <summary>
    /// Character groups keyed 0 to 4. Entry i of a group is written to tile i of the top or side
    /// list.
    /// </summary>
    Dictionary<int, List<string>> wordGroup = new Dictionary<int, List<string>>();
    bool isDown;
    /// <summary>
    /// Press counter. BtnPress increments it before testing it, and resets it to -1 on the fourth
    /// press, so every later cycle runs from 0 to 4.
    /// </summary>
    int keyIndex;
    /// <summary>
    /// Local position of the button at rest, restored by BtnPutUp.
    /// </summary>
    Vector3 transPos;

    void Awake()
    {
        transPos = btn.transform.localPosition;
        btnColor = btn.transform.Find("01").GetComponent<MeshRenderer>();
        originalColor = btnColor.material.GetColor("_Color");

        // The table and the groups must exist before InitWords reads them. Dictionary.Add throws
        // if a key is added twice.
        InitDic();
        AddWordsList(0, "T|H|X|~|F|O|R");
        AddWordsList(1, "P|L|A|Y|I|N|G");
        AddWordsList(2, "S|U|P|P|O|R|T");
        AddWordsList(3, "C|R|E|A|T|O|R");
        AddWordsList(4, "~|~|~|P|O|N|Y");

        InitWords();
    }

    void Update()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.name == "btn_left")
                    BtnPress();
            }
        }

    }

    //对应entry === 0 - 26，将value存进字典
    public void InitDic()
    {
        wordDic.Add("A", -0.0365f);
        wordDic.Add("B", -0.0738f);
        wordDic.Add("C", -0.1108f);
        wordDic.Add("D", -0.1479f);
        wordDic.Add("E", -0.1847f);
        wordDic.Add("F", -0.2217f);
        wordDic.Add("G", -0.2587f);
        wordDic.Add("H", -0.2955f);
        wordDic.Add("I", -0.3326f);
        wordDic.Add("J", -0.3697f);
        wordDic.Add("K", -0.4064f);
        wordDic.Add("L", -0.4436f);
        wordDic.Add("M", -0.4804f);
        wordDic.Add("N", -0.5175f);
        wordDic.Add("O", -0.5544f);
        wordDic.Add("P", -0.5913f);
        wordDic.Add("Q", -0.6291f);
        wordDic.Add("R", -0.6653f);
        wordDic.Add("S", -0.7025f);
        wordDic.Add("T", -0.7395f);
        wordDic.Add("U", -0.7766f);
        wordDic.Add("V", -0.8131f);
        wordDic.Add("W", -0.8501f);
        wordDic.Add("X", -0.8872f);
        wordDic.Add("Y", -0.9244f);
        wordDic.Add("Z", -0.9614f);
        wordDic.Add("~", -0.9984f);
    }

    public void AddWordsList(int DicIndex, string words)
    {
        // Each '|'-separated piece becomes one entry, so "T|H|X|~|F|O|R" yields seven
        // one-character strings.
        string[] wordArray = words.Split('|');
        List<string> word_List = new List<string>();
        for (int i = 0; i < wordArray.Length; i++)
        {
            word_List.Add(wordArray[i]);
        }
        wordGroup.Add(DicIndex, word_List);
    }

    public void InitWords()
    {
        //后write
        List<string> word_List = null;
        // Each group must hold at least as many entries as there are tiles, or the indexing below
        // throws. A character missing from wordDic leaves offset at 0.
        wordGroup.TryGetValue(0, out word_List);
        float offset;
        for (int i = 0; i < topMeshItem.Count; i++)
        {
            wordDic.TryGetValue(word_List[i], out offset);
            // Only the y offset selects the character; x stays at 0.015 on every tile.
            topMeshItem[i].material.SetTextureOffset("_MainTex", new Vector2(0.015f, offset));
        }
        //左写
        wordGroup.TryGetValue(1, out word_List);
        for (int i = 0; i < sideMeshItem.Count; i++)
        {
            wordDic.TryGetValue(word_List[i], out offset);
            sideMeshItem[i].material.SetTextureOffset("_MainTex", new Vector2(0.015f, offset));
        }
    }

    /// <summary>
    /// 键盘按下
    /// </summary>
    public void BtnPress()
    {
        if (Data.isWin)
            return;
        if (Data.isFail)
            return;
        if (isDown)
            return;

        isDown = true;
        // Pushes the button 0.08 world units against its forward axis. BtnPutUp does not reverse
        // this move; it writes back the stored local position.
        btn.transform.position += -btn.transform.forward * 0.08f;
        btnColor.material.SetColor("_Color", Color.white);
        keyIndex++;

        // Reached only after the reset to -1, when the next press brings keyIndex to 0 and scrolls
        // back to groups 0 and 1, the words InitWords showed. The first cycle starts from 0: press
        // 1 shows groups 0 and 2, press 2 shows groups 3 and 4, and presses 3 and 4 each flip the
        // object.
        if (keyIndex == 0)
        {
            ChangeNumAnim(0, 1);
            StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(2, 0.3f));
        }
        if (keyIndex == 1)
        {
            ChangeNumAnim(0, 2);
            StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(2, 0.3f));
        }
        else if (keyIndex == 2)
        {
            ChangeNumAnim(3, 4);
            StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(2, 0.3f));
        }
        else if (keyIndex == 3)
        {
            RotFunction();
            StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(4, 0.15f));
        }
        else if (keyIndex == 4)
        {
            keyIndex = -1;
            RotFunction();
            StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(4, 0.15f));
        }
    }

    /// <summary>
    /// Starts one scroll coroutine per tile, moving top tiles toward group topIndex and side tiles
    /// toward group sideIndex. All of them run at the same time.
    /// </summary>
    public void ChangeNumAnim(int topIndex, int sideIndex)
    {
        List<string> word_List = null;
        wordGroup.TryGetValue(topIndex, out word_List);
        for (int i = 0; i < topMeshItem.Count; i++)
        {
            StartCoroutine(ChangeNum(i, word_List, topMeshItem));
        }
        wordGroup.TryGetValue(sideIndex, out word_List);
        for (int i = 0; i < topMeshItem.Count; i++)
        {
            StartCoroutine(ChangeNum(i, word_List, sideMeshItem));
        }
    }

    /// <summary>
    /// Tweens one tile's y offset from its current value to the target character's offset over 1
    /// second with InOutExpo, writing the material on each update. The coroutine only starts the
    /// tween and yields once; the tween then runs on its own.
    /// </summary>
    IEnumerator ChangeNum(int index, List<string> value, List<MeshRenderer> meshItem)
    {
        float start = meshItem[index].material.GetTextureOffset("_MainTex").y;
        float finish;
        //对应entry === 0 - 26，value的起始值与结束值
        wordDic.TryGetValue(value[index], out finish);
        Tween tween = DOTween.To(() => start, x => start = x, finish, 1).SetEase(Ease.InOutExpo).OnUpdate(() =>
        {
            meshItem[index].material.SetTextureOffset("_MainTex", new Vector2(0.015f, start));
        });

        // Every tile's tween calls BtnPutUp when it completes, so the button is released once the
        // 1-second scrolls end. The repeated calls write the same rest state again.
        tween.OnComplete(() =>
        {
            BtnPutUp();
        });
        yield return 0;
    }

    /// <summary>
    /// Clears isDown so BtnPress accepts input again, and returns the button to its cached position
    /// and colour.
    /// </summary>
    public void BtnPutUp()
    {
        isDown = false;
        btn.transform.localPosition = transPos;
        btnColor.material.SetColor("_Color", originalColor);
    }

    public void RotFunction()
    {
        Quaternion startQuater = transform.localRotation;
        // Multiplying on the left applies the 180 degree turn about the parent-space X axis to the
        // current local rotation.
        Quaternion finishQuater = Quaternion.AngleAxis(180, Vector3.right) * transform.localRotation;

        float start = 0f;
        float finish = 1f;
        // start runs from 0 to 1 over 1 second with InOutCubic and drives the interpolation
        // between the two rotations.
        Tween tween = DOTween.To(() => start, x => start = x, finish, 1).SetEase(Ease.InOutCubic).OnUpdate(() =>
        {
            transform.localRotation = Quaternion.Lerp(startQuater, finishQuater, start);
        });
        tween.OnComplete(() =>
        {
            // Rounds each Euler angle to a whole degree so interpolation error does not build up
            // over repeated flips. Only after that is the button released and
            // GameRoot.Instance.ErgodicEvent called.
            transform.localEulerAngles = new Vector3(Mathf.Round(transform.localEulerAngles.x), Mathf.Round(transform.localEulerAngles.y), Mathf.Round(transform.localEulerAngles.z));
            BtnPutUp();
            GameRoot.Instance.ErgodicEvent();
        });
    }

}
