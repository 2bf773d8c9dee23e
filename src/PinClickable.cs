/*
 * Pin base class with an empty Click hook that subclasses override to react to a click.
 */
using UnityEngine;

public class PinClickable : PinBase
{
    public virtual void Click()
    {

    }
}
