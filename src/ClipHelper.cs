/*
 * An empty Unity component that adds no fields or behaviour.
 */
using UnityEngine;
using ClipperLib;

public class ClipHelper : MonoBehaviour {
    
}
