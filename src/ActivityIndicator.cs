/*
 * Shows and hides a loading panel and spins its loading graphic while shown. Show and Hide toggle
 * the panel and also enable or disable this component, so Update runs only while the panel is
 * visible. Awake starts it hidden.
 */
using UnityEngine;

public class ActivityIndicator : MonoBehaviour
{
    #region Singelton
    public static ActivityIndicator Instance
    {
        get;
        private set;
    }
    #endregion

    #region Constructor
    private ActivityIndicator()
    {
        Instance = this;
    }
    #endregion

    [SerializeField]
    private GameObject m_panel;

    [SerializeField]
    private GameObject m_background;

    [SerializeField]
    private GameObject m_loading;

    [SerializeField]
    private float m_speed;

    #region MonoBehaviour Event Functions
    void Awake()
    {
        m_panel.SetActive(false);
        enabled = false;
    }
    #endregion

    public void Show(bool blockInteraction = false)
    {
        m_panel.SetActive(true);
        // The background object is shown only when interaction should be blocked.
        m_background.SetActive(blockInteraction);
        enabled = true;
    }

    public void Hide()
    {
        m_panel.SetActive(false);
        enabled = false;
    }

    void Update()
    {
        // Unscaled time keeps the spinner turning even when Time.timeScale is zero. m_speed is in
        // degrees per second.
        m_loading.transform.Rotate(Vector3.back, Time.unscaledDeltaTime * m_speed);
    }
}
