// Stand-in for NGUI's widgets: they hold their state and do their own work; nothing is drawn (NGUI cannot be had here).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
    public virtual void Invalidate(bool includeChildren) { }
    public UIPanel panel { get { return GetComponentInParent<UIPanel>(); } }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public Color color = Color.white;
    public int width = 100, height = 100, depth;
    public Pivot pivot = Pivot.Center;
    public override float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
    public void SetDimensions(int w, int h) { width = w; height = h; }
    public void MarkAsChanged() { }
    public bool isVisible { get { return gameObject.activeInHierarchy && enabled && alpha > 0.001f; } }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public string text = string.Empty;
    public Overflow overflowMethod;
    public int fontSize = 16, maxLineCount;
    public bool supportEncoding = true;
    public Color effectColor = Color.black;
    public string processedText { get { return text; } }
    // Fits text into the label; nothing is measured here, so everything fits.
    public bool Wrap(string text, out string final) { final = text; return true; }
    public bool Wrap(string text, out string final, int height) { final = text; return true; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public string spriteName = string.Empty;
    public Type type;
    public float fillAmount = 1f;
    public void MakePixelPerfect() { }
}

public class UIPanel : UIRect
{
    public int depth, sortingOrder;
    public Vector4 clipRange;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
    public void Refresh() { }
}
