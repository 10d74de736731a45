/*
 * Rotates a box by the angle set on the pressed BtnMrg, then snaps its angles and has the game
 * recount. BtnMrg.BtnPress calls OnPress, which stores the button and runs RotFunction.
 * RotFunction plays the rotation sound and tweens a 0–1 factor that interpolates between the start
 * and target rotations. When the tween completes, it rounds the Euler angles, releases the button
 * through BtnPutUp and calls GameRoot.ErgodicEvent.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class BoxRot : MonoBehaviour
{

    BtnMrg btn;
    List<Surface> allSurface = new List<Surface>();

    void Awake()
    {
        foreach (var item in transform.GetComponentsInChildren<Surface>())
        {
            if (item.transform.tag == "Surface")
            {
                allSurface.Add(item);
            }
        }
    }
    public void OnPress(BtnMrg btnChild)
    {
        btn = btnChild;
        RotFunction(btn.rotType);
    }
    public void RotFunction(RotType rotType)
    {
        StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(btn.amount, btn.time));
        Quaternion finishQuater = new Quaternion();
        Quaternion startQuater = transform.rotation;
        if (rotType == RotType.Right)
        {
            // Multiplying on the left turns the box about the world axis, not its local one.
            finishQuater = Quaternion.AngleAxis(btn.rotAngle, Vector3.right) * transform.rotation;
        }
        else if (rotType == RotType.Forward)
        {
            finishQuater = Quaternion.AngleAxis(btn.rotAngle, Vector3.forward) * transform.rotation;
        }
        else if (rotType == RotType.Up)
        {
            finishQuater = Quaternion.AngleAxis(btn.rotAngle, Vector3.up) * transform.rotation;
        }
        var start = 0f;
        var finish = 1f;
        // The factor runs from 0 to 1 over btn.rotTime with btn.rotAnim easing, and each update
        // sets the rotation part way between the saved start and target.
        Tween _tween = DOTween.To(() => start, x => start = x, finish, btn.rotTime).SetEase(btn.rotAnim).OnUpdate(() =>
           {
               transform.rotation = Quaternion.Lerp(startQuater, finishQuater, start);
           });
        _tween.OnComplete(() =>
           {
               // Rounding removes float drift so repeated turns land on whole angles, for example
               // 89.9998 becomes 90.
               transform.localEulerAngles = new Vector3(Mathf.Round(transform.localEulerAngles.x), Mathf.Round(transform.localEulerAngles.y), Mathf.Round(transform.localEulerAngles.z));
               // BtnPutUp clears Data.isModeRotating, which lets the next button press through.
               btn.BtnPutUp();
               GameRoot.Instance.ErgodicEvent();
           });
    }
}
