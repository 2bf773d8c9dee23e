/*
 * Types a message into a label character by character using unscaled real time, like GUIMessage
 * but without background, bar or wrapping. DisplayMessage stores the text, resets the timers and
 * activates the object. Update waits for the delay, grows the visible substring while playing the
 * attached AudioSource, and clears the label and deactivates the object once the end time passes.
 */
using UnityEngine;

public class GUIMessageIntro : MonoBehaviour
{
    public float CharsPerSecond = 40f;
    public UILabel Label;

    private string messageText;
    private float timeElapsed;
    private float delay;
    private float duration;
    private float lastTime;

    private void Update()
    {
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        // lastTime is set in DisplayMessage, so this delta never includes time spent inactive.
        float deltaTime = realtimeSinceStartup - this.lastTime;
        this.lastTime = realtimeSinceStartup;
        this.timeElapsed += deltaTime;

        if (this.timeElapsed >= this.delay)
        {
            // if something is to be shown
            if (this.timeElapsed < this.duration)
            {
                // elapsed letters
                int charsCount = this.messageText.Length;

                // Example: 40 characters per second and 0.25 s past the delay reveal 10
                // characters; the sound stops once the whole text is visible.
                if (Mathf.FloorToInt((this.timeElapsed - this.delay) * CharsPerSecond) < charsCount)
                {
                    charsCount = Mathf.FloorToInt((this.timeElapsed - this.delay) * CharsPerSecond);
                    if (Master.Paused == false)
                    {
                        if (transform.GetComponent<AudioSource>().isPlaying == false)
                        {
                            transform.GetComponent<AudioSource>().Play();
                        }
                    }
                    else
                    {
                        if (transform.GetComponent<AudioSource>().isPlaying)
                        {
                            transform.GetComponent<AudioSource>().Stop();
                        }
                    }
                }
                else
                {
                    if (transform.GetComponent<AudioSource>().isPlaying)
                    {
                        transform.GetComponent<AudioSource>().Stop();
                    }
                }

                // A zero count right at the delay leaves the label empty.
                if (charsCount > 0)
                {
                    this.Label.text = this.messageText.Substring(0, charsCount);
                }
            }
            else
            {
                // or clean the box, if time is out
                this.Label.text = string.Empty;
                gameObject.SetActive(false);
            }
        }
    }

    public void DisplayMessage(string messageText, float duration)
    {
        this.lastTime = Time.realtimeSinceStartup;
        this.timeElapsed = 0f;
        this.delay = 0f;
        // Stored exactly as given, with no wrapping.
        this.messageText = messageText;
        this.duration = duration > 0 ? duration : 2000.0f;
        this.Label.text = string.Empty;
        this.gameObject.SetActive(true);
    }

    public void DisplayMessage(string messageText, float duration, float delay)
    {
        this.lastTime = Time.realtimeSinceStartup;
        this.timeElapsed = 0f;
        this.delay = delay;
        this.messageText = messageText;
        // A positive duration is added to the delay, giving an end time measured from this call;
        // otherwise the end is 2000 and the delay is not added.
        this.duration = duration > 0 ? duration + delay : 2000.0f;
        this.Label.text = string.Empty;
        this.gameObject.SetActive(true);
    }

    public void Stop()
    {
        this.Label.text = string.Empty;
        this.gameObject.SetActive(false);
    }
}
