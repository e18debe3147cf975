// Small replacement for 2D Toolkit (tk2d), written from its callers in src/: a touchable UI item with
// its events and neighbour links, a text mesh, a sprite's colour and a blank font placeholder.
// Nothing is drawn; the host touches items by name, and a touch reaches the item in front there.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event System.Action OnClick;
    public event System.Action OnDown;
    public event System.Action OnUp;

    /// <summary>Links a focus controller follows.</summary>
    public tk2dUIItem neighborLeft, neighborRight, neighborAbove, neighborBelow;

    /// <summary>Host-only: the size of the item's touch box around its position. An item without one is
    /// reached only at itself.</summary>
    public float areaWidth, areaHeight;

    /// <summary>A touch does nothing while the item is disabled or its object inactive.</summary>
    bool touchable { get { return enabled && gameObject.activeInHierarchy; } }

    /// <summary>What a touch at this item's position reaches: the front-most (lowest z) active item whose
    /// box holds it, or else this item.</summary>
    tk2dUIItem touched
    {
        get
        {
            Vector3 at = transform.position;
            tk2dUIItem front = this;
            foreach (tk2dUIItem item in FindObjectsOfType(typeof(tk2dUIItem)))
            {
                Vector3 box = item.transform.position;
                if (Mathf.Abs(at.x - box.x) * 2 < item.areaWidth && Mathf.Abs(at.y - box.y) * 2 < item.areaHeight
                    && box.z < front.transform.position.z) front = item;
            }
            return front;
        }
    }

    public void SimulateDown() { tk2dUIItem item = touched; if (item.touchable) item.OnDown?.Invoke(); }

    public void SimulateUp() { tk2dUIItem item = touched; if (item.touchable) item.OnUp?.Invoke(); }

    /// <summary>Down, up, then click.</summary>
    public void SimulateClick()
    {
        tk2dUIItem item = touched;
        if (!item.touchable) return;
        item.OnDown?.Invoke();
        item.OnUp?.Invoke();
        item.OnClick?.Invoke();
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public tk2dFontData font;
    public int maxChars = 16;
}

public class tk2dSprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
}

/// <summary>A blank placeholder for a font.</summary>
public class tk2dFontData : Object { }
