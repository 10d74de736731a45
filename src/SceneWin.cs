/*
 * Runs the win sequence. Start closes Data.isOpen and trims the sound queue to one entry. It then
 * zooms the main camera toward a per-level size and brightens the win light. A click on the
 * background panel is ignored for the first second. After that, a click fades out the win sound,
 * may raise the highest unlocked level, and hands the clicked object to UIMrg. The object is
 * destroyed 2 seconds later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneWin : MonoBehaviour
{
    [HideInInspector]
    public UISprite panelBG;                        // 渐变面板
    /// <summary>
    /// Local gate for clicks, separate from Data.isOpen; it becomes true only after WaitTime's
    /// one-second delay.
    /// </summary>
    bool isOpen;
    void Start() {
        Data.isOpen = false;
        // Drops every queued sound but the first.
        for(int i = SoundMgr.Instance.blendList.Count - 1; i >= 1; i--) {
            SoundMgr.Instance.blendList.RemoveAt(i);
        }
        panelBG = transform.Find("panelBG").GetComponent<UISprite>();
        PlayCameraAnima();
        PlayLightAnim(); 
        UIEventListener.Get(panelBG.gameObject).onClick = OnBGFunc;
        StartCoroutine(WaitTime());
    }

    IEnumerator WaitTime() {
        yield return new WaitForSeconds(1);
        isOpen = true;
    }


    public void PlayCameraAnima() {
        float start = Data.mainCamera.orthographicSize;
        // Example: with scaling 1 and camSize 5 for the current level, the camera eases from its
        // current size to 4.3 over 6 seconds.
        float finish = Data.scaling * (Data.camSize[Data.currentLevel] - 0.7f);
        Data.isSize = true;
        DOTween.To(() => start, x => start = x, finish, 6f).OnUpdate(() => {
            // Clearing Data.isSize elsewhere stops this tween from writing the camera size; the
            // tween itself keeps running.
            if (!Data.isSize) {
                return;
            }
            Data.mainCamera.orthographicSize = start;
        });
    }

    /// <summary>
    /// 灯光动画
    /// </summary>
    public void PlayLightAnim() {
        Data.winLight.enabled = true;
        Data.winLight.range = 0;
        float start = 0;
        float finish = 50;
        int currentLevel = Data.currentLevel;
        // These levels get double the light range, 100 instead of 50.
        if(currentLevel == 2 || currentLevel == 6 || currentLevel == 13 || currentLevel == 18 || currentLevel == 20 || 
            currentLevel == 25 || currentLevel == 27 || currentLevel == 29 || currentLevel == 34 || currentLevel == 40 || currentLevel == 44) {
            finish = 100;
        }
        DOTween.To(() => start, x => start = x, finish, 1f).OnUpdate(() => {
            Data.winLight.range = start;
        });
        float _start = 0;
        float _finish = 2.5f;
        DOTween.To(() => _start, x => _start = x, _finish, 1f).OnUpdate(() => {
            Data.winLight.intensity = _start;
        });
    }

    public void OnBGFunc(GameObject go) {
        if(isOpen == false) {
            return;
        }
        if(SoundMgr.Instance.winSource != null) {
            SoundMgr.Instance.winSource.GetComponent<WinCtrl>().FadeOutWin();
        }
        // Disabling the collider stops a second click during the 2 seconds before destruction.
        panelBG.GetComponent<Collider>().enabled = false;
        // The next level is unlocked only when the player is on the highest unlocked level, and
        // never past 50.
        if(Data.hightLevel == SceneManager.GetActiveScene().buildIndex && Data.hightLevel != 50) {
            Data.hightLevel++;
        }
        // The clicked object is renamed before being passed to RightBtnFunc.
        go.name = "false";
        UIMrg.Instance.RightBtnFunc(go);
        Destroy(gameObject, 2);
    }
}
