/*
 * Makes sure the main expansion file is present before moving on. Start checks for it and asks the
 * Play downloader to fetch it when missing. loadLevel then polls every half second until the path
 * exists, loads the file and opens NextScene. Download restarts the fetch and the polling, and the
 * downloadStarted flag keeps two polling coroutines from loading at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class OOBDownload : MonoBehaviour
{
    public UILabel Label;

    private String expPath;
    private String logtxt;
    private bool downloadStarted = false;
    public string NextScene = "intro";
    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        expPath = GooglePlayDownloader.GetExpansionFilePath();
        // Null means external storage is unavailable; no polling starts, so the scene stays here.
        if (expPath == null)
        {
            Label.text = "External storage is not available!";
        }
        else
        {
            String mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if (mainPath == null)
            {
                GooglePlayDownloader.FetchOBB();

                StartCoroutine(loadLevel());
            }
            else
            {
                StartCoroutine(loadLevel());
            }
        }
    }





    protected IEnumerator loadLevel()
    {
        while (true)
        {
            yield return new WaitForSeconds(.5f);

            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if(mainPath != null)
            {
                if(!downloadStarted)
                {
                    downloadStarted = true;
                    string uri = "file://" + mainPath;
                    Debug.Log(uri);
                    WWW www = WWW.LoadFromCacheOrDownload(uri,0);
                    yield return www;
                    Debug.Log("Fine www");

                    // Progress of 1 counts as success. Otherwise the error is shown and the flag
                    // cleared, but the break below still ends this poll, so a retry needs
                    // Download.
                    if(www.progress == 1.0f)
                        SceneManager.LoadScene(NextScene);
                    else
                    {
                        Debug.Log("OOBDownload.cs -> Errore: " + www.error);
                        Label.text = www.error;
                        downloadStarted = false;
                    }
                } else
                {
                    // Another load is under way; it loads the next scene, or frees the way on failure.
                    continue;
                }
                break;
            }
        }
    }

    public void Download()
    {
        GooglePlayDownloader.FetchOBB();
        StartCoroutine(loadLevel());
    }
}
