// Stand-in for NGUI's UICamera (event state, and Click/Press for the host to act on a widget) and NGUITools (NGUI cannot be had here).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }
    public static ControlScheme currentScheme = ControlScheme.Touch;
    static GameObject mSelected;
    // Selecting tells the old object OnSelect(false) and the new one OnSelect(true), as NGUI does.
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected; mSelected = value;
            if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }
    // An event reaches only an active object whose collider (if it has one) is on, as NGUI's raycast would find it.
    static bool Reachable(GameObject go) { if (go == null || !go.activeInHierarchy) return false; Collider c = go.GetComponent<Collider>(); return c == null || c.enabled; }
    public static void Click(GameObject go) { if (Reachable(go)) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
    public static void Press(GameObject go, bool pressed) { if (pressed ? Reachable(go) : go != null) go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver); }
}

public static class NGUITools
{
    public static float soundVolume = 1f;
    // Both ends included.
    public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
}
