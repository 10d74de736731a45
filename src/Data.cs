/*
 * Holds static game state shared by every script: face lists, input-blocking flags for rotation,
 * win and fail, colours, saved progress, cameras, lights and per-level tables. Statics survive
 * scene loads, so GameRoot.CameraDepthCtrl resets the per-level flags at each level start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data : MonoBehaviour
{
    public static Color BombColor = new Color(0.69f, 0.156f, 0.156f, 1);
    /// <summary>
    /// GameRoot.GetTipList puts faces with istrun true in TipFace and the rest in HideFace, and
    /// BoxMrg removes a destroyed box's faces from both.
    /// </summary>
    public static List<Surface> TipFace = new List<Surface>();
    public static List<Surface> HideFace = new List<Surface>();
    /// <summary>
    /// isModeRotating is true from BtnMrg.BtnPress until BtnPutUp, and while it is set, box and
    /// fillet buttons ignore clicks.
    /// </summary>
    public static bool isModeRotating = false;
    public static bool isSceneRotating = false;
    public static bool isTiping = false;
    public static bool isSize = false;
    public static bool isWin = false;
    public static bool isFail = false;
    public static bool isOpen = false;
    public static bool mouseDisable = false;
    public static bool ClickMode = false;
    public static bool isFree = false;
    /// <summary>
    /// Global sets scaling to screen height divided by width, rounded to two decimals, and GameRoot
    /// multiplies it by camSize.
    /// </summary>
    public static float scaling = 0;
    public static Color gray = new Color(102f / 255f, 102f / 255f, 102f / 255f, 1f);
    public static Color gray1 = new Color(0.3f, 0.3f, 0.3f, 1);
    public static Num tip;
    public static int hightLevel;
    public static int currentLevel;
    public static int tipAnim;
    public static int FingerAnim;
    public static int currentIndex;
    public static int lastIndex;
    public static Camera mainCamera;
    public static Camera uiCamera;
    public static Light mistakeLight;
    public static Light winLight;
    public static string faceType = string.Empty;
    public static List<float> OffsetX = new List<float>()
        {0.026f,0.126f,0.225f,0.327f,0.424f,0.526f,0.624f,0.725f,0.826f,0.925f};
    public static List<float> OffsetY = new List<float>()
        {1.0985f,1.1951f,1.2917f,1.3888f,1.4861f,1.5828f,1.6806f,1.7771f,1.8735f,1.9701f};
    /// <summary>
    /// This list is indexed by Data.currentLevel, and an entry of -1 makes GameRoot set Data.isFree
    /// for that level.
    /// </summary>
    public static List<int> mistakeNum = new List<int>()
        {10,-1,-1,-1,-1,-1,-1,-1,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,-1};
    /// <summary>
    /// This list is indexed by Data.currentLevel, and the orthographic size is scaling times the
    /// entry, for example 1.78 × 6 = 10.68.
    /// </summary>
    public static List<float> camSize = new List<float>()
        {0f,6f,6f,6f,6f,6f,6f,6f,6f,7.5f,6f,6.5f,6.5f,6.5f,7.7f,7.2f,6.7f,7.1f,6.8f,6.4f,6.8f,7.2f,7.1f,7.7f,8.6f,6f,6.8f,6f,6.4f,7f,7f,7.8f,6.4f,6f,7.1f,7f,7.7f,6.7f,7.7f,6.5f,6.7f,6f,6.8f,7.4f,7.6f,6f,6.7f,6f,6f,6.6f,6f};
}
