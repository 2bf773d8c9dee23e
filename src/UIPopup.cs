/*
 * Drives a single modal popup whose instance is exposed through Instance. Init stores the confirm
 * and cancel callbacks and picks a layout: one button, two buttons, or a green post-ads layout
 * that overrides both. It also selects a blur or a static background based on quality. Show grows
 * the popup in with scale and alpha tweens. A button press plays the tweens in reverse, and when
 * the scale tween finishes, the popup hides and runs the matching callback. Init must run before
 * Show, Hide or a button press, because those call the background delegates that only Init
 * assigns.
 */
using System;
using UnityEngine;

public class UIPopup : MenuView
{
    [SerializeField]
    private UILabel m_titleLabel;
    [SerializeField]
    private UILabel m_messageLabel;
    [SerializeField]
    private UIBlur m_bgBlur;
    [SerializeField]
    private GameObject m_bgForSlowDevices;
    [SerializeField]
    private GameObject m_graphicContainer;
    [SerializeField]
    private UIGrid m_AlignementGrid;
    [SerializeField]
    private GameObject m_ImageScenariosPack;
    [SerializeField]
    private GameObject m_ImageFlightSim;

    [SerializeField]
    private TweenScale m_popupScaleTweener;
    [SerializeField]
    private TweenAlpha m_popupAlphaTweener;

    [SerializeField]
    [Header("1ButtonConfig")]
    private GameObject m_1ButtonConfig;
    [SerializeField]
    private GameObject m_1ButtonConfigGraphics;
    [SerializeField]
    private UILabel m_confirmLabel1;

    [SerializeField]
    [Header("2ButtonConfig")]
    private GameObject m_2ButtonsConfig;
    [SerializeField]
    private GameObject m_2ButtonsConfigGraphics;
    [SerializeField]
    private UILabel m_confirmLabel2;
    [SerializeField]
    private UILabel m_cancelLabel2;

    [SerializeField]
    [Header("PostAdsConfig")]
    private GameObject m_PostAdsConfig;
    [SerializeField]
    private GameObject m_PostAdsConfigGraphics;
    [SerializeField]
    private UILabel m_PostAdsMessageLabel;
    [SerializeField]
    private UILabel m_PostAdsConfirmLabel;
    [SerializeField]
    private UILabel m_PostAdsCancelLabel;

    /// <summary>
    /// Gates OnCancelButtonPressed. Init forces it to true whenever a cancel label is given.
    /// </summary>
    private bool m_closeOnBGClick = true;

    private Action ConfirmCallback;
    private Action CancelCallback;

    /// <summary>
    /// These are assigned in InternalInit and called without a null check.
    /// </summary>
    private Action BGActivationFunc;
    private Action BGDeactivationFunc;

    private UIPopup()
    {
        // Instance therefore refers to the most recently constructed popup.
        Instance = this;
    }

    public static UIPopup Instance { get; private set; }

    /// <summary>
    /// These are created once in Awake so that the same objects can later be removed with
    /// RemoveOnFinished.
    /// </summary>
    private EventDelegate OnFinishConfirmHide;
    private EventDelegate OnFinishCancelHide;

    public bool isShowed
    {
        get { return gameObject.activeSelf; }
    }

    void Awake()
    {
        OnFinishConfirmHide = new EventDelegate(HandlePopupConfirmHideFinished);
        OnFinishCancelHide = new EventDelegate(HandlePopupCancelHideFinished);
    }

    public void Init(string title, string message, string confirmLabel, string cancelLabel = null, Action OnConfirmClick = null, Action OnCancelClick = null, bool greenLayout = false, bool showScenariosPack = false, bool showFlightSim = false, string storeProductID = null, bool closeOnBGClick = true)
    {
        ConfirmCallback = OnConfirmClick;
        CancelCallback = OnCancelClick;

        InternalInit();

        m_titleLabel.text = title;

        // A null or empty cancel label selects the single-button layout.
        if (string.IsNullOrEmpty(cancelLabel))
        {
            m_1ButtonConfig.SetActive(true);
            m_1ButtonConfigGraphics.SetActive(true);
            m_2ButtonsConfig.SetActive(false);
            m_2ButtonsConfigGraphics.SetActive(false);

            m_confirmLabel1.text = confirmLabel;
        }
        else
        {
            m_1ButtonConfig.SetActive(false);
            m_1ButtonConfigGraphics.SetActive(false);
            m_2ButtonsConfig.SetActive(true);
            m_2ButtonsConfigGraphics.SetActive(true);
            m_confirmLabel2.text = confirmLabel;
            m_cancelLabel2.text = cancelLabel;
        }

        // The green layout turns off both button layouts set up above and puts the message into
        // the post-ads label. cancelLabel may be null here.
        if (greenLayout)
        {
            m_PostAdsMessageLabel.text = message;

            m_messageLabel.gameObject.SetActive(false);

            m_1ButtonConfig.SetActive(false);
            m_1ButtonConfigGraphics.SetActive(false);
            m_2ButtonsConfig.SetActive(false);
            m_2ButtonsConfigGraphics.SetActive(false);

            m_PostAdsConfig.SetActive(true);
            m_PostAdsConfigGraphics.SetActive(true);
            m_PostAdsConfirmLabel.text = confirmLabel;
            m_PostAdsCancelLabel.text = cancelLabel;
        }
        else
        {
            m_PostAdsConfig.SetActive(false);
            m_PostAdsConfigGraphics.SetActive(false);

            m_messageLabel.gameObject.SetActive(!string.IsNullOrEmpty(message));
            m_messageLabel.text = message;
        }

        // For example, with a cancel label of "No" the value is true whatever was passed. With no
        // cancel label and closeOnBGClick false, cancel presses are ignored.
        m_closeOnBGClick = string.IsNullOrEmpty(cancelLabel) ? closeOnBGClick : true;

        // A store product ID hides both images. Otherwise the chosen images are shown and the grid
        // is told to re-lay out, because its visible children may have changed.
        if(!string.IsNullOrEmpty(storeProductID))
        {
            m_ImageScenariosPack.SetActive(false);
            m_ImageFlightSim.SetActive(false);
        }
        else
        {
            m_ImageScenariosPack.SetActive(showScenariosPack);
            m_ImageFlightSim.SetActive(showFlightSim);
            m_AlignementGrid.repositionNow = true;
        }
    }

    private void InternalInit()
    {
        if(QualitySet.PopupBGEffectLevel == QualitySet.QualityLevel.HIGH)
        {
            BGActivationFunc = ActivateBGFastDevicesFunc;
            BGDeactivationFunc = DeactivateBGFastDevicesFunc;
            // The static background is hidden so that only the blur shows on high quality.
            m_bgForSlowDevices.SetActive(false);
        }
        else
        {
            BGActivationFunc = ActivateBGSlowDevicesFunc;
            BGDeactivationFunc = DeactivateBGSlowDevicesFunc;
        }
    }

    public void OnConfirmButtonPressed()
    {
        // The finish event of the scale tween triggers the confirm handler. Scale is reset to one
        // so that the reverse tween starts from full size.
        m_popupScaleTweener.SetOnFinished(OnFinishConfirmHide);
        transform.localScale = Vector3.one;
        m_popupScaleTweener.PlayReverse();
        m_popupAlphaTweener.PlayReverse();
    }

    public void OnCancelButtonPressed()
    {
        // When closing is disabled, the press does nothing and the popup stays open.
        if(!m_closeOnBGClick)
        {
            return;
        }

        m_popupScaleTweener.SetOnFinished(OnFinishCancelHide);
        transform.localScale = Vector3.one;
        m_popupScaleTweener.PlayReverse();
        m_popupAlphaTweener.PlayReverse();
    }

    private void HandlePopupConfirmHideFinished()
    {
        // The popup is deactivated before the handler detaches itself, and the callback runs last,
        // once the popup is already hidden.
        BGDeactivationFunc();
        gameObject.SetActive(false);
        // Detaching keeps this handler from firing when a later forward tween finishes.
        m_popupScaleTweener.RemoveOnFinished(OnFinishConfirmHide);

        if (ConfirmCallback != null)
        {
            ConfirmCallback();
        }
    }

    private void HandlePopupCancelHideFinished()
    {
        BGDeactivationFunc();
        gameObject.SetActive(false);
        m_popupScaleTweener.RemoveOnFinished(OnFinishCancelHide);

        if (CancelCallback != null)
        {
            CancelCallback();
        }
    }

    public void Show()
    {
        BGActivationFunc();
        gameObject.SetActive(true);
        // The container is forced onto the "UI" layer each time the popup is shown.
        m_graphicContainer.layer = LayerMask.NameToLayer("UI");
        // Starting at zero scale lets the forward tween grow the popup in.
        transform.localScale = Vector3.zero;
        m_popupScaleTweener.PlayForward();
        m_popupAlphaTweener.PlayForward();
    }

    public void Hide()
    {
        // Unlike the button paths, this hides at once without waiting for the tweens and runs no
        // callback.
        BGDeactivationFunc();
        gameObject.SetActive(false);
        transform.localScale = Vector3.one;
        m_popupScaleTweener.PlayReverse();
        m_popupAlphaTweener.PlayReverse();
    }

#region BG_FUNCS
    private void ActivateBGSlowDevicesFunc()
    {
        m_bgForSlowDevices.SetActive(true);
    }

    private void DeactivateBGSlowDevicesFunc()
    {
        m_bgForSlowDevices.SetActive(false);
    }

    private void ActivateBGFastDevicesFunc()
    {
        m_bgBlur.StartEffect();
    }

    private void DeactivateBGFastDevicesFunc()
    {
        m_bgBlur.StopEffect();
    }
#endregion
}
