// Small replacement for 2D Toolkit (tk2d), written from its callers in src/: a touchable UI item with
// its events and neighbour links, a text mesh, a sprite's colour and a blank font placeholder.
// Nothing is drawn; the host touches items by name.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event System.Action OnClick;
    public event System.Action OnDown;
    public event System.Action OnUp;

    /// <summary>Links a focus controller follows.</summary>
    public tk2dUIItem neighborLeft, neighborRight, neighborAbove, neighborBelow;

    /// <summary>A touch does nothing while the item is disabled or its object inactive.</summary>
    bool touchable { get { return enabled && gameObject.activeInHierarchy; } }

    public void SimulateDown() { if (touchable) OnDown?.Invoke(); }

    public void SimulateUp() { if (touchable) OnUp?.Invoke(); }

    /// <summary>Down, up, then click.</summary>
    public void SimulateClick()
    {
        if (!touchable) return;
        OnDown?.Invoke();
        OnUp?.Invoke();
        OnClick?.Invoke();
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
