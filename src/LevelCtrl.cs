/*
 * Handles clicks in a puzzle scene of box faces and counts the bombs around a clicked number face.
 * Update returns early while any of several Data flags block input. On a press it runs up to three
 * raycasts: one for the tip object and number hints, one that toggles the click mode, and one that
 * passes the left or right mode to the Surface hit. Rotate spins this object about Y with a tween
 * while Data.isSceneRotating is set. CheckType picks a neighbour search by the face's state, keeps
 * surfaces that pass ClearHiddenSurfaces, IsBackFace and a colour match, stores them in
 * face.number.allSurface for Num.HintBrick to highlight, and returns how many of them are bombs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LevelCtrl : MonoBehaviour
{

    public SceneRot scenerot;
    /// <summary>
    /// Set in Awake, so Instance refers to the last LevelCtrl that woke.
    /// </summary>
    public static LevelCtrl Instance;
    /// <summary>
    /// Kept as a field so the mouse-up branch can end the hint on the collider found by the last
    /// press raycast.
    /// </summary>
    RaycastHit hitNum;
    public Ease ease = Ease.InOutCubic;
    /// <summary>
    /// True while no hint is held. It is cleared when a number hint starts, which also stops the
    /// mode-toggle raycast from running on that same press, and set again on mouse release.
    /// </summary>
    bool once = true;

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (Data.mouseDisable)
            return;
        if (Data.isModeRotating)
            return;
        if (Data.isSceneRotating)
            return;
        if (!Data.isOpen)
            return;
        if (UICamera.isOverUI)
            return;

        // Either mouse button counts as a press here and in every press branch below.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            if (once)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitNum))
                {
                    //关掉提示灯
                    if (SceneManager.GetActiveScene().buildIndex == 5 && hitNum.transform.name == "tip")
                    {
                        // In the scene with build index 5, clicking the object named tip sets
                        // tipAnim to 1 and saves IsTip. That value also unlocks the Surface click
                        // branch below in that scene.
                        Data.tipAnim = 1;
                        PlayerPrefs.SetInt("IsTip", 1);
                        PlayerPrefs.Save();
                    }
                    //查看提示图案
                    if (hitNum.collider != null && hitNum.collider.tag == "Number")
                    {
                        // Only the first press of a hold starts the hint. HintBrick(true)
                        // highlights the surfaces that CheckType's searches last stored in that
                        // Num's allSurface.
                        if (once)
                        {
                            once = false;
                            hitNum.collider.GetComponent<Num>().HintBrick(true);
                        }
                    }
                }
            }
        }
        //chang mode
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            if (once)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitNum))
                {
                    // Hitting either background tag flips Data.ClickMode and tells UIMrg to show
                    // the new mode.
                    if (hitNum.collider.tag == "bgRight" || hitNum.collider.tag == "bgLeft")
                    {
                        Data.ClickMode = !Data.ClickMode;
                        UIMrg.Instance.ChangeClickMode(Data.ClickMode);
                    }
                }
            }
        }
        //查看提示图案收尾
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            // Every mouse-up resets once, whether or not a hint was shown.
            once = true;
            // hitNum still holds the last press raycast's result, so releasing the button ends the
            // hint of the number that was pressed even if the pointer has moved.
            if (hitNum.collider != null && hitNum.collider.tag == "Number")
            {
                hitNum.collider.GetComponent<Num>().HintBrick(false);
            }
        }

        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            string mode;
            // ClickMode true sends "left" to MistakeCheck, and false sends "right".
            if (Data.ClickMode)
                mode = "left";
            else
                mode = "right";

            // In build index 5, surface clicks are ignored until the tip has been clicked and
            // tipAnim is nonzero.
            if (SceneManager.GetActiveScene().buildIndex == 5 && Data.tipAnim == 0)
                return;
            if (Data.isFail)
                return;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.tag == "Surface" && hit.transform.GetComponent<Surface>())
                {
                    // Whatever mouseState holds, and even when UIMrg.Instance is null, the same
                    // MistakeCheck(mode) call is made.
                    if (UIMrg.Instance != null && UIMrg.Instance.mouseState == 1)
                    {
                        hit.collider.GetComponent<Surface>().MistakeCheck(mode);
                    }
                    else if (UIMrg.Instance != null && UIMrg.Instance.mouseState == 0)
                    {
                        hit.collider.GetComponent<Surface>().MistakeCheck(mode);
                    }
                    else
                    {
                        hit.collider.GetComponent<Surface>().MistakeCheck(mode);
                    }
                }

            }
        }
    }

    /// <summary>
    /// 巨大色子旋转
    /// </summary>
    public void Rotate(bool dir, FilletBtn btn)
    {
        // Returns at once while Data.isModeRotating is set.
        if (Data.isModeRotating)
            return;

        // Set before the tween starts so Update ignores clicks until OnComplete clears it.
        Data.isSceneRotating = true;
        // Rounding the current angle and the target keeps each turn on whole degrees. Example:
        // with y at 90, dir true and no scenerot, range is 90 and finish is 180. With scenerot
        // assigned the target becomes 270, and dir false subtracts instead, so 0 can become -90.
        float start = Mathf.Round(transform.eulerAngles.y);
        int range = scenerot == null ? 90 : 180;
        float finish = dir == false ? Mathf.Round(start - range) : Mathf.Round(start + range);
        Tween rotTween = DOTween.To(() => start, x => start = x, finish, 0.75f).SetEase(ease).OnUpdate(() =>
        {
            this.transform.eulerAngles = new Vector3(0, start, 0);
        });
        rotTween.OnComplete(() =>
        {
            // On completion the button is raised, the exact target angle is written to remove
            // tween drift, and the rotating flag is cleared.
            btn.BtnPutUp();
            this.transform.eulerAngles = new Vector3(0, finish, 0);
            Data.isSceneRotating = false;
        });
    }

    /// <summary>
    /// Normal and Bomb faces share the neighbour search. Arrow faces search only the lines their
    /// active arrows point along, and Nook and Cross split the neighbours using Tools.GetDot. Any
    /// other state returns 0 and leaves allSurface unchanged.
    /// </summary>
    public int CheckType(Surface face)
    {
        if (face.faceState == FaceState.Normal)
        {
            return GetAround(face);
        }
        else if (face.faceState == FaceState.Bomb)
        {
            return GetAround(face);
        }
        else if (face.faceState == FaceState.Arrow)
        {
            return CheckDir(face);
        }
        else if (face.faceState == FaceState.Nook)
        {
            return CheckNook(face);
        }
        else if (face.faceState == FaceState.Cross)
        {
            return CheckCross(face);
        }
        return 0;
    }

    /// <summary>
    /// The box is oriented with the face, with half extents 0.1 on its local x and 0.6 on local y
    /// and z, so it spans 1.2 units across the face's plane.
    /// </summary>
    public int GetAround(Surface face)
    {
        int num = 0;
        List<Surface> bomb = new List<Surface>();
        //0.1为设定的宽度来区分前后面
        Collider[] colliders = Physics.OverlapBox(face.transform.position, new Vector3(0.1f, 0.6f, 0.6f), face.transform.rotation);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].GetComponent<Surface>() != null)
            {
                Surface surface = colliders[i].GetComponent<Surface>();
                //清除隐藏面
                if (ClearHiddenSurfaces(surface.transform) && IsBackFace(surface.transform))
                {
                    // FaceColor.Current on the clicked face acts as a wildcard and matches
                    // surfaces of any colour.
                    if (surface.faceColor == face.faceColor || face.faceColor == FaceColor.Current)
                    {
                        // The clicked face lies inside its own box and is skipped here.
                        if (surface.gameObject != face.gameObject)
                            bomb.Add(surface);
                    }
                }
            }
        }

        for (int i = 0; i < bomb.Count; i++)
        {
            //遍历接受到的数据，判断数量
            if (bomb[i].faceState == FaceState.Bomb)
            {
                num++;
            }
        }
        // Every kept surface is stored, bomb or not, so the hint highlights the whole searched
        // area. The return value counts only the bombs.
        face.number.allSurface = bomb;
        return num;
    }

    /// <summary>
    /// Active arrows are read by their position in face.number.arrow. Index 0 keeps surfaces at
    /// angle 0 from Tools.GetDirAngle and index 2 those at 180. Indexes 1 and 3 keep those within 5
    /// degrees of 90, split by the sign of the up reading from Tools.GetDot. Inactive arrows add
    /// nothing, so a face with no active arrow returns 0 and an empty allSurface.
    /// </summary>
    public int CheckDir(Surface face)
    {
        int num = 0;
        List<Surface> arrow_bomb = GetArrowBomb(face);

        List<Surface> arrow_Choosed = new List<Surface>();
        for (int i = 0; i < face.number.arrow.Count; i++)
        {
            if (face.number.arrow[i].gameObject.activeSelf)
            {
                switch (i)
                {
                    case 0:
                        for (int j = 0; j < arrow_bomb.Count; j++)
                        {
                            if (Tools.GetDirAngle(face.transform, arrow_bomb[j].transform) == 0)
                            {
                                arrow_Choosed.Add(arrow_bomb[j]);
                            }
                        }
                        break;
                    case 1:
                        for (int j = 0; j < arrow_bomb.Count; j++)
                        {
                            //解决一个轴的问题，5大于0，但又不能取到-85+-95，也不能取到85+95
                            if (Mathf.Abs(Tools.GetDirAngle(face.transform, arrow_bomb[j].transform) - 90) < 5 && Tools.GetDot(face.transform, arrow_bomb[j].transform, "up") < 0)
                            {
                                arrow_Choosed.Add(arrow_bomb[j]);
                            }
                        }
                        break;
                    case 2:
                        for (int j = 0; j < arrow_bomb.Count; j++)
                        {
                            if (Tools.GetDirAngle(face.transform, arrow_bomb[j].transform) == 180)
                            {
                                arrow_Choosed.Add(arrow_bomb[j]);
                            }
                        }
                        break;
                    case 3:
                        for (int j = 0; j < arrow_bomb.Count; j++)
                        {
                            if (Mathf.Abs(Tools.GetDirAngle(face.transform, arrow_bomb[j].transform) - 90) < 5 && Tools.GetDot(face.transform, arrow_bomb[j].transform, "up") > 0)
                            {
                                arrow_Choosed.Add(arrow_bomb[j]);
                            }
                        }
                        break;

                }
            }
        }

        for (int i = 0; i < arrow_Choosed.Count; i++)
        {
            if (arrow_Choosed[i].faceState == FaceState.Bomb)
            {
                num++;
            }
        }
        face.number.allSurface = arrow_Choosed;
        return num;
    }

    /// <summary>
    /// Builds two boxes centred on the face, each 0.2 thick on local x. One reaches 20 units each
    /// way along local z and 0.1 along y; the other reaches 20 along y and 0.1 along z. Together
    /// they cover the row and the column through the face.
    /// </summary>
    public List<Surface> GetArrowBomb(Surface face)
    {
        //当前发射面为 transform，坐标   transform.position
        Collider[] xcols = Physics.OverlapBox(face.transform.position, new Vector3(0.2f, 0.1f, 20), face.transform.rotation);
        Collider[] ycols = Physics.OverlapBox(face.transform.position, new Vector3(0.2f, 20, 0.1f), face.transform.rotation);
        Collider[] xys = new Collider[xcols.Length + ycols.Length];
        xcols.CopyTo(xys, 0);
        ycols.CopyTo(xys, xcols.Length);
        List<Surface> surArray = new List<Surface>();
        for (int i = 0; i < xys.Length; i++)
        {
            // Besides the tests shared with GetAround, VecDir requires the candidate's right
            // vector to equal the face's.
            if (xys[i].GetComponent<Surface>() != null)
            {
                Surface surface = xys[i].GetComponent<Surface>();
                //清除隐藏面
                if (ClearHiddenSurfaces(surface.transform) && IsBackFace(surface.transform) && VecDir(face.transform, xys[i].transform))
                {
                    if (surface.faceColor == face.faceColor || face.faceColor == FaceColor.Current)
                    {
                        if (surface.gameObject != face.gameObject)
                            surArray.Add(surface);
                    }
                }
            }
        }
        return surArray;
    }

    /// <summary>
    /// Uses the same box as GetAround, but keeps only surfaces whose forward and up readings from
    /// Tools.GetDot both exceed 0.1 in magnitude.
    /// </summary>
    public int CheckNook(Surface face)
    {
        int num = 0;
        List<Surface> bomb = new List<Surface>();
        //0.1为设定的宽度来区分前后面
        Collider[] colliders = Physics.OverlapBox(face.transform.position, new Vector3(0.1f, 0.6f, 0.6f), face.transform.rotation);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].GetComponent<Surface>() != null)
            {
                Surface surface = colliders[i].GetComponent<Surface>();
                //清除隐藏面
                if (ClearHiddenSurfaces(surface.transform) && IsBackFace(surface.transform))
                {
                    if (surface.faceColor == face.faceColor || face.faceColor == FaceColor.Current)
                    {
                        float forDot = Tools.GetDot(face.transform, surface.transform, "forward");
                        float upDot = Tools.GetDot(face.transform, surface.transform, "up");

                        if (Mathf.Abs(forDot) > 0.1f && Mathf.Abs(upDot) > 0.1f)
                        {
                            if (surface.gameObject != gameObject)
                                bomb.Add(surface);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < bomb.Count; i++)
        {
            //遍历接受到的数据，判断数量
            if (bomb[i].faceState == FaceState.Bomb)
            {
                num++;
            }
        }
        face.number.allSurface = bomb;
        return num;
    }

    /// <summary>
    /// Reverses CheckNook's test: a surface is kept when either reading is below 0.1 in magnitude.
    /// The two methods therefore divide the box's candidates into disjoint sets, and a reading of
    /// exactly 0.1 belongs to neither.
    /// </summary>
    public int CheckCross(Surface face)
    {
        int num = 0;

        List<Surface> bomb = new List<Surface>();
        //0.1为设定的宽度来区分前后面
        Collider[] colliders = Physics.OverlapBox(face.transform.position, new Vector3(0.1f, 0.6f, 0.6f), face.transform.rotation);
        for (int i = 0; i < colliders.Length; i++)
        {

            if (colliders[i].GetComponent<Surface>() != null)
            {
                Surface surface = colliders[i].GetComponent<Surface>();

                if (ClearHiddenSurfaces(surface.transform) && IsBackFace(surface.transform))
                {
                    if (surface.faceColor == face.faceColor || face.faceColor == FaceColor.Current)
                    {
                        float forDot = Tools.GetDot(face.transform, surface.transform, "forward");
                        float upDot = Tools.GetDot(face.transform, surface.transform, "up");

                        if (Mathf.Abs(forDot) < 0.1f || Mathf.Abs(upDot) < 0.1f)
                        {
                            if (surface.gameObject != face.gameObject)
                                bomb.Add(surface);
                        }
                    }
                }
            }

        }

        for (int i = 0; i < bomb.Count; i++)
        {
            //遍历接受到的数据，判断数量
            if (bomb[i].faceState == FaceState.Bomb)
            {
                num++;
            }
        }
        face.number.allSurface = bomb;
        return num;
    }

    //surTran 发射的tran  tran 遍历精灵的tran
    public bool VecDir(Transform surTran, Transform tran)
    {
        //只要用到右向量即可进行比较
        if (surTran.right == tran.right)
        {
            // Unity's Vector3 equality is approximate, so small floating-point error in the right
            // vectors still counts as equal.
            return true;
        }
        return false;
    }

    //清除隐藏面
    public bool ClearHiddenSurfaces(Transform tran)
    {
        // Counts the Surface colliders in a small box around the surface, its own collider
        // included. A count of one passes, and two pass only if both share the same parent. Zero
        // or any other count returns false.
        List<Transform> tranArray = new List<Transform>();
        Collider[] colliders = Physics.OverlapBox(tran.position, new Vector3(0.2f, 0.1f, 0.1f), tran.rotation);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].GetComponent<Surface>() != null)
            {
                tranArray.Add(colliders[i].transform);
            }
        }
        if (tranArray.Count == 1)
            return true;
        if (tranArray.Count == 2 && tranArray[0].GetComponent<Surface>().parent == tranArray[1].GetComponent<Surface>().parent)
            return true;
        return false;
    }

    //原理：发出射线，看能否碰到RayBack的边界，能碰到，它就是offset面，否则就是BackFace
    public bool IsBackFace(Transform tran)
    {
        RaycastHit hit;
        // Casts from the surface's position along its negative right axis for up to 20 units. Only
        // a first hit named rayBox returns false; a miss returns true.
        bool isHit = Physics.Raycast(tran.position, -tran.right, out hit, 20);
        if (isHit && hit.transform.name == "rayBox")
        {
            return false;
        }
        return true;
    }

}
