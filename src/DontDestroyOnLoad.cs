/// <summary>
/// Keeps its GameObject alive across scene loads.
/// </summary>
public class DontDestroyOnLoad : UnityEngine.MonoBehaviour
{
    #region MonoBehaviour Event Functions
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    #endregion
}
