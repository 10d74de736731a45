/*
 * Turns groups of models around two pivots. "hL" and "hR" buttons reparent every model in allModel
 * under rotH and turn that pivot 90 degrees one way or the other about its parent's X axis. Any
 * other btntype collects the RotModel-tagged colliders inside two thin boxes and turns only those,
 * under rotV, by 180 degrees about Y. Presses share the Data.isModeRotating lock with the other
 * button scripts: BtnPress sets it and sinks and whitens the button, and BtnPutUp, run when the
 * tween completes, undoes those steps and calls GameRoot.Instance.ErgodicEvent.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SpecialBtn06 : MonoBehaviour {

    public Renderer btnColor;

    private Color originalColor;

    public Transform rotH;
    public Transform rotV;

    public Transform checkBox1;

    public Transform checkBox2;

    public List<Transform> allModel;

    public string btntype;

    public int amount = 4;

    public float time = 0.15f;

    private float movePos = 0.09f;

    private void Awake()
    {
        originalColor = btnColor.material.GetColor("_Color");
    }

    void Update () {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (UICamera.isOverUI)
            {
                return;
            }
            if (Data.isModeRotating)
            {
                return;
            }
            if (Physics.Raycast(ray, out hit))
            {
                // Only the instance whose own object was hit continues, so each click reaches one
                // handler.
                if (hit.transform.gameObject != gameObject)
                {
                    return;
                }
                if (Data.isModeRotating)
                {
                    return;
                }
                if (hit.collider.GetComponent<SpecialBtn06>())
                {
                    if (Data.isWin)
                    {
                        return;
                    }
                    if (Data.isFail)
                    {
                        return;
                    }
                    hit.collider.GetComponent<SpecialBtn06>().BtnPress();
                }
            }
        }
	}

    public void BtnPress()
    {
        if (Data.isModeRotating)
        {
            return;
        }
        Data.isModeRotating = true;
        StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(amount, time));
        transform.position += -transform.forward * movePos;
        btnColor.material.SetColor("_Color", Color.white);
        if (btntype == "hL" || btntype == "hR")
        {
            PlaySideAnim();
        }
        else
        {
            PlayUpAnim();
        }
    }

    public void BtnPutUp()
    {
        Data.isModeRotating = false;
        transform.position += transform.forward * movePos;
        btnColor.material.SetColor("_Color", originalColor);
        GameRoot.Instance.ErgodicEvent();
    }

    public void PlaySideAnim()
    {
        for (int i = 0; i < allModel.Count; i++)
        {
            // Setting parent keeps each model's world pose, so models left under rotV by an
            // earlier half turn rejoin rotH without jumping.
            allModel[i].parent = rotH;
        }
        Quaternion startQuater = rotH.localRotation;
        // Sign of the rotation axis: hL turns about -X and hR about +X, giving opposite
        // directions.
        int isRight = 1;
        if (btntype == "hR")
        {
            isRight = -1;
        }
        // Multiplying on the left of localRotation applies the turn in rotH's parent space, on top
        // of turns from earlier presses.
        Quaternion finishQuater = Quaternion.AngleAxis(90, -Vector3.right * isRight) * rotH.localRotation;
        float start = 0;
        float finish = 1;
        DOTween.To(() => { return start; }, x => { start = x; }, finish, 1).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            rotH.localRotation = Quaternion.Lerp(startQuater, finishQuater, start);
        })
        .OnComplete(() =>
        {
            // Snaps each local Euler angle to a whole degree so float drift does not build up.
            rotH.localEulerAngles = new Vector3(Mathf.Round(rotH.localEulerAngles.x), Mathf.Round(rotH.localEulerAngles.y), Mathf.Round(rotH.localEulerAngles.z));
            BtnPutUp();
        });
    }

    public void PlayUpAnim()
    {
        List<Transform> chooseModel = new List<Transform>();
        // OverlapBox takes half extents, so each probe is 1.2 by 1.2 by 0.2 units, oriented like
        // its checkBox.
        Collider[] chooseModeH1 = Physics.OverlapBox(checkBox1.position, new Vector3(0.6f, 0.6f, 0.1f), checkBox1.rotation);
        Collider[] chooseModeH2 = Physics.OverlapBox(checkBox2.position, new Vector3(0.6f, 0.6f, 0.1f), checkBox2.rotation);
        for (int i = 0; i < chooseModeH1.Length; ++i)
        {
            if (chooseModeH1[i].tag == "RotModel")
            {
                chooseModel.Add(chooseModeH1[i].transform);
            }
        }
        for (int i = 0; i < chooseModeH2.Length; ++i)
        {
            if (chooseModeH2[i].tag == "RotModel")
            {
                // A model caught by both boxes is added twice; reparenting it to rotV twice gives
                // the same result.
                chooseModel.Add(chooseModeH2[i].transform);
            }
        }

        // Everything goes back under rotH first, so models chosen by an earlier press but outside
        // the boxes now are left out of this turn.
        for (int i = 0; i < allModel.Count; i++)
        {
            allModel[i].parent = rotH;
        }
        for (int i = 0; i < chooseModel.Count; i++)
        {
            chooseModel[i].parent = rotV;
        }

        Quaternion startQuater = rotV.localRotation;

        // A half turn about Y in rotV's parent space; this tween lasts 1.25 s, against 1 s for
        // side turns.
        Quaternion finishQuater = Quaternion.AngleAxis(180, Vector3.up) * rotV.localRotation;
        float start = 0;
        float finish = 1;
        DOTween.To(() => { return start; }, x => { start = x; }, finish, 1.25f).SetEase(Ease.InOutQuint).OnUpdate(() =>
        {
            rotV.localRotation = Quaternion.Lerp(startQuater, finishQuater, start);
        })
        .OnComplete(() =>
        {
            rotV.localEulerAngles = new Vector3(Mathf.Round(rotV.localEulerAngles.x), Mathf.Round(rotV.localEulerAngles.y), Mathf.Round(rotV.localEulerAngles.z));

            BtnPutUp();
        });
    }
}
