/*
 * Plays a short particle burst for a revealed Surface. On Start it places itself just off the
 * parent face and turns to look at it. It then builds the child system's colour-over-lifetime
 * gradient from the face's colour, slightly darkened, to white, plays, and destroys itself after 3
 * seconds. parent must be set before Start, as Surface.DisappearFace does right after Instantiate.
 */
using UnityEngine;

public class Spread : MonoBehaviour {

    public ParticleSystem ps;
    public ParticleSystem child;

    public Surface parent;
    public Color startColor;

    void Start()
    {
        // SetCurrentColor must run before SetColorOver because the gradient reads startColor.
        AddChild();
        SetCurrentColor();
        SetColorOver();
        ps.Play();
        Destroy(this.gameObject, 3);
    }

    /// <summary>
    /// 挂载到此灯光下
    /// </summary>
    public void AddChild()
    {
        transform.localScale = Vector3.one;
        // Offset by a tenth of the parent's right vector, then turned to face the parent.
        transform.position = parent.transform.position - parent.transform.right / 10;
        transform.LookAt(parent.transform);
    }

    /// <summary>
    /// 设置开始颜色
    /// </summary>
    public void SetCurrentColor()
    {
        Color colors = parent.originalColor;
        // Each channel drops by 0.05 and alpha defaults to 1; for example (0.756, 0.466, 0.156)
        // becomes (0.706, 0.416, 0.106).
        startColor = new Color(colors.r - 0.05f, colors.g - 0.05f, colors.b - 0.05f);
    }

    public void SetColorOver()
    {
        var col = child.colorOverLifetime;
        Gradient grad = new Gradient();
        // The first key sits at 0.3, so the dark colour holds for the first 30% of the lifetime
        // and then blends to white; both alpha keys keep particles opaque.
        grad.SetKeys(new GradientColorKey[] { new GradientColorKey(startColor, 0.3f),
        new GradientColorKey(Color.white, 1.0f) },
            new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 1.0f),
        new GradientAlphaKey(1.0f, 1.0f) });
        col.color = grad;
    }
}
