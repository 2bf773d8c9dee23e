using UnityEngine;

/// <summary>
/// The persistent object of prefab "Menu/Manager" (with InputManager and StateManager); kept across scenes,
/// one only.
/// </summary>
public class Manager : MonoBehaviour
{
	public static Manager instance;

	public int MainCameraFullMask = -1;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		name = "Manager";
		DontDestroyOnLoad(gameObject);
	}
}
