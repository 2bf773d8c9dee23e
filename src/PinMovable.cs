/*
 * Selectable pin with a ValidArea value and hooks for position changes; by default any position
 * counts as valid.
 */
using UnityEngine;

public class PinMovable : PinSelectable
{
    public float ValidArea = 1;

    public virtual void PositionChanged() {}

    public virtual bool IsPositionValid()
    {
        return true;
    }
}
