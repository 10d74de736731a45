/*
 * Handles clickable buttons that rotate the level left or right through LevelCtrl.Rotate. The
 * static isPress is shared by all instances, so while any one is pressed every fillet button
 * ignores clicks. BtnPress plays the sound, sinks and whitens the button and passes itself to
 * LevelCtrl. BtnPutUp raises it, restores its colour, clears isPress and asks GameRoot to recount.
 */
using UnityEngine;

public class FilletBtn : MonoBehaviour
{
    public Renderer btnColor;
    public string btntype;
    private Color originalColor;
    /// <summary>
    /// isPress is static, so one flag covers every fillet button, not just this one.
    /// </summary>
    public static bool isPress = false;
    public int amount = 4;
    public float time = 0.15f;
    private float movePos = 0.13f;

    void Awake()
    {
        originalColor = btnColor.material.GetColor("_Color");
    }
    void Update()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            // Checking isPress before the raycast skips the physics query entirely while a
            // rotation is pending.
            if (isPress) { return; }
            if (Physics.Raycast(ray, out hit) == true)
            {
                if (Data.isModeRotating)
                {
                    return;
                }
                if (UICamera.isOverUI)
                {
                    return;
                }
                if (hit.collider.GetComponent<FilletBtn>())
                {
                    if (hit.transform.gameObject != gameObject)
                    {
                        return;
                    }
                    if (Data.isWin)
                    {
                        return;
                    }
                    if (Data.isFail)
                    {
                        return;
                    }
                    hit.collider.GetComponent<FilletBtn>().BtnPress();
                }
            }
        }
    }
    public void BtnPress()
    {
        if (isPress) { return; }
        isPress = true;
        StartCoroutine(SoundMgr.Instance.PlayModelRotAudio(amount, time));
        // The button sinks 0.13 along -up, and BtnPutUp raises it by the same amount.
        transform.position += -transform.up * movePos;
        btnColor.material.SetColor("_Color", Color.white);

        // btntype "Left" passes false; any other value passes true.
        LevelCtrl.Instance.Rotate(btntype != "Left", this);
    }
    public void BtnPutUp()
    {
        isPress = false;
        transform.position += transform.up * movePos;
        btnColor.material.SetColor("_Color", originalColor);
        // Releasing this button also recounts numbers, since the level has turned.
        GameRoot.Instance.ErgodicEvent();
    }
}
