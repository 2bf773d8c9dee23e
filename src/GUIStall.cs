/*
 * Toggles a stall indicator every 0.4 s to match the active aircraft's Stallo flag.
 */
using UnityEngine;

public class GUIStall : MonoBehaviour
{
    private UISprite sprite = null;

    private void Awake()
    {
        this.sprite = GetComponent<UISprite>();
    }

    private void OnEnable()
    {
        // Paired with CancelInvoke in OnDisable, so re-enabling never stacks repeated invocations.
        this.InvokeRepeating("updateGUI", 0.0f, 0.4f);
    }

    private void OnDisable()
    {
        this.CancelInvoke("updateGUI");
    }

    private void updateGUI()
    {
        if (this.sprite != null)
        {
            // With no UISprite, the object's Renderer is toggled instead.
            this.sprite.enabled = Level.ActiveLevel.ActiveAircraft.Stallo;
        }
        else
        {
            GetComponent<Renderer>().enabled = Level.ActiveLevel.ActiveAircraft.Stallo;
        }
    }
}
