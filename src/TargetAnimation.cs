/*
 * Animates a target marker's textures and scales the marker by its distance to the active
 * aircraft. The first child holds the renderer being animated.
 */
using UnityEngine;

public partial class TargetAnimation : MonoBehaviour
{
    public float rotateVelocity = 0.4f;
    public float scaleVelocity = 0.2f;
    public float scaleAmount = 0.1f;
    public float stopZoomDistance = 200;
    public float maxDistance = 6000;
    Transform drawing;
    Vector3 ScaleBase;
    Vector3 ScaleIncrease;
    public TargetAnimation()
    {
        ScaleBase = new Vector3(3, 0, 3);
        ScaleIncrease = new Vector3(17, 50, 17);
    }
    private void Awake()
    {
        drawing = transform.GetChild(0);
    }
    void Update()
    {
    drawing.GetComponent<Renderer>().material.mainTextureOffset = drawing.GetComponent<Renderer>().material.                      mainTextureOffset + new Vector2(rotateVelocity * Time.deltaTime, 0);
    // The vertical scale depends on the first material's vertical offset and adds a cosine pulse
    // of amplitude scaleAmount.
    drawing.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1 - drawing.GetComponent<Renderer>().           material.mainTextureOffset.y + Mathf.Cos(Time.time * scaleVelocity) * scaleAmount);
    // Subtracting this vector moves the second material right by rotateVelocity and down by five
    // times that each second.
    drawing.GetComponent<Renderer>().materials[1].mainTextureOffset = drawing.GetComponent<Renderer>().materials[1].        mainTextureOffset - new Vector2(-rotateVelocity * Time.deltaTime, 5 * rotateVelocity * Time.deltaTime);
    // Level.ActiveLevel and its ActiveAircraft must be set, or this line throws.
    float distancia = Vector3.Distance(transform.position, Level.ActiveLevel.ActiveAircraft.transform.position);
    // For example, at distance 3200: (3200 - 200) / 6000 = 0.5, giving scale (11.5, 25, 11.5).
    // Within stopZoomDistance, the clamp floor keeps the scale near (3, 0.05, 3).
    float coef = Mathf.Clamp((distancia - stopZoomDistance) / maxDistance, 0.001f, 1);
    transform.localScale = ScaleBase + ScaleIncrease * coef;
    }
}
