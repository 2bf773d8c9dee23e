/*
 * Uses the base blur with camera hooks that do nothing.
 */
using UnityEngine;

public class ScreenBlurInGame : ScreenBlurBase {

    private float originalNearClipPlane = 1;

    protected override void InitCamera()
    {
    }

    protected override void UnsetCamera()
    {
    }
}
