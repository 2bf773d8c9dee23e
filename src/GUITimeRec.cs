/*
 * Grows a horizontal progress bar as the reconnaissance step's time runs down from 10.
 */
using UnityEngine;

public class GUITimeRec : MonoBehaviour
{
    #region Init
    private void OnEnable()
    {
        this.transform.localScale = new Vector3(0.0f, 0.015f, 1.0f);
    }
    #endregion

    #region Controller
    private void FixedUpdate()
    {
        float fProgress = 0.0f;

        // assert it's a recognosance level step
        fProgress = (10 - ((LevelStep_Recoinssance)Level.ActiveLevel.CurrentStep).RecoinssanceTimeLeft) / 10;
        this.transform.localScale = new Vector3(fProgress * 0.15f, 0.015f, 1.0f);
    }
    #endregion
}
