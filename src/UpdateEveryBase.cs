using UnityEngine;

/// <summary>
/// Base for components that override UpdateEvery to run on a fixed interval.
/// </summary>
public class UpdateEveryBase : MonoBehaviour
{

    public float updateEvery = 0.2f;

    protected virtual void OnEnable()
    {
        // The first call runs at once. updateEvery is only read here, so changes apply from the
        // next enable.
        InvokeRepeating("UpdateEvery", 0, updateEvery);
    }

    protected virtual void OnDisable()
    {
        CancelInvoke("UpdateEvery");
    }

    protected virtual void UpdateEvery()
    {

    }
}
