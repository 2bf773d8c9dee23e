/*
 * Selectable pin: the Selected setter shows GoSelected or GoNormal, skipping either one when it is
 * unassigned. InnerClick and SelectedChanged are empty hooks for subclasses.
 */
using UnityEngine;

public class PinSelectable : PinClickable
{
    public GameObject GoSelected;
    public GameObject GoNormal;

    protected bool selected;

    public virtual bool Selected
    {
        get
        {
            return selected;
        }

        set
        {
            selected = value;

            if (selected)
            {
                if (GoSelected != null)
                    GoSelected.SetActive(true);
                if (GoNormal != null)
                    GoNormal.SetActive(false);
            }
            else
            {
                if (GoSelected != null)
                    GoSelected.SetActive(false);
                if (GoNormal != null)
                    GoNormal.SetActive(true);
            }
        }
    }
    
    public virtual void InnerClick(Vector2 RelativePosition)
    {

    }

    public virtual void SelectedChanged()
    {

    }
}
