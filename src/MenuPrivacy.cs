using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPrivacy : MonoBehaviour {
	//UNITY FIELDS
	public string StartView;
	public MenuView[] Views;
	public MenuCrossFade CrossFade;
	public AudioClip[] AudioClips;
	public Camera NGUICamera;
	
	//STATIC FIELDS
	[HideInInspector] public static MenuPrivacy instance;
	
	//PRIVATE FIELDS
	[HideInInspector] public MenuView MenuViewToLoad = null;
	[HideInInspector]public MenuView ActiveMenuView = null;

	protected virtual void Awake() 
	{
		instance = this;
	}
	
	protected virtual void Start() 
	{
        if(!string.IsNullOrEmpty(StartView))
		    LoadView(StartView);
	}
		
	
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
			if(view.name == ViewName && view != ActiveMenuView)
			{
				MenuViewToLoad = view;
				
				foreach(MenuView viewClose in Views)
				{
					if(viewClose != MenuViewToLoad && viewClose.gameObject.activeSelf)
					{
						viewClose.PreCloseView();
					}
				}
				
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

    public static void PlaySceneLevel(string Scene)
    {
        Debug.Log("Play scene " + Scene);
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        if(QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();
        SceneManager.LoadScene(Scene);
    }
}
