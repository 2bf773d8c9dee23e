// Stand-in for NGUI's widgets: they hold their state and do their own work; nothing is drawn (NGUI cannot be had here).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
    public UIPanel panel { get { return GetComponentInParent<UIPanel>(); } }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public Color color = Color.white;
    public int width = 100, height = 100, depth;
    public Pivot pivot = Pivot.Center;
    public override float alpha { get { return color.a; } set { color.a = value; } }
    public bool isVisible { get { return gameObject.activeInHierarchy && enabled && alpha > 0.001f; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    // Fits text into the label; nothing is measured here, so everything fits.
    public bool Wrap(string text, out string final) { final = text; return true; }
    public bool Wrap(string text, out string final, int height) { final = text; return true; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public Type type;
}

public class UIPanel : UIRect
{
    public int depth;
    public Vector4 clipRange;
    public void Refresh() { }
}
