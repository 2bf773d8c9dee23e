using UnityEngine;

/// <summary>
/// In-flight view ("InGame"); tutorials take its view button into the level's controls.
/// </summary>
public class MenuViewInGame : MenuView
{
	public SingleControlManager BtnView;
}
