/*
 * Reveals a message one character at a time, timed by real time rather than scaled game time, so
 * it keeps advancing while Time.timeScale is zero. DisplayMessage activates the object and resets
 * the clock, an optional start delay and the hide time. Update then types the text out and plays
 * the AudioSource while characters are still appearing and the game is not paused. Once the
 * duration passes, it clears the label and deactivates itself.
 */
using UnityEngine;

public class MenuMessage : MonoBehaviour
{
    public float CharsPerSecond = 40f;
    public UILabel Label;
    public UISprite Background;

    private string messageText;
    private float timeElapsed;
    private float delay;
    private float duration;
    private float lastTime;

    void Update()
    {
        var currentTime = Time.realtimeSinceStartup;

        // lastTime is reset by DisplayMessage, so time spent inactive is not counted.
        var deltaTime = currentTime - lastTime;
        lastTime = Time.realtimeSinceStartup;
        timeElapsed += deltaTime;

        if (timeElapsed >= delay)
        {
            if (timeElapsed < duration)
            {
                var charsToShow = messageText.Length;

                // With a 1 second delay at 40 characters per second, at 1.5 seconds floor(0.5*40)
                // gives 20 characters.
                if (Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond) < charsToShow)
                {
                    charsToShow = Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond);

                    if (!Master.Paused)
                    {
                        if (!transform.GetComponent<AudioSource>().isPlaying)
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

                // Right after the delay the count is 0, so the label keeps its empty text.
                if (charsToShow > 0)
                {
                    Label.text = messageText.Substring(0, charsToShow);
                }
            }
            else
            {
                Label.text = string.Empty;
                gameObject.SetActive(false);
            }
        }
    }

    public void DisplayMessage(string messageText, float duration)
    {
        gameObject.SetActive(true);
        lastTime = Time.realtimeSinceStartup;
        timeElapsed = 0f;
        delay = 0f;

        this.messageText = messageText;
        // A non-positive duration becomes 2000 seconds.
        this.duration = duration > 0 ? duration : 2000;
        Label.text = string.Empty;
    }

    public void DisplayMessage(string messageText, float duration, float delay)
    {
        gameObject.SetActive(true);
        lastTime = Time.realtimeSinceStartup;
        timeElapsed = 0f;
        this.delay = delay;

        this.messageText = messageText;
        // Duration counts from the end of the delay: duration 3 and delay 1 end the message at 4
        // seconds.
        this.duration = duration > 0 ? duration + delay : 2000;
        Label.text = string.Empty;
    }
}
