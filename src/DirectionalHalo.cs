/*
 * While enabled, every updateEvery seconds this shows forwardGroup when the main camera looks
 * roughly the same way as this object, and backwardGroup when it looks roughly the opposite way.
 */
using UnityEngine;


public class DirectionalHalo : MonoBehaviour 
{
    public float updateEvery = 0.5f;
    
    public GameObject forwardGroup ;
    public GameObject backwardGroup;
    
    
    protected virtual void OnEnable()
    {
        // updateEvery is read only here, so a new value takes effect on the next enable.
        InvokeRepeating("UpdateEvery", 0, updateEvery);
    }
    

    protected virtual void OnDisable()
    {
        CancelInvoke("UpdateEvery");
    }
    
    
    protected virtual void UpdateEvery()
    {
        // The dot product of two unit vectors is the cosine of their angle, so the ±0.25 limits
        // leave a band near 90 degrees where both groups are hidden.
        float cosAngle = Vector3.Dot(Camera.main.transform.forward, transform.forward);
        
        if(forwardGroup != null)
            forwardGroup.SetActive(cosAngle > 0.25f);
        
        if(backwardGroup != null)
            backwardGroup.SetActive(cosAngle < -0.25f);
    }
} 
