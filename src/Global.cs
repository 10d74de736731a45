/*
 * Sets a 60 fps target with vsync, keeps this object across scene loads, and loads the saved
 * tutorial flags and level progress into Data along with the screen aspect. Saved defaults are 0
 * for the tutorial flags and 1 for the levels.
 */
using UnityEngine;

public class Global : MonoBehaviour {

    public static Global Instance;

    void Awake()
    {
        Instance = this;
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 1;
        DontDestroyOnLoad(gameObject);
        Data.tipAnim = PlayerPrefs.GetInt("IsTip", 0);
        Data.FingerAnim = PlayerPrefs.GetInt("IsFinger", 0);
        Data.hightLevel = PlayerPrefs.GetInt("HightLevel", 1);
        Data.currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        float height = Screen.height;
        float width = Screen.width;
        // For example, 1920 / 1080 = 1.777… formats as "1.78" and parses back to 1.78.
        Data.scaling = float.Parse((height / width).ToString("f2"));
    }
}
