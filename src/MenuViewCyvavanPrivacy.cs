/*
 * A menu view for the privacy page whose button opens a fixed link in the system browser and whose
 * icon can be fetched from a URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuViewCyvavanPrivacy : MenuView {
	//UNITY FIELDS
	public UILabel LblTitle;
	public UILabel LblDescription;

    public UITexture BtnTexture;

    protected string linkUrl = "http://www.developer.example/PRIVACY/";

    //UNITY METHODS
    public override void InitView ()
    {
        base.InitView ();
    }

    private IEnumerator LoadIcon(string icon)
    {
        WWW www = new WWW(icon);

        yield return www;

        // On a failed fetch the button texture and colour stay as they were.
        if (string.IsNullOrEmpty(www.error))
        {
            BtnTexture.mainTexture = www.texture;
            BtnTexture.color = new Color(1, 1, 1, 1);
        }
    }

    public void LinkClick()
    {
        Debug.Log(linkUrl);
        Application.OpenURL (linkUrl);
    }
}
