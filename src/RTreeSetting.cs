/*
 * A serializable pair of size and density values, both defaulting to 1.
 */
using UnityEngine;

[System.Serializable]
public class RTreeSetting
{
    public float size = 1;
    public float density = 1;
}
