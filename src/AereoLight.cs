/*
 * Copies the colour and intensity of referenceLight onto the Light on this object each time
 * UpdateEvery runs.
 */
using UnityEngine;

public class AereoLight : UpdateEveryBase
{
    public Light referenceLight;
    
    private Light thisLight;

    private void Awake()
    {
        thisLight = GetComponent<Light>();
    }
    
    protected override void UpdateEvery()
    {
        base.UpdateEvery();
        
        thisLight.color = referenceLight.color;
        thisLight.intensity = referenceLight.intensity;
    }
}
