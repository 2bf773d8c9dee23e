using UnityEngine;

// Extra panels of the remote controller, shown for the aircraft that need them.
public class ControlPanelManager : MonoBehaviour
{
	public GameObject ControlsWings;
	public GameObject ControlsVertical;
}
