/*
 * Runs a level transition behind a full-screen panel. On Awake the panel fades in, then a
 * coroutine works out and stores the next level number, loads that scene and fades the panel out
 * again. When levelIndex is 0, the target is the current scene's build index stepped forward or
 * back according to isNext, wrapping within levels 1 to 50. Otherwise the target is levelIndex
 * itself. The fade-out sets Data.isOpen once the panel is half transparent.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneCut : MonoBehaviour
{
    /// <summary>
    /// Only the alpha of this sprite is animated; its RGB is read once at the start of each fade
    /// and kept.
    /// </summary>
    public UISprite panelBG;
    public float startTime;                               
    public float finishTime;                              
    public float waitTime;
    public bool isNext = false;                              // 是否下一关
    public int levelIndex = 0;                               // 当前场景索引

    private void Awake() {
        PlayInAnim();                                        // 播放淡入动画  
    }

    /// <summary>
    /// 渐变淡入动画
    /// </summary>
    public void PlayInAnim() {
        float _start = 0f;
        float _finish = 1f;
        Color originalColor = panelBG.color;
        // Tweens a local float from 0 to 1 and copies it into the alpha every update, so the panel
        // goes from clear to opaque.
        DOTween.To(() => _start, x => _start = x, _finish, startTime).SetEase(Ease.InOutQuad).OnUpdate(() => {
            panelBG.color = new Color(originalColor.r, originalColor.g, originalColor.b, _start);
        }).OnComplete(() => {
            // The scene switch waits until the panel is fully opaque.
            StartCoroutine(ChangeScene());                  // 转场
        });
    }

    /// <summary>
    /// 更换场景
    /// </summary>
    IEnumerator ChangeScene() {
        if (levelIndex == 0) {
            // Build indices are used as level numbers, so scene N in the build list must be named
            // "N" for the LoadScene call below.
            Data.currentLevel = SceneManager.GetActiveScene().buildIndex;   // 获取当前关(这个索引始于1)
            if (isNext) {
                Data.currentLevel++; 
                if (Data.hightLevel < Data.currentLevel) {                  // 判断是否通关最高关
                    Data.hightLevel = Data.currentLevel;                    // 保存最高通关
                    // Example: leaving level 50 with isNext gives currentLevel 51, so hightLevel
                    // is held at 50 and currentLevel wraps to 1.
                    if (Data.hightLevel == 51) {
                        Data.hightLevel = 50;
                    }
                }
                if (Data.currentLevel == 51) {                              // 如果通关最后一关，回到第一关
                    Data.currentLevel = 1;
                }
            } else {
                // Going back from level 1 gives 0, which wraps to the last level, 50.
                Data.currentLevel--;
                if (Data.currentLevel == 0) {           
                    Data.currentLevel = 50;
                }
            }
            // Both values are written and saved before loading so they are on disk when the new
            // scene starts.
            PlayerPrefs.SetInt("HightLevel", Data.hightLevel);
            PlayerPrefs.SetInt("CurrentLevel", Data.currentLevel);
            PlayerPrefs.Save();
            SceneManager.LoadScene(Data.currentLevel.ToString());
            yield return new WaitForSeconds(waitTime);          
        } else {
            // A fixed levelIndex skips the wrap and high-level logic and records only the current
            // level.
            SceneManager.LoadScene(levelIndex.ToString());
            Data.currentLevel = levelIndex;
            PlayerPrefs.SetInt("CurrentLevel", Data.currentLevel);
            PlayerPrefs.Save();
        }
        // Reached on both branches, after the load call in each.
        UIMrg.Instance.RefreshBar();
        PlayOutAnim();
    }

    /// <summary>
    /// 渐变淡出动画
    /// </summary>
    public void PlayOutAnim() {
        float _start = 1f;
        float _finish = 0f;
        Color originalColor = panelBG.color;
        DOTween.To(() => _start, x => _start = x, _finish, finishTime).SetEase(Ease.InOutQuad).OnUpdate(() => {
            // Data.isOpen is set partway through the fade, as soon as alpha drops below 0.5, not
            // when the fade ends.
            if(_start < 0.5f) {
                Data.isOpen = true;
            }
            panelBG.color = new Color(originalColor.r, originalColor.g, originalColor.b, _start);
        });
    }
}
