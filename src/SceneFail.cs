/*
 * Plays a failure transition. Half a second after Start, the panel fades to opaque over InTime and
 * then the level stored in Data.currentLevel is reloaded by build index. After that the panel
 * fades back to clear over OutTime, and Data.isOpen is set once it is less than half opaque. The
 * object is removed 3 seconds after Start, timed separately from the fades.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneFail : MonoBehaviour {
    public UISprite panelBG;
    public float InTime;                               // 淡入时间                    
    public float OutTime;                              // 淡出时间          
    private void Start() {
        StartCoroutine(PlayInAnim());                  // 播放黑屏动画  
        Destroy(gameObject, 3f);
    }

    /// <summary>
    /// 渐变到黑色动画
    /// </summary>
    IEnumerator PlayInAnim() {
        // Gives a short pause before the screen starts to darken.
        yield return new WaitForSeconds (0.5f);
        float _start = 0f;
        float _finish = 1f;
        Color originalColor = panelBG.color;
        Tween tween = DOTween.To(() => _start, x => _start = x, _finish, InTime).SetEase(Ease.InOutQuad).OnUpdate(() => {
            panelBG.color = new Color(originalColor.r, originalColor.g, originalColor.b, _start);
        });
        tween.OnComplete(() => {
            ChangeScene();                                       // 转场
        });
    }

    /// <summary>
    /// 更换场景
    /// </summary>
    public void ChangeScene() {
        // Loads by build index, so it reopens whatever level SceneCut last stored.
        SceneManager.LoadScene(Data.currentLevel);
        PlayOutAnim();
    }

    /// <summary>
    /// 渐变大透明动画
    /// </summary>
    public void PlayOutAnim() {
        float _start = 1f;
        float _finish = 0f;
        Color originalColor = panelBG.color;
        DOTween.To(() => _start, x => _start = x, _finish, OutTime).SetEase(Ease.InOutQuad).OnUpdate(() => {
            // Input is signalled as open halfway through the fade-out, when alpha passes below
            // 0.5.
            if (_start < 0.5f) {
                Data.isOpen = true;
            }
            panelBG.color = new Color(originalColor.r, originalColor.g, originalColor.b, _start);
        });
    }
}
