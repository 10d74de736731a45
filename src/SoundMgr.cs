/*
 * Central audio player reached through the static Instance. Awake starts the background music
 * after one second and applies the saved mute setting. It also plays a burst of model-rotation
 * sounds. Short effects are instantiated from Resources as children of this object and destroyed
 * after a fixed time. PlayEffectAudio is a long-running coroutine that drains blendList, a queue
 * of true/false entries that other code fills, playing a key sound or a wrong sound for each.
 * Effect playback is skipped while isMute is set; background music has its own mute.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundMgr : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake with no check, so the most recently woken instance becomes Instance.
    /// </summary>
    public static SoundMgr Instance;
    [HideInInspector]
    public AudioSource winSource;
    public AudioSource bgm;                                          // 背景音乐
    public bool isMute;                                                               // 是否静音
    [HideInInspector]
    public List<bool> blendList = new List<bool>();                   // 短音效列表
    public List<AudioSource> modelRot = new List<AudioSource>();

    void Awake() {
        Instance = this;
        StartCoroutine(PlayBGMAudio());
        // The saved setting defaults to 0 when missing, which leaves both music and effects on.
        MuteCtrl(PlayerPrefs.GetInt("Voice", 0));                      // 设置静音
        StartCoroutine(PlayModelRotAudio (4, 0.15f));
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    IEnumerator PlayBGMAudio() {
        yield return new WaitForSeconds (1);
        bgm.Play();
    }

    /// <summary>
    /// 设置静音
    /// </summary>
    /// <param name="value"></param>
    public void MuteCtrl(int value) {
        // Value 1 mutes music, 2 mutes effects and 3 mutes both; any value outside 0 to 3 leaves
        // the current state unchanged.
        if (value == 0) {
            bgm.mute = false;
            isMute = false;
        } else if (value == 1) {
            bgm.mute = true;
            isMute = false;
        } else if (value == 2) {
            bgm.mute = false;
            isMute = true;
        } else if(value == 3) {
            bgm.mute = true;
            isMute = true;
        }
    }

    /// <summary>
    /// 播放UI音效
    /// </summary>
    public void PlayUIAudio () {
		if (isMute) {
			return;
		}
		// The integer overload excludes the upper bound, so index is 1 to 4.
		int index = Random.Range(1, 5);
		InitUIAudio (index);
	}


    public void InitUIAudio(int index) {
        GameObject go = Instantiate(Resources.Load("Prefabs/Sounds/Keys/Type1/" + index)) as GameObject;
        AudioSource source = go.GetComponent<AudioSource>();
        Tools.AddChild(source.transform, transform);          // 将音效设置为SoundsMgr的子物体
        source.Play ();
        Destroy(go, 5);
    }

	/// <summary>
	/// Picks value distinct indices from 0 to 6 and plays them time seconds apart. value can be at
	/// most 7, because only seven distinct indices exist for the loop to collect. The mute flag is
	/// checked only once, at the start.
	/// </summary>
	public IEnumerator PlayModelRotAudio(int value = 4, float time = 0.15f) {
		if (!isMute) {
			List<int> modelRotAudioList = new List<int>();
			int item = Random.Range (0, 7);
			modelRotAudioList.Add(item);
			while (modelRotAudioList.Count < value) {
				bool isNew = true;
				// A duplicate is discarded and redrawn until enough unique indices are collected.
				int num = Random.Range (0, 7);
				for (int i = 0; i < modelRotAudioList.Count; i++) {
					if (modelRotAudioList [i] == num) {
						isNew = false;
					}
				}
				if (isNew) {
					modelRotAudioList.Add (num);	
				}
			}
			for (int i = 0; i < value; i++) {
				StartCoroutine(InitModelRot(modelRotAudioList [i]));
				yield return new WaitForSeconds (time);
			}
		}
	}

	IEnumerator InitModelRot(int index) {
		// Waits one frame before instantiating, so each sound starts on the frame after its
		// coroutine is launched.
		yield return 0;
		// Indices 0 to 6 map to resources named 1 to 7.
		GameObject obj = Instantiate(Resources.Load("Prefabs/Sounds/ModelRot/" + (index + 1))) as GameObject;
		AudioSource audio = obj.GetComponent<AudioSource>();
		Tools.AddChild(audio.transform, transform);          // 将音效设置为SoundsMgr的子物体
		audio.Play ();
		Destroy(obj, 5);
	}

    /// <summary>
    /// 播放游戏过程中的一系列操作
    /// </summary>
    /// <param name="name">当前操作类型</param>
	public void PlayGameAudio(string name) {
        if (isMute) {
            return;
        }
        GameObject go = Instantiate(Resources.Load("Prefabs/Sounds/" + name)) as GameObject;
        AudioSource source = go.GetComponent<AudioSource>(); 
        Tools.AddChild(source.transform, transform);          // 将音效设置为SoundsMgr的子物体
        source.Play ();
        // The win sound is kept in winSource and lives 12 seconds instead of 5, so SceneWin can
        // fade it out.
        if(name == "Win") {
            winSource = source;
            Destroy(source.gameObject, 12);
        } else {
            Destroy(source.gameObject, 5);
        }
    }



    /// <summary>
    /// 控制一系列播放的音效
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayEffectAudio() {
        // Clears leftover entries when the loop starts; the loop never exits on its own, so it
        // runs until its coroutine is stopped.
        blendList.Clear();
        while (true) {
            if(isMute) {
                // While muted, queued entries are discarded instead of waiting to play later.
                blendList.Clear();
            }
            if (blendList.Count > 0) {
                bool type = blendList[0];        // 音效类型
                // Removes by value; the first matching element is index 0 itself, so this pops the
                // front of the queue.
                blendList.Remove(blendList[0]);
                yield return new WaitForSeconds (0.3f);
                if (type) {
                    int range = 5;
                    // Type6 has one fewer key sound, so the draw is 1 to 3 there and 1 to 4
                    // elsewhere.
                    if (Data.currentIndex == 6) {
                        range = 4;
                    }
                    int value = Random.Range(1, range);
                    GameObject go = Instantiate(Resources.Load("Prefabs/Sounds/Keys/Type" + Data.currentIndex + "/" + value)) as GameObject;
                    AudioSource source = go.GetComponent<AudioSource>();
                    Transform newTransform = Tools.AddChild(source.transform, transform);                    // 将音效设置为SoundsMgr的子物体
                    Destroy(newTransform.gameObject, 3);
                    source.Play ();
                } else if (!type) {
                    GameObject go = Instantiate(Resources.Load("Prefabs/Sounds/Wrong")) as GameObject;
                    AudioSource source = go.GetComponent<AudioSource>();
                    Transform newTransform = Tools.AddChild(source.transform, transform);                    // 将音效设置为SoundsMgr的子物体
                    Destroy(newTransform.gameObject, 3);
                    source.Play(); 
                }
            }
            yield return 0;
        }
    }
}
