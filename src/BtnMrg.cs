/*
 * Lets the player click a 3D button to turn its box. Each instance raycasts on mouse down and acts
 * only when the hit object is itself and no UI, rotation, win or fail state blocks it. BtnPress
 * sinks the button, whitens it and sets Data.isModeRotating before passing itself to
 * BoxRot.OnPress. BoxRot calls BtnPutUp when the turn ends, which restores the position, colour
 * and flag, so only one turn runs at a time.
 */
using UnityEngine;
using DG.Tweening;

public class BtnMrg : MonoBehaviour
{
    public Renderer btnColor;
    private Color originalColor;
    public BoxRot boxParent;
    public RotType rotType;
    public Ease rotAnim = Ease.OutBounce;
    public float rotAngle = 90f;
    public float rotTime = 0.75f;
    public int amount = 4;
    public float time = 0.15f;
    private float movePos = 0.08f;

    void Awake()
    {
        // Reading renderer.material gives this renderer its own material instance, so later colour
        // changes affect only this button.
        originalColor = btnColor.material.GetColor("_Color");
    }
    void Update()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(ray, out hit) == true)
            {
                if (hit.collider.GetComponent<BtnMrg>())
                {
                    // Every button runs this raycast each frame, so this check lets only the
                    // button that was hit respond to a click.
                    if (hit.transform.gameObject != gameObject)
                    {
                        return;
                    }
                    if (UICamera.isOverUI)
                    {
                        return;
                    }
                    if (Data.isModeRotating)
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
                    hit.collider.GetComponent<BtnMrg>().BtnPress();
                }
            }
        }
    }
    public void BtnPress()
    {
        // This check sits here rather than in Update, so a direct call to BtnPress is still
        // blocked while the scene rotates.
        if (Data.isSceneRotating) { return; }
        Data.isModeRotating = true;
        // The button sinks 0.08 along -forward, and BtnPutUp raises it by the same amount, so each
        // press must be paired with one release.
        transform.position += -transform.forward * movePos;
        btnColor.material.SetColor("_Color", Color.white);
        boxParent.OnPress(this);
    }
    public void BtnPutUp()
    {
        Data.isModeRotating = false;
        transform.position += transform.forward * movePos;
        btnColor.material.SetColor("_Color", originalColor);
    }
}
