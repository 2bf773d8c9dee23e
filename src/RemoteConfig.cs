/*
 * Runs at startup to refresh settings from a remote text file and decide whether to show a privacy
 * notice before the intro scene. Start downloads the config only when online and the check
 * interval has passed. DownloadRemoteConfig stores each key=value line in PlayerPrefs and always
 * ends by calling CheckPrivacyUpdate. That check compares the accepted privacy version with the
 * remote one and either shows the privacy text with a next button or loads the intro.
 * AcceptPrivacy saves the shown version and loads the intro.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;


public class RemoteConfig : MonoBehaviour {

    public string ConfigUrlPrefix = "https://remoteconfig.example";

    const float timeout = 5f;

    /// <summary>
    /// Hours between downloads; zero makes every start download.
    /// </summary>
    public float CheckHoursInterval = 24f;

    public GameObject goNextButton = null;
    public GameObject goPrivacyText = null;
    public GameObject goLogo = null;

    public bool ResetPrivacyPlaypref = false;

    /// <summary>
    /// Holds the accepted privacy version from PlayerPrefs until a newer remote version replaces it
    /// for AcceptPrivacy to save.
    /// </summary>
    private string CodicePrivacy = string.Empty;

    public GameObject UpdatePopup = null;
    public GameObject UpdateLaterButton = null;

    void Start () {
        Localization.language = Master.CurrentLanguage;

        if(goPrivacyText != null)
            goPrivacyText.SetActive(false); 

        if(goNextButton != null)
            goNextButton.SetActive(false); 
        
        if(goLogo != null)
            goLogo.SetActive(true);
        
        if(ResetPrivacyPlaypref)
            PlayerPrefs.SetString("PRIVACY_VER", string.Empty);
        
        CodicePrivacy = PlayerPrefs.GetString("PRIVACY_VER", string.Empty);

        Debug.LogFormat("RC Application.internetReachability: {0}", Application.internetReachability);

        // LastDownloadConfig stores DateTime ticks, and the default 0 is year 1, so a first run
        // always downloads. With a 24-hour interval, a download 10 hours ago gives false.
        bool isNewDay = CheckHoursInterval == 0 || System.DateTime.Now > new System.DateTime(long.Parse(PlayerPrefs.GetString("LastDownloadConfig", "0"))).AddHours(CheckHoursInterval);

        if (Application.internetReachability != NetworkReachability.NotReachable && isNewDay)
            StartCoroutine(DownloadRemoteConfig());
        else
            CheckPrivacyUpdate();
    }


    private IEnumerator DownloadRemoteConfig () {

        Debug.LogFormat("RC _________________________________");
		Debug.LogFormat ("RC start at {0}", Time.time);
        ActivityIndicator.Instance.Show(false);
        // The timestamp is saved before the request, so a failed or timed-out attempt still waits
        // out the interval.
        PlayerPrefs.SetString("LastDownloadConfig", System.DateTime.Now.Ticks.ToString());

            string cfg_url = string.Empty;
            if(Master.LiteVersion)
                cfg_url = string.Format("{0}/cfg_{1}.txt", this.ConfigUrlPrefix, Master.Market.ToString().ToLower());
            else
                cfg_url = string.Format("{0}/cfg_pro_{1}.txt", this.ConfigUrlPrefix, Master.Market.ToString().ToLower());

        Debug.Log(cfg_url);

        WWW w = new WWW(cfg_url);

			float duration = 0f;
			// Waits one frame at a time until the request finishes, errors, or has run for timeout
			// seconds of frame time.
			while (!w.isDone && duration < timeout && w.error == null)
			{
				duration += Time.deltaTime;
				yield return 0;
			}


        Debug.LogFormat("RC w.isDone {0}", w.isDone);
        Debug.LogFormat("RC duration {0}", duration);
        Debug.LogFormat("RC w.error {0}", w.error);
        // An early error also leaves duration below timeout, so it reaches the error branch rather
        // than the timeout one.
        if (duration < timeout)
        {
                if (string.IsNullOrEmpty(w.error))
                {
                    string result = w.text;
                    Debug.Log("REMOTE CONFIG: " + w.text);


                    if (!string.IsNullOrEmpty(result))
                    {
                        try
                        {
                            string[] parameters = result.Split('\n');
                            foreach (string line in parameters)
                            {
                                // The key is the text before the first '=' and the value is
                                // everything after it, so A=b=c stores b=c under A. Lines without
                                // '=' are skipped, and existing keys are overwritten.
                                if (line.Contains("="))
                                {
                                    PlayerPrefs.SetString(line.Split('=')[0], line.Substring(line.IndexOf('=') + 1));
                                    Debug.LogFormat("RC line {0}", line);
                                }
                            }
                            Debug.Log("RC updated");
                            RAnalytics.DesignEvents("REMOTECONFIG", "Updated");
                        }
                        catch (System.Exception e)
                        {
                            Debug.Log("RC parsing error " + e.ToString());
                            RAnalytics.DesignEvents("REMOTECONFIG", "ParsingError");
                        }
                    }
                    else
                    {
                        Debug.Log("RC empty");
                        RAnalytics.DesignEvents("REMOTECONFIG", "Empty");
                    }
                }
                else
                {
                    Debug.Log("RC download error " + w.error);
                    RAnalytics.DesignEvents("REMOTECONFIG", "DownloadError");
                }
            }
            else
            {
                Debug.Log("RC timout");
                RAnalytics.DesignEvents("REMOTECONFIG", "Timeout");
            }


        w.Dispose();
        ActivityIndicator.Instance.Hide();
        Debug.LogFormat("RC end at {0}", Time.time);
        Debug.LogFormat("RC _________________________________");

        CheckPrivacyUpdate();
	}

    private void CheckPrivacyUpdate()
    {

        string show = PlayerPrefs.GetString("PRIVACY_SHOW", "NO");
        bool showPrivacy = show.Equals("YES");
        string privacyVer = PlayerPrefs.GetString("PRIVACY_REMOTE_VER", string.Empty);

        // The notice is shown only when PRIVACY_SHOW is exactly YES and the accepted version is
        // empty or differs. Accepted 3 with remote 4 shows the text; accepted 4 goes to the intro.
        if (showPrivacy && (CodicePrivacy == string.Empty || CodicePrivacy != privacyVer))
        {
            // Keeping the remote version here lets AcceptPrivacy record exactly the version the
            // user saw.
            CodicePrivacy = privacyVer;
            //se la privacy richiede l'accettazione, verifica che l'utente l'abbia approvata
            //controlla se è stato scaricato il testo della privacy nella lingua desiderata
            UILabel labelPrivacy = goPrivacyText != null ? goPrivacyText.GetComponent<UILabel>() : null;
            string lang = "EN";
            // Both Chinese variants share ZH, and any other language uses EN.
            switch (Master.CurrentLanguage)
            {
                case "english": lang = "EN"; break;
                case "italian": lang = "IT"; break;
                case "french": lang = "FR"; break;
                case "german": lang = "DE"; break;
                case "spanish": lang = "ES"; break;
                case "chinese": lang = "ZH"; break;
                case "chinesesimplified": lang = "ZH"; break;
                case "russian": lang = "RU"; break;
                case "japanese": lang = "JP"; break;
                case "korean": lang = "KR"; break;
                case "portuguese": lang = "PT"; break;
                default: lang = "EN"; break;
            }

            if(labelPrivacy != null)
                labelPrivacy.text = PlayerPrefs.GetString("PRIVACY_TEXT_" + lang, string.Empty);
            if(goPrivacyText != null)
                goPrivacyText.SetActive(true);
            if(goNextButton != null)
                goNextButton.SetActive(true);
            if(goLogo != null)
                goLogo.SetActive(false);
        }
        else
        {
            LoadIntroScene();
        }
    }

    private void LoadIntroScene()
    {
            // Unloads unused assets first when QualitySet.forceMemoryRelease is set.
            if(QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();
            SceneManager.LoadScene("intro");
    }

    public void AcceptPrivacy()
    {
        // The next start skips the notice until PRIVACY_REMOTE_VER changes.
        PlayerPrefs.SetString("PRIVACY_VER", CodicePrivacy);
        LoadIntroScene();
    }
}
