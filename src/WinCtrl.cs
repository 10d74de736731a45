/*
 * Fades the win AudioSource's volume from its current level to zero over four seconds using a
 * tween.
 */
using UnityEngine;
using DG.Tweening;

public class WinCtrl : MonoBehaviour
{
    public AudioSource win;

    public void FadeOutWin()
    {
        float start = win.volume;
        float finish = 0f;
        DOTween.To(() => start, x => start = x, finish, 4f).OnUpdate(() =>
        {
            if (win == null)
                return;
            win.volume = start;
        });
    }

}
