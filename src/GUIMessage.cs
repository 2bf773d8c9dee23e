/*
 * Reveals a message a few characters at a time. Timing uses unscaled real time, so time scaling
 * does not affect it. DisplayMessage resets the timers, wraps the text to the label and activates
 * the object. Update then waits out the delay, shows the background, shrinks the optional bar and
 * lengthens the visible substring, playing the attached AudioSource while letters still appear.
 * Once the end time passes, the label is cleared and the object deactivated, which stops Update
 * until the next DisplayMessage.
 */
using UnityEngine;

public class GUIMessage : MonoBehaviour
{
    public float CharsPerSecond = 40f;
    public UILabel Label;
    public UISprite Background;
    public UISprite Bar;

    private string messageText;
    private float timeElapsed;
    private float delay;
    private float duration;
    private float lastTime;

    private void Update()
    {
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        float deltaTime = realtimeSinceStartup - lastTime;
        lastTime = realtimeSinceStartup;
        this.timeElapsed += deltaTime;

        if (this.timeElapsed >= this.delay)
        {
            // if something is to be shown
            if (this.timeElapsed < this.duration)
            {
                // start rendering background ...
                Background.enabled = true;

                // ... if it is used ...
                if (Bar != null)
                {
                    // ... with the correct size
                    Bar.enabled = true;
                    // DisplayMessage turns a non-positive duration into 2000; at or above that,
                    // the bar keeps the full 450 width set there.
                    if (duration < 2000.0f)
                    {
                        // Width falls from 450 to 0 across the visible span: delay 1, end 6,
                        // elapsed 3.5 gives 450 * (1 - 2.5 / 5) = 225.
                        Bar.width = Mathf.FloorToInt(450.0f * (1.0f - (this.timeElapsed - this.delay) / (this.duration - this.delay)));
                    }
                }

                // elapsed letters
                int charsCount = this.messageText.Length;

                // At 40 characters per second, 0.5 s past the delay allows 20 characters; once
                // that count reaches the text length, the whole text stays and the sound is
                // stopped.
                if (Mathf.FloorToInt((this.timeElapsed - this.delay) * CharsPerSecond) < charsCount)
                {
                    charsCount = Mathf.FloorToInt((this.timeElapsed - this.delay) * CharsPerSecond);
                    // While paused, letters keep appearing but the typing sound is held off.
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

                // Right at the delay the count is 0, so the label keeps the empty text set by
                // DisplayMessage.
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
        // Resetting lastTime keeps the first Update delta from including the time the object spent
        // inactive.
        this.lastTime = Time.realtimeSinceStartup;
        this.timeElapsed = 0f;
        this.delay = 0f;
        this.duration = duration > 0 ? duration : 2000.0f;
        this.Label.text = string.Empty;
        Background.enabled = false;
        if (Bar != null)
        {
            Bar.enabled = false;
            Bar.width = 450;
        }

        this.gameObject.SetActive(true);

        // Update reveals this wrapped copy rather than the argument.
        this.Label.Wrap(messageText, out this.messageText);
    }

    public void DisplayMessage(string messageText, float duration, float delay)
    {
        this.lastTime = Time.realtimeSinceStartup;
        this.timeElapsed = 0f;
        this.delay = delay;
        // A positive duration counts from the end of the delay, so the stored value is the end
        // time measured from this call; a non-positive one gets 2000 with no delay added.
        this.duration = duration > 0 ? duration + delay : 2000.0f;
        this.Label.text = string.Empty;
        Background.enabled = false;
        if (Bar != null)
        {
            Bar.enabled = false;
            Bar.width = 450;
        }

        this.gameObject.SetActive(true);

        this.Label.Wrap(messageText, out this.messageText);
    }

    public void Stop()
    {
        this.Label.text = string.Empty;
        this.gameObject.SetActive(false);
    }

    public bool isShowing()
    {
        // True only once the delay has passed, while isProcessingAMessage also counts the waiting
        // period.
        return this.gameObject.activeSelf && (this.timeElapsed >= this.delay);
    }

    public bool isProcessingAMessage()
    {
        return this.gameObject.activeSelf;
    }
}
