// Replaces NGUI: the widgets the scripts use. Nothing is drawn; a widget keeps its colour and alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

/// <summary>Lays its active children out in a row, in their order, one cell width apart.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(index++ * cellWidth, 0, 0);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onHover;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>NGUI's camera; the host plays its part and says whether the pointer is over the interface.</summary>
public class UICamera : MonoBehaviour
{
    public static bool isOverUI;
}
