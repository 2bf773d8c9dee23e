/*
 * Shows a Chartboost interstitial at the home-screen location five seconds after this component
 * starts.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;
using _NorvoTia_;


/// <summary>
/// Classe di test.
/// </summary>
public class ChartboostTestScript : MonoBehaviour
{

    private void Start()
    {
        StartCoroutine(ShowInterstitial(5.0f));
    }

    IEnumerator ShowInterstitial(float delay)
    {
        yield return new WaitForSeconds(delay);
        Chartboost.showInterstitial(CBLocation.HomeScreen);
    }

    

}
