// Stand-in for the NGUI asset (Tasharen's UI kit for Unity): the widgets the game's scripts use, holding
// their values (text, sprite, alpha, toggle, input) without drawing anything.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour { }

public class UIWidget : UIRect
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UIPanel : UIRect
{
    public float alpha = 1f;

    /// <summary>The scroll view's content is taken to reach the panel's edge, so a drag asks for the next page.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max) { return Vector3.zero; }
}

public class UIButton : MonoBehaviour
{
    public string normalSprite = "";
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    private string current = "";

    public string value
    {
        get { return current; }
        set { current = value ?? ""; if (label != null) label.text = current; }
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public string value;
    public void Clear() { items.Clear(); }
    public void AddItem(string item) { items.Add(item); }
}

public class UIGrid : MonoBehaviour
{
    /// <summary>
    /// Setting repositionNow has no effect in this stub, unlike NGUI, where the grid lays out its
    /// children on its next update and clears the flag.
    /// </summary>
    public bool repositionNow;
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public OnDragNotification onDragFinished;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    /// <summary>
    /// Gives a zero-size box at the scroll view's own position, unlike NGUI, which measures the
    /// widgets under the panel.
    /// </summary>
    public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    public void UpdateScrollbars(bool recalculateBounds) { }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = prefab.transform.localScale;
        return go;
    }

    public static void Destroy(Object obj) { Object.Destroy(obj); }

    public static void DestroyChildren(this Transform t)
    {
        foreach (Transform child in t) Object.Destroy(child.gameObject);
    }
}
