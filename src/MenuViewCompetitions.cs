/*
 * Competitions view that keeps the base view's initialization unchanged.
 */
using UnityEngine;

public class MenuViewCompetitions : MenuView
{
	public override void InitView()
	{
		base.InitView();
	}
}
