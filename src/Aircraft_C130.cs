/*
 * Models a four-propeller transport with flap-dependent lift and a timed rocket boost. Rocket
 * copies MaxJATOPower into JATOPower and schedules StopRocket 15 seconds later, which zeroes both.
 * FixedUpdate and SetReplayFrame spin the propellers. Those two and InitReplay also watch
 * JATOPower, using jatoActive so that the boost's sound, particles and flame objects start and
 * stop once per change rather than every step. Pause changes stop or restart the boost sound.
 */
using System;
using UnityEngine;

public class Aircraft_C130 : Aircraft
{
    public GameObject goElica_dx;
    public GameObject goElica_sx;
    public GameObject goElica_dx1;
    public GameObject goElica_sx1;
    public ParticleSystem[] jatos;
    public GameObject[] jatoburns;
    public AudioSource AudioJATO;
    /// <summary>
    /// True while the boost effects are on; it is compared with JATOPower &gt; 0 so that effects
    /// switch only when that changes.
    /// </summary>
    protected bool jatoActive;

    public Aircraft_C130() 
    {
    }
    public override void SetFlaps(float Value) 
    {
        base.SetFlaps(Value);
        // Half-open flap bands; the coefficient factor climbs to 1.6, and the stall speed bottoms
        // out at 50 in the last two bands.
        if (Value < 5f)
        {
            StallSpeed = 54f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        }
        else if (Value >= 5f && Value < 12.5f)
        {
            StallSpeed = 52f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
        }
        else if (Value >= 12.5f && Value < 20f)
        {
            StallSpeed = 51f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
        }
        else if (Value >= 20f && Value < 32.5f)
        {
            StallSpeed = 50f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.5f;
        }
        else if (Value >= 32.5f)
        {
            StallSpeed = 50f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.6f;
        }
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Degrees per step around local Z are (30 − 150 × Potenza) × deltaTime, so Potenza 0 turns
        // at +30°/s, 0.2 stops the blades and 1 turns at −120°/s.
        this.goElica_dx.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        this.goElica_sx.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        this.goElica_dx1.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        this.goElica_sx1.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        if (this.JATOPower > 0f)
        {
            // Runs only on the step where JATOPower first becomes positive, starting the sound,
            // particles and flame objects together.
            if (!this.jatoActive)
            {
                this.jatoActive = true;
                this.AudioJATO.Play();
                if (this.jatos != null)
                {
                    foreach (ParticleSystem jato in this.jatos)
                        jato.Play();
                }
                if (this.jatoburns != null)
                {
                    foreach (GameObject jatoburn in this.jatoburns)
                        jatoburn.SetActive(true);
                }
            }
            // Each step the flames get a random width and depth of 0.1–0.12 and a random turn of
            // 0–359° about Y, so they flicker.
            foreach (GameObject jatoburn in this.jatoburns)
            {
                jatoburn.transform.localScale = new Vector3(UnityEngine.Random.Range(0.1f, 0.12f), 1f, UnityEngine.Random.Range(0.1f, 0.12f));
                jatoburn.transform.Rotate(new Vector3(0.0f, UnityEngine.Random.Range(0, 360), 0.0f));
            }
        }
        else if (this.jatoActive)
        {
            // Runs once when JATOPower drops to zero or below after being active.
            this.AudioJATO.Stop();
            this.jatoActive = false;
            if (this.jatos != null)
            {
                foreach (ParticleSystem jato in this.jatos)
                    jato.Stop();
            }
            if (this.jatoburns != null)
            {
                foreach (GameObject jatoburn in this.jatoburns)
                    jatoburn.SetActive(false);
            }
        }
    }
    protected override void OnPausedChanged(object sender, EventArgs e)
    {
        base.OnPausedChanged(sender, e);
        // Without an alarm object carrying an AudioSource, the method returns before touching the
        // boost sound.
        if (this.goAudioAlarm == null || this.goAudioAlarm.GetComponent<AudioSource>() == null)
            return;
        // Stopping on pause and calling Play on resume restarts the boost clip from its start
        // rather than resuming it.
        if (Master.Paused)
        {
            if (this.AudioJATO.isPlaying)
                this.AudioJATO.Stop();
        }
        else if (this.jatoActive)
            this.AudioJATO.Play();
    }
    /// <summary>
    /// Replays the same propeller spin and boost transitions as FixedUpdate, but leaves AudioJATO
    /// untouched.
    /// </summary>
    public override void SetReplayFrame(ObjectFrame Frame)
    {
        base.SetReplayFrame(Frame);
        this.goElica_dx.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        this.goElica_sx.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        this.goElica_dx1.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        this.goElica_sx1.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        if (this.JATOPower > 0f)
        {
            if (!this.jatoActive)
            {
                this.jatoActive = true;
                if (this.jatos != null)
                {
                    foreach (ParticleSystem jato in this.jatos)
                        jato.Play();
                }
                if (this.jatoburns != null)
                {
                    foreach (GameObject jatoburn in this.jatoburns)
                        jatoburn.SetActive(true);
                }
            }
            foreach (GameObject jatoburn in this.jatoburns)
            {
                jatoburn.transform.localScale = new Vector3(UnityEngine.Random.Range(0.1f, 0.12f), 1f, UnityEngine.Random.Range(0.1f, 0.12f));
                jatoburn.transform.Rotate(new Vector3(0.0f, UnityEngine.Random.Range(0, 360), 0.0f));
            }
        }
        else if (this.jatoActive)
        {
            this.jatoActive = false;
            if (this.jatos != null)
            {
                foreach (ParticleSystem jato in this.jatos)
                    jato.Stop();
            }
            if (this.jatoburns != null)
            {
                foreach (GameObject jatoburn in this.jatoburns)
                    jatoburn.SetActive(false);
            }
        }
    }
    public override void InitReplay(ObjectFrame Frame)
    {
        base.InitReplay(Frame);
        // JATOPower is read after base.InitReplay has run; the propellers are not turned here.
        if (this.JATOPower > 0f)
        {
            if (!this.jatoActive)
            {
                this.jatoActive = true;
                if (this.jatos != null)
                {
                    foreach (ParticleSystem jato in this.jatos)
                    {
                        // Clear drops particles still alive from earlier playback before the
                        // effect restarts.
                        jato.Clear();
                        jato.Play();
                    }
                }
                if (this.jatoburns != null)
                {
                    foreach (GameObject jatoburn in this.jatoburns)
                        jatoburn.SetActive(true);
                }
            }
            foreach (GameObject jatoburn in this.jatoburns)
            {
                jatoburn.transform.localScale = new Vector3(UnityEngine.Random.Range(0.1f, 0.12f), 1f, UnityEngine.Random.Range(0.1f, 0.12f));
                jatoburn.transform.Rotate(new Vector3(0.0f, UnityEngine.Random.Range(0, 360), 0.0f));
            }
        }
        else if (this.jatoActive)
        {
            this.jatoActive = false;
            if (this.jatos != null)
            {
                foreach (ParticleSystem jato in this.jatos)
                    jato.Stop();
            }
            if (this.jatoburns != null)
            {
                foreach (GameObject jatoburn in this.jatoburns)
                    jatoburn.SetActive(false);
            }
        }
    }
    public void Rocket()
    {
        // With MaxJATOPower at zero, as StopRocket leaves it, the call does nothing, so the boost
        // can fire only until the first StopRocket runs.
        if (this.MaxJATOPower <= 0f)
            return;
        this.JATOPower = this.MaxJATOPower;
        // Invoke finds StopRocket by name, so renaming that method breaks the timer without a
        // compile error.
        this.Invoke("StopRocket", 15f);
    }
    public void StopRocket()
    {
        // Zeroing MaxJATOPower as well makes later Rocket calls return early; the next physics
        // step sees JATOPower at 0 and shuts the effects off.
        this.JATOPower = 0f;
        this.MaxJATOPower = 0f;
        Debug.Log("JATO Off");
    }
}
