/*
 * Switches between the menu views of a scene. LoadView picks the target, pre-closes the other
 * active views and starts the cross-fade; MenuViewToLoad carries the target until CrossFadeMiddle
 * closes the other views, initialises it and clears the field, and CrossFadeEnd then notifies it.
 * LoadViewImmediate does the same in one call with no fade. The history list feeds Back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MenuMaster : MonoBehaviour {
	//UNITY FIELDS
	public string StartView;
	public MenuView[] Views;
	public MenuCrossFade CrossFade;
	public AudioClip[] AudioClips;
	public Camera NGUICamera;
	
	//STATIC FIELDS
	[HideInInspector] public static MenuMaster instance;
	// Scene a network client loads instead of a level: the remote controller.
	public const string RemoteScene = "remote";
	
	//PRIVATE FIELDS
	[HideInInspector] public MenuView MenuViewToLoad = null;
	/// <summary>
	/// The view shown after the last completed switch; it becomes null if a fade completes with no
	/// target.
	/// </summary>
	[HideInInspector]public MenuView ActiveMenuView = null;
	// Names of the views Back returns to, most recent last.
	private List<string> history = new List<string>();

	protected virtual void Awake() 
	{
		instance = this;
	}
	
	protected virtual void Start() 
	{
        if(!string.IsNullOrEmpty(StartView))
		    LoadView(StartView);
	}
		
	
	/// <summary>
	/// Returns the first view with that name, or null.
	/// </summary>
	public MenuView GetView(string ViewName)
	{
		foreach(MenuView view in Views)
		{
			if(view.name == ViewName)
				return view;
		}
		return null;
	}

	public void LoadView(string ViewName)
	{
		MenuViewToLoad = null;

		foreach(MenuView view in Views)
		{
			// Asking for the view already shown does nothing: no history change, no pre-close and
			// no fade.
			if(view.name == ViewName && view != ActiveMenuView)
			{
				Remember(ViewName);
				MenuViewToLoad = view;
				
				foreach(MenuView viewClose in Views)
				{
					if(viewClose != MenuViewToLoad && viewClose.gameObject.activeSelf)
					{
						viewClose.PreCloseView();
					}
				}
				
				// The fade starts only when a view matched, so an unknown name leaves
				// MenuViewToLoad null and changes nothing.
				CrossFade.CrossFade();
				break;
			}
		}
	}
	
	private void CrossFadeMiddle()
	{
		if(Views != null)
		{
			foreach(MenuView view in Views)
			{
				if(view != null && view != MenuViewToLoad && view.gameObject.activeSelf)
				{
					
					// Tweeners are reset so that a reopened view plays its animations from the
					// start.
					foreach(UITweener tweener in view.GetComponentsInChildren<UITweener>())
					{
						tweener.ResetToBeginning();
					}
					
					view.CloseView();
				}
			}
			
            ActiveMenuView = MenuViewToLoad;

            if(ActiveMenuView != null)
			    ActiveMenuView.InitView();

			MenuViewToLoad = null;

		}
	}
	
	private void CrossFadeEnd()
	{
		if(ActiveMenuView != null && ActiveMenuView.gameObject != null)
		{
			ActiveMenuView.gameObject.SendMessage("CrossFadeEnd", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void LoadViewImmediate(string ViewName)
	{	
		Debug.Log("LoadViewImmediate:" + ViewName + "  currentView:" + (ActiveMenuView == null ? "null" : ActiveMenuView.name));
		MenuViewToLoad = null;
		
		foreach(MenuView view in Views)
		{
			if(view.name == ViewName && view != ActiveMenuView)
			{
				Remember(ViewName);
				MenuViewToLoad = view;
				
				foreach(MenuView viewClose in Views)
				{
					if(viewClose != MenuViewToLoad && viewClose.gameObject.activeSelf)
					{
						viewClose.PreCloseView();
					}
				}
				break;
			}
		}
		
		foreach(MenuView view in Views)
		{
			if(view != MenuViewToLoad && view.gameObject.activeSelf)
			{
				
				foreach(UITweener tweener in view.GetComponentsInChildren<UITweener>())
				{
					tweener.ResetToBeginning();
				}
				
				view.CloseView();
			}
		}
		
		
		// When nothing matched, the view names are logged along with the error, to help find the
		// mistyped name.
		if(MenuViewToLoad == null)

		{
			
			Debug.Log(gameObject);
			
			foreach(MenuView view in Views)
			{
				Debug.Log(view.name);
			}
			
			Debug.LogError("Menu non trovato:" + ViewName);
		}
		else
		{
			
			ActiveMenuView = MenuViewToLoad;
			ActiveMenuView.InitView();
			MenuViewToLoad = null;

		}
	}

	// Loading a view already in the history goes back to it and drops what came after.
	private void Remember(string ViewName)
	{
		// Example: history [Home, Settings] with Keys active; loading Settings finds it at index 1
		// and cuts the list to [Home]. Loading a view not in the history appends the view being
		// left. Back reaches this through LoadView, so the entry it returns to is removed.
		int i = history.IndexOf(ViewName);
		if(i >= 0)
			history.RemoveRange(i, history.Count - i);
		else if(ActiveMenuView != null)
			history.Add(ActiveMenuView.name);
	}

	public void Back()
	{
		// With an empty history, Back falls back to the start view, if one is set.
		if(history.Count > 0)
			LoadView(history[history.Count - 1]);
		else if(!string.IsNullOrEmpty(StartView))
			LoadView(StartView);
	}

    public static void PlaySceneLevel(string Scene)
    {
        // A network client loads the remote controller scene for anything except the menu.
        if(NetworkMain.IsClient && Scene != "menu")
            Scene = RemoteScene;
        Debug.Log("Play scene " + Scene);
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        // Unused assets are freed before the load only when QualitySet asks for it.
        if(QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();
        SceneManager.LoadScene(Scene);
    }
}
