/*
 * A menu message box slides vertically between three heights: hidden, showing only the message, or
 * fully open with the detail. ShowMessage sets the text and the detail button, starts a six-second
 * auto-hide and slides the box to the message height. Update eases the box toward currentTarget
 * while moving is set. The detail button either opens the stored link or toggles between the
 * message and full heights.
 */
using UnityEngine;

public class MenuInfoBox : MonoBehaviour
{
	public static MenuInfoBox instance;
	public UIPanel panel;
	public GameObject DetailButton;
	public UILabel message;
	public UILabel detailMessage;

	/// <summary>
	/// These are local y positions for the hidden, message-only and fully open heights.
	/// </summary>
	private const float HIDE = -200f;
	private const float MESSAGE = -75f;
	private const float ALL = 0f;

	private bool moving = false;
	private float currentTarget;
	private string targetUrl = string.Empty;
	private float hideAt;

	private void Awake()
	{
		instance = this;
		hideAt = 0f;

		DetailButton.SetActive(false);
		moving = false;
		currentTarget = HIDE;
		transform.localPosition = Vector3.up * (HIDE);
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void Update()
	{
		// if the hide time has elapsed, hide message box
		if (hideAt > 0 && Time.time > hideAt)
		{
			Hide();
		}

		if (!moving)
		{
			return;
		}
		// Each frame covers deltaTime*4 of the remaining distance, so at 60 fps about 6.7% of it;
		// from -200 toward -75 the first step is roughly 8 units.
		transform.localPosition = Vector3.up * Mathf.Lerp(transform.localPosition.y, currentTarget, Time.deltaTime * 4f);

		if (Mathf.Abs(transform.localPosition.y - currentTarget) < 1f)
		{
			moving = false;
		}
	}


	public static void showMessageIfInstanceAvailable(string messageString, string detailString)
	{
		if (instance != null)
		{
			instance.ShowMessage(messageString, detailString);
		}
		else
		{
			Debug.Log("Message Info not available");
		}
	}


	public void ShowMessage(string messageString, string detailString)
	{
		message.text = messageString;
		targetUrl = string.Empty;

		if (string.IsNullOrEmpty(detailString) || detailString.Contains("http://"))
		{
			if (!string.IsNullOrEmpty(detailString))
			{
				// Each message clears the link first, so only a link detail makes the detail button
				// open a page.
				targetUrl = detailString;
				
				DetailButton.SetActive(true);
			}
			else
			{
				DetailButton.SetActive(false);
			}
		}
		else
		{
			DetailButton.SetActive(true);
			detailMessage.text = detailString;
		}

		hideAt = Time.time + 6f; // hide in 6s

		Show();
	}

	public void Hide()
	{
		currentTarget = HIDE;
		moving = true;
	}

	private void Show()
	{
		currentTarget = MESSAGE;
		moving = true;
	}

	private void Detail()
	{
		// Clearing hideAt keeps the fully opened box from auto-hiding.
		hideAt = 0f;
		currentTarget = ALL;
		moving = true;
	}

	public void DetailButtonClicked()
	{
		if (!string.IsNullOrEmpty(targetUrl))
		{
			Application.OpenURL(targetUrl);
		}
		else
		{
			// From the message height the box opens fully; from the full or hidden height it
			// returns to the message height.
			if (currentTarget == MESSAGE)
			{
				Detail();
			}
			else
			{
				Show();
			}
		}
	}
}
