/*
 * Drives a wing-sweep animation with aerodynamics tied to it. AnimWingsDown and AnimWingsUp run
 * only while playing and unpaused; they swap the shadow material, set the stall speed, the speed
 * factors and a wing multiplier, start the flap sound and raise moving. FixedUpdate then moves
 * WingsAngle 10° per second toward −40 or 0. At the end it snaps the angle, toggles AileronRudder,
 * stops the sound and calls SetFlaps, whose bands from 5 up include the wing multiplier.
 */
using UnityEngine;

public class Aircraft_F14 : Aircraft
{
    public Material Shadow_F14a;
    public Material Shadow_F14b;
    /// <summary>
    /// True only while a sweep is in progress; otherwise FixedUpdate does nothing with the wings.
    /// </summary>
    private bool moving;
    /// <summary>
    /// Extra coefficient factor: 1 after AnimWingsDown and 1.2 after AnimWingsUp.
    /// </summary>
    private float coefficienteAerodinamicaF14 = 1f;

    public Aircraft_F14() 
    {
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (!this.moving)
            return;
        switch (WingsState)
        {
            case eGearState.TOUP:
                // The angle grows until it passes 0, then is snapped to exactly 0; starting from
                // −40 this takes about 4 seconds.
                if (this.WingsAngle > 0f)
                {
                    this.AileronRudder = false;
                    WingsState = eGearState.UP;
                    this.moving = false;
                    this.SetWings(0.0f);
                    // Re-running SetFlaps recomputes the coefficient and stall speed with the new
                    // multiplier. It also replaces the stall speed set in AnimWingsUp/Down, so
                    // those values hold only during the sweep.
                    this.SetFlaps(Flaps);
                    this.goAudioFlaps.GetComponent<AudioSource>().Stop();
                    break;
                }
                this.SetWings(this.WingsAngle + Time.deltaTime * 10f);
                break;
            case eGearState.TODOWN:
                if (this.WingsAngle < -40f)
                {
                    this.AileronRudder = true;
                    WingsState = eGearState.DOWN;
                    this.moving = false;
                    this.SetWings(-40f);
                    // Clears any X-axis tilt on both ailerons once the wings reach −40.
                    this.goAileronLeft.transform.localEulerAngles = new Vector3(0.0f, this.goAileronLeft.transform.localEulerAngles.y, this.goAileronLeft.transform.localEulerAngles.z);
                    this.goAileronRight.transform.localEulerAngles = new Vector3(0.0f, this.goAileronRight.transform.localEulerAngles.y, this.goAileronRight.transform.localEulerAngles.z);
                    this.SetFlaps(Flaps);
                    this.goAudioFlaps.GetComponent<AudioSource>().Stop();
                    break;
                }
                this.SetWings(this.WingsAngle - Time.deltaTime * 10f);
                break;
        }
    }
    public override void SetFlaps(float Value) 
    {
        base.SetFlaps(Value);
        // Below 5 the wing multiplier is not applied; e.g. wings up (1.2) and flaps 25 give
        // MaxPower / MaxSpeed² × 1.2 × 1.2, that is × 1.44.
        if (Value < 5f)
        {
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
            StallSpeed = 70f;
        }
        else if (Value >= 5f && Value < 12.5f)
        {
            StallSpeed = 68f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f * coefficienteAerodinamicaF14;
        }
        else if (Value >= 12.5f && Value < 20f)
        {
            StallSpeed = 66f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f * coefficienteAerodinamicaF14;
        }
        else if (Value >= 20f && Value < 32.5f)
        {
            StallSpeed = 64f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f * coefficienteAerodinamicaF14;
        }
        else if (Value >= 32.5f)
        {
            StallSpeed = 60f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f * coefficienteAerodinamicaF14;
        }
    }
    public override void AnimWingsDown() 
    {
        if (Master.GameState != eGameState.PLAYING || Master.Paused)
            return;
        Level.ActiveLevel.Shadow.GetComponent<Projector>().material = this.Shadow_F14b;
        StallSpeed = 80f;
        this.coefficienteAerodinamicaF14 = 1f;
        SpeedFactorH = 0.9f;
        SpeedFactorV = 0.9f;
        WingsState = eGearState.TODOWN;
        this.goAudioFlaps.GetComponent<AudioSource>().Play();
        this.moving = true;
    }
    public override void AnimWingsUp() 
    {
        if (Master.GameState != eGameState.PLAYING || Master.Paused)
            return;
        Level.ActiveLevel.Shadow.GetComponent<Projector>().material = this.Shadow_F14a;
        StallSpeed = 70f;
        coefficienteAerodinamicaF14 = 1.2f;
        SpeedFactorH = 0.8f;
        SpeedFactorV = 0.8f;
        WingsState = eGearState.TOUP;
        goAudioFlaps.GetComponent<AudioSource>().Play();
        moving = true;
    }
}
