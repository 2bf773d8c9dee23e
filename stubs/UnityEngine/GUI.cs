// Stand-in for UnityEngine's immediate-mode GUI and the legacy GUIText/GUITexture holders: nothing is drawn and no GUI button is ever pressed (the engine cannot be had here).
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }
    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
    }
    public sealed class GUILayoutOption { }
    public class GUIStyleState { public Color textColor = Color.black; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }

    public class GUIText : Behaviour { public string text = string.Empty; }
    public class GUITexture : Behaviour { public Texture texture; }
}
