/*
 * Static helpers: the side one transform's target lies on, angles between transforms, colours for
 * FaceColor values, and reparenting a child at the parent's origin.
 */
using UnityEngine;

public class Tools : MonoBehaviour
{
    /// <summary>
    /// 判断a 相对 b 的方向
    /// </summary>
    public static float GetDot(Transform a, Transform b, string dir)
    {
        // An unknown dir returns -1, which a caller cannot tell apart from a real dot product of
        // -1.
        float angle = -1f;
        switch (dir)
        {
            case "right":
                // Not normalised: the sign gives the side and the size grows with distance. For
                // example, if a.right is (1,0,0) and b is 2 units to the right, the result is 2.
                angle = Vector3.Dot(a.right, b.position - a.position);
                break;

            case "up":
                angle = Vector3.Dot(a.up, b.position - a.position);
                break;

            case "forward":
                angle = Vector3.Dot(a.forward, b.position - a.position);
                break;

            default:
                break;
        }
        return angle;
    }

    /// <summary>
    /// 判断角度
    /// </summary>
    public static float GetVecAngle(Transform a, Transform b)
    {
        // Unsigned angle between the two forward vectors, from 0 to 180.
        float angle = Vector3.Angle(a.forward, b.forward);
        return angle;
    }

    /// <summary>
    /// 判断角度
    /// </summary>
    public static int GetDirAngle(Transform a, Transform b)
    {
        // The cast truncates, so 89.9 degrees gives 89.
        int angle = (int)Vector3.Angle(a.forward, (b.position - a.position));
        return angle;
    }

    /// <summary>
    /// 根据枚举 返回颜色
    /// </summary>
    public static Color GetColor(FaceColor faceColor)
    {
        switch (faceColor)
        {
            case FaceColor.Blue:
                return new Color(0.27f, 0.63f, 0.8f, 1.0f);

            case FaceColor.Orange:
                return new Color(0.756f, 0.466f, 0.156f, 1.0f);

            // Any colour other than Blue or Orange maps to white.
            default:
                return Color.white;
        }
    }

    public static Transform AddChild(Transform child, Transform parent)
    {
        // After reparenting, the local position is reset, so the child sits at the parent's origin
        // with unit scale; its rotation is left as is.
        child.parent = parent;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        return child;
    }
}
