/*
 * Contents view whose Restore hands off to the store manager.
 */
using UnityEngine;

public class MenuViewContents : MenuView
{
    public void Restore()
	{
	    Master.StoreManager.Restore();
	}
}
