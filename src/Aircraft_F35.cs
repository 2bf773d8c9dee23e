/*
 * Runs the physics step for an Aircraft subclass that can switch between normal flight and a
 * vertical thrust mode. Each FixedUpdate applies random wind gusts, reads keyboard input, animates
 * the engine lids, burns fuel, times the landing gear and then calls a per-state update chosen by
 * Stato. For flight, ground and deck states, the Vertical flag swaps in this class's own routines,
 * which push the Rigidbody along VectorOut instead of using the base flight model. SetVertical
 * only schedules updateVertical, which sets Vertical and verticalEngineAngleTo after the next
 * fixed step; FixedUpdate then moves verticalEngineAngle toward that target, and replay frames
 * store and restore it. Finally FixedUpdate derives Velocity, Velocita and g-load from the
 * position change since the previous step.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Aircraft_F35 : Aircraft
{
    public Transform[] VerticalEngine;                      // The transforms for the lids which cover engines when F-35 is vertial (rotated along X axis)
    public Transform[] VerticalEngineLidDx;                 // The transform for the right mobile lid (rotated along Z axis)
    public Transform[] VerticalEngineLidSx;                 // The transform for the left mobile lid (rotated along Z axis)
    /// <summary>
    /// FixedUpdate moves this by 30 degrees per second of Time.deltaTime, so a full 0 to 90 sweep
    /// takes about 3 seconds. RecordReplayFrame saves it as EnginesAngle.
    /// </summary>
    private float verticalEngineAngle;                      // The angle for 3 lids when opening / closing
    /// <summary>
    /// updateVertical sets this to 90 when entering vertical mode and 0 when leaving it.
    /// </summary>
    private float verticalEngineAngleTo;                    // The angle the 3 lids will go to when opening / closing

    /// <summary>
    /// In this class it is only spun, in SetReplayFrame, at 30 + 1500 × Potenza degrees per second.
    /// </summary>
    public GameObject goFan;                                // The gameobject of the fan which supplies the needed force for VTO / VL

    public Aircraft_F35()
    {
        // VectorOut is the thrust direction used by the vertical routines. Leaving vertical mode
        // copies VectorTo back into it.
        VectorOut = Vector3.up;
        VectorTo = Vector3.up;
    }

    public override void SetFlaps(float Value)
    {
        // base.SetFlaps runs first, so the StallSpeed and CoefficienteAerodinamica written below
        // are the values left when this method returns. A NaN Value fails every comparison and
        // leaves both unchanged.
        base.SetFlaps(Value);

        // The bands are <5, [5,12.5), [12.5,20), [20,32.5) and ≥32.5. Example: Value 15 falls in
        // the third band, giving StallSpeed 67 and the coefficient times 1.1.
        if (Value < 5.0f)
        {
            this.StallSpeed = 70.0f;
            // MaxPower / MaxSpeed² makes a speed-squared drag term equal MaxPower at MaxSpeed. For
            // example, MaxPower 100000 and MaxSpeed 500 give 0.4, and 500² × 0.4 = 100000.
            this.CoefficienteAerodinamica = this.MaxPower / (this.MaxSpeed * this.MaxSpeed);
        }
        else if (Value >= 5.0f && Value < 12.5f)
        {
            this.StallSpeed = 68.0f;
            this.CoefficienteAerodinamica = this.MaxPower / (this.MaxSpeed * this.MaxSpeed) * 1.050f;
        }
        else if (Value >= 12.5f && Value < 20.0f)
        {
            this.StallSpeed = 67.0f;
            this.CoefficienteAerodinamica = this.MaxPower / (this.MaxSpeed * this.MaxSpeed) * 1.100f;
        }
        else if (Value >= 20.0f && Value < 32.5f)
        {
            this.StallSpeed = 66.0f;
            this.CoefficienteAerodinamica = this.MaxPower / (this.MaxSpeed * this.MaxSpeed) * 1.200f;
        }
        else if (Value >= 32.5f)
        {
            this.StallSpeed = 65.0f;
            this.CoefficienteAerodinamica = this.MaxPower / (this.MaxSpeed * this.MaxSpeed) * 1.300f;
        }
    }

    protected override void FixedUpdate()
    {
        // This returns before anything is touched, including lastPosition, so no velocity or g
        // values change during the intro.
        if(Master.GameState == eGameState.INTRO)
            return;

        //Raffica di vento
        if (raffica > 0)
            raffica -= Time.deltaTime;
        else
        {
            // When the gust timer runs out, a new gust lasts up to rafficaDuration seconds. Its
            // per-step offsets deltaX and deltaY each lie between -rafficaStrength and
            // +rafficaStrength.
            raffica = Random.Range(0, 1.0f) * rafficaDuration;
            deltaX = Random.Range(-1, 1.0f) * rafficaStrength;
            deltaY = Random.Range(-1, 1.0f) * rafficaStrength;
        }
        // deltaXX and deltaYY add up the gust offsets every step and go back to zero every 5
        // seconds. Example: deltaX 0.02 held for 50 steps gives deltaXX 1.0. The accelerometer
        // path and the suspension jitter use these sums.
        if (resetTime <= 0)
        {
            resetTime = 5;
            deltaXX = 0;
            deltaYY = 0;
        }
        else
        {
            resetTime -= Time.deltaTime;
            deltaXX += deltaX;
            deltaYY += deltaY;
        }

        // Gestisce i controlli da keyboard per PC/MAC e mappa la tastiera sui tilt di Vrio
        if (Master.GameState == eGameState.PLAYING && !ControlsDisabled)
        {
            if (Master.InputKeyboard && !Master.RemoteControlled)
            {
                // Keyboard control adds only this step's gust offset, whereas the accelerometer
                // path in UpdateVoloVerticale uses the accumulated deltaXX and deltaYY.
                AsseH = Input.GetAxis("Horizontal") + deltaX;
                AsseV = Input.GetAxis("Vertical") + deltaY;
                SetTail();
            }
        }

        // SetAirbrake and SetPotenza run every step, in every game state past the intro.
        SetAirbrake();

        // Set per planes without FuelOut
        SetPotenza(InputManager.ActiveInputManager.Potenza);

        // Gestisce le animazioni VTOL
        if (verticalEngineAngleTo != verticalEngineAngle)
        {
            // The lid sound starts whenever the angle differs from its target. Vertical, not the
            // sign of the difference, decides the direction of travel.
            if (!goAudioFlaps.GetComponent<AudioSource>().isPlaying)
                goAudioFlaps.GetComponent<AudioSource>().Play();

            if (Vertical)
            {
                // Example: target 90, angle 89.8, dt 0.02 gives 90.4. The next step no longer
                // satisfies the less-than check, so the sound stops and the angle snaps to exactly
                // 90.
                if (verticalEngineAngle < verticalEngineAngleTo)
                    verticalEngineAngle += Time.deltaTime * 30.0f;
                else
                {
                    goAudioFlaps.GetComponent<AudioSource>().Stop();
                    verticalEngineAngle = verticalEngineAngleTo;
                }
            }
            else
            {
                if (verticalEngineAngle > verticalEngineAngleTo)
                    verticalEngineAngle -= Time.deltaTime * 30.0f;
                else
                {
                    goAudioFlaps.GetComponent<AudioSource>().Stop();
                    verticalEngineAngle = verticalEngineAngleTo;
                }
            }

            // Engine covers turn about X. The right lids turn about +Z and the left lids about -Z,
            // so the two sides open as mirror images.
            foreach(Transform TVerticalEngine in VerticalEngine)
                TVerticalEngine.localEulerAngles = new Vector3(verticalEngineAngle, 0, 0);

            foreach (Transform TVerticalEngineLidDx in VerticalEngineLidDx)
                TVerticalEngineLidDx.localEulerAngles = new Vector3(0, 0, verticalEngineAngle);

            foreach (Transform TVerticalEngineLidSx in VerticalEngineLidSx)
                TVerticalEngineLidSx.localEulerAngles = new Vector3(0, 0, -verticalEngineAngle);
        }

        // Fuel drops by Potenza × dt × FuelBurnFactor and can go below zero for one step. The next
        // step clamps it to 0 and stops the turbine sound. Exactly 0 triggers neither branch.
        if (FuelLeft > 0)
            FuelLeft -= Potenza * Time.deltaTime * FuelBurnFactor;
        else if (FuelLeft < 0)
        {
            FuelLeft = 0;
            if (goAudioTurbina.GetComponent<AudioSource>().isPlaying)
                goAudioTurbina.GetComponent<AudioSource>().Stop();
        }

        // The gear timer counts down only while the gear is moving. When it passes below zero,
        // GearDown or GearUp is called, chosen by the direction of travel.
        if (LandingGearState == eGearState.TODOWN || LandingGearState == eGearState.TOUP)
        {
            timeGearLeft -= Time.deltaTime;
            if (timeGearLeft < 0)
            {
                if (LandingGearState == eGearState.TODOWN)
                    GearDown();
                if (LandingGearState == eGearState.TOUP)
                    GearUp();
            }
        }

        // Outside PLAYING no flight update runs. Only the wreck, the deck-parked state and a hover
        // hold are handled here.
        if (Master.GameState != eGameState.PLAYING)
        {
            switch (Stato)
            {
                case eAereoState.APPONTATO:
                    break;
                case eAereoState.ESPLOSO:
                case eAereoState.COLLISIONETERRA:
                    // The splash emitter uses two different tests. It starts when speed exceeds 2
                    // with the aircraft at or below y 0, and stops when speed drops under 2 or the
                    // aircraft rises above 0. While emitting, it follows the aircraft on the y 0
                    // plane.
                    UpdateEsploso();

                    // Splash
                    if(!goSplash.GetComponent<ParticleEmitter>().emit)
                    {
                        if (Velocity.magnitude > 2&& transform.position.y <= 0)
                        {
                            goSplash.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                            goSplash.GetComponent<ParticleEmitter>().emit = true;
                        }
                    }
                    else
                    {
                        goSplash.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                        if (Velocity.magnitude < 2 || transform.position.y > 0)
                            goSplash.GetComponent<ParticleEmitter>().emit = false;
                    }

                    // Controlla se è ancora nel raggio min 60 m dalla carrier, lo fa WheelColliderish since che non ha RigidBody le collisioni non collidono... e allora deve fare ste cose!
                    if (goCarrier != null)
                    {
                        // The wreck is attached to the ship only when 0 < y < 30, within 60 units
                        // of goCarrier, and with relative speed under 7. The FixedJoint count
                        // check ensures at most one joint is added. Distance is measured to
                        // goCarrier, but the joint connects to goCarrierShip's Rigidbody.
                        if (transform.position.y > 0)
                        {
                            if (transform.position.y < 30)
                            {
                                if ((transform.position - goCarrier.transform.position).magnitude < 60)
                                {
                                    // Se non è troppo lontano controlla la velocità relativa che non sia troppo alta
                                    if ((goCarrier.GetComponent<Rigidbody>().velocity - GetComponent<Rigidbody>().velocity).magnitude < 7)
                                    {
                                        if(gameObject.GetComponents<FixedJoint>().Length == 0)
                                        {
                                            FixedJoint joint = gameObject.AddComponent(typeof(FixedJoint)) as FixedJoint;
                                            joint.connectedBody = goCarrierShip.GetComponent<Rigidbody>();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    this.Altitude = 0.0f;
                    break;
                default:
                    // Other states zero the velocity of a non-kinematic body and add 9.81 upward
                    // acceleration, which offsets a default 9.81 downward gravity so the aircraft
                    // hangs in place.
                    if (!GetComponent<Rigidbody>().isKinematic)
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                    GetComponent<Rigidbody>().AddForce(0, 9.81f, 0, ForceMode.Acceleration);
                    break;
            }
        }
        else
        {
            // Little tweak so we can better track altitude also when plane is on the carrier
            if (altitudeTimeLeft <= 0)
            {
                // Altitude is resampled only every AltitudeUpdateInterval seconds. It defaults to
                // world y, then a ray on layer 15 cast down from 2 units below the level's
                // ActiveAircraft replaces it with height above the hit point, with the hit height
                // floored at 0. Example: aircraft y 25 over a hit at y 18 gives 7.
                altitudeTimeLeft = AltitudeUpdateInterval;
                this.Altitude = transform.position.y;
                var ray = new Ray(Level.ActiveLevel.ActiveAircraft.transform.position + (Vector3.down * 2.0f), Vector3.down);
                RaycastHit hit;
                int layerMask = 1 << 15;
                if (Physics.Raycast(ray, out hit, 10000, layerMask))
                    this.Altitude = Level.ActiveLevel.ActiveAircraft.transform.position.y - Mathf.Max(0.0f, hit.point.y);
            }
            else
                altitudeTimeLeft -= Time.deltaTime;

            // Update AB when flying
            if (Vertical == false && this.Potenza > 0.9f)
            {
                // The afterburner flicker runs only in normal mode above Potenza 0.9. Each step
                // gives the flame a random length between BurnsLenght and BurnsLenght + 0.05 and a
                // random spin.
                if (goBurnDx != null)
                {
                    goBurnDx.transform.localScale = new Vector3(Random.Range(BurnsLenght, BurnsLenght + 0.05f), 1.5f, Random.Range(BurnsLenght, BurnsLenght + 0.05f));
                    goBurnDx.transform.Rotate(new Vector3(0, Random.Range(0, 360), 0));
                }

                if (goBurnSx != null)
                {
                    goBurnSx.transform.localScale = new Vector3(Random.Range(BurnsLenght, BurnsLenght + 0.05f), 1.5f, Random.Range(BurnsLenght, BurnsLenght + 0.05f));
                    goBurnSx.transform.Rotate(new Vector3(0, Random.Range(0, 360), 0));
                }
            }

            switch (Stato)
            {
                case eAereoState.INVOLO:
                    // In vertical mode, INVOLO bypasses both UpdateVolo and the map-mode
                    // autopilot.
                    if (Vertical)
                        UpdateVoloVerticale();
                    else
                    {
                        if (!Level.ActiveLevel.MapMode)
                            UpdateVolo();
                        else
                            UpdateAutoPilot();
                    }
                    break;
                case eAereoState.DECOLLO:
                    UpdateDecollo();
                    break;
                case eAereoState.APPONTAGGIO:
                    UpdateAppontaggio();
                    break;
                case eAereoState.ATTERRAGGIO:
                    UpdateAtterraggio();
                    break;
                case eAereoState.AMMARAGGIO:
                    UpdateAmmaraggio();
                    break;
                case eAereoState.ATERRA:
                case eAereoState.ATTERRATOBASE:
                case eAereoState.ATTERRATOHANGAR:
                    // On ground, deck and launch states, Altitude is forced to 2, overwriting the
                    // raycast sample taken above in the same step.
                    this.Altitude = 2.0f;
                    if (Vertical)
                        UpdateTerraVerticale();
                    else
                        UpdateTerra();
                    break;
                case eAereoState.INPONTE:
                case eAereoState.APPONTATO:
                    this.Altitude = 2.0f;
                    if (Vertical)
                        UpdateInPonteVerticale();
                    else
                        UpdatePonte();
                    break;
                case eAereoState.LANCIO:
                    this.Altitude = 2.0f;
                    UpdateLancio();
                    break;
                case eAereoState.LANCIOPRONTO:
                    this.Altitude = 2.0f;
                    break;
                case eAereoState.REFUELING:
                    UpdateRefueling();
                    break;
                case eAereoState.ESPLOSO:
                case eAereoState.COLLISIONETERRA:
                    UpdateEsploso();
                    this.Altitude = 0.0f;
                    break;
            }
        }

        // Compute this frame velocity and accelerzation 
        Vector3 LastVelocity = Velocity;
        // Velocity comes from position change, not from the Rigidbody, so it also includes direct
        // transform moves such as the carrier drift applied in UpdateInPonteVerticale.
        Velocity = (transform.position - lastPosition) / Time.deltaTime;
        // Velocita is the size of the forward component only. During REFUELING it keeps whatever
        // value the state update left.
        if (Stato != eAereoState.REFUELING)
            this.Velocita = Vector3.Project(Velocity, transform.forward).magnitude;

        // Accelerometer
        Accel = Vector3.SmoothDamp(Accel, ((Velocity - LastVelocity) / Time.deltaTime), ref accelChangeVel, Time.deltaTime * 10.0f, 400.0f); // BETTER SENSORS!
        acceleration = Vector3.Lerp(acceleration, (Velocity - LastVelocity) / Time.deltaTime, Time.deltaTime * 2.0f);
        gForce = transform.InverseTransformDirection(acceleration);
        // g is the local vertical acceleration in units of 9.81. Example: 19.62 gives 2. Readings
        // above 20 are replaced by 0.
        g = Mathf.Abs(gForce.y / 9.81f);
        if (g > 20 || g < -20)
            g = 0;

        // This is stored last so that the next step's Velocity spans exactly one fixed step.
        lastPosition = transform.position;
    }
    
    
    private void UpdateVoloVerticale()
    {
        wingDxTrailRenderer.enabled = false;
        wingSxTrailRenderer.enabled = false;

        // Roll and Pitch
        GetComponent<Rigidbody>().drag = Mathf.Lerp(GetComponent<Rigidbody>().drag, Mathf.Clamp(new Vector3(GetComponent<Rigidbody>().velocity.x, 0.0f, GetComponent<Rigidbody>().velocity.z).magnitude / 10, 0.1f, 0.5f), Time.deltaTime);

        this.Velocita = Vector3.Project(GetComponent<Rigidbody>().velocity, transform.forward).magnitude;

        // The extra 4 is a base hover drag. Air brake adds up to 35 more, and lowered gear adds 4.
        float myDrag = this.CoefficienteAerodinamica + 4.0f;
        // Roll produces an automatic yaw of 15 × computedRudder degrees per second. Roll 15 gives
        // sin 30° × -0.5 = -0.25, or -3.75 deg/s. Roll 345 gives +0.25, or +3.75 deg/s.
        float computedRudder = Mathf.Sin(transform.eulerAngles.z * Mathf.Deg2Rad * 2.0f) * -0.5f;

        // Gestisce i controlli da keyboard per PC/MAC e mappa la tastiera sui tilt di Vrio
        if (Master.GameState == eGameState.PLAYING && !ControlsDisabled)
        {
            if (Master.InputKeyboard && !Master.RemoteControlled)
            {
                // Pitch and roll ease toward 5 degrees per unit of axis input, so vertical mode
                // allows only small tilts.
                transform.localEulerAngles = new Vector3(Mathf.LerpAngle(transform.localEulerAngles.x, 5 * AsseV, Time.deltaTime * 2), transform.localEulerAngles.y, Mathf.LerpAngle(transform.localEulerAngles.z, 5 * -AsseH, Time.deltaTime * 2));
                transform.Rotate(0, Time.deltaTime * ((15 * computedRudder) + (InputManager.ActiveInputManager.Rudder * 30)), 0, Space.World);
                // Pushing forward past 0.1 leans thrust toward a 75% up, 25% forward blend, at a
                // rate proportional to the input. Otherwise thrust swings back to straight up.
                if (AsseV > 0.1f)
                    VectorOut = Vector3.Lerp(VectorOut, Vector3.Lerp(transform.forward, transform.up, 0.75f), Time.deltaTime * Mathf.Abs(AsseV) / 2.0f);
                else
                    VectorOut = Vector3.Lerp(VectorOut, transform.up, Time.deltaTime * 5);
            }
            else
            {
                // Gestisce i controlli da accelerometer 
                IphoneAccFiltered = InputManager.ActiveInputManager.PitchYaw / 2;

                // Roll passes straight through, while pitch is weakened as roll grows. Example: a
                // roll of 45 multiplies pitch by 0.5.
                TempRot.z = IphoneAccFiltered.z + deltaXX;
                TempRot.x = (IphoneAccFiltered.x + deltaYY) * (1 - Mathf.Abs(IphoneAccFiltered.z / 90));
                
                if(computedRudder > 0)
                    TempRot.y += (15 * computedRudder + InputManager.ActiveInputManager.Rudder * 30) * Time.deltaTime - IphoneAccFiltered.x * Mathf.Abs(IphoneAccFiltered.z / 90) * Time.deltaTime / 5;
                else
                    TempRot.y += (15 * computedRudder + InputManager.ActiveInputManager.Rudder * 30) * Time.deltaTime + IphoneAccFiltered.x * Mathf.Abs(IphoneAccFiltered.z / 90) * Time.deltaTime / 5;

                // Tilt maps to axis values at 15 degrees per full unit. Example: TempRot.x 7.5
                // gives AsseV 0.5, and values past ±15 clamp to ±1.
                AsseV = Mathf.Clamp(TempRot.x / 15, -1.0f, 1.0f);
                AsseH = Mathf.Clamp(-TempRot.z / 15, -1.0f, 1.0f);

                transform.Rotate(0.0f, Time.deltaTime * ((15 * computedRudder) + (InputManager.ActiveInputManager.Rudder * 30)), 0.0f, Space.World);
                transform.localEulerAngles = new Vector3(Mathf.LerpAngle(transform.localEulerAngles.x, 5 * AsseV, Time.deltaTime * 2), transform.localEulerAngles.y, Mathf.LerpAngle(transform.localEulerAngles.z, 5 * -AsseH, Time.deltaTime * 2));

                if (AsseV > 0.1f)
                    VectorOut = Vector3.Lerp(VectorOut, Vector3.Lerp(transform.forward, transform.up, 0.75f), Time.deltaTime * Mathf.Abs(AsseV) / 2.0f);
                else
                    VectorOut = Vector3.Lerp(VectorOut, transform.up, Time.deltaTime / 2);
            }
        }

        // Cosenoia per calcolare coff aerodinamico
        float cosenoia = Mathf.Cos(transform.eulerAngles.x * Mathf.Deg2Rad) * Mathf.Cos(transform.eulerAngles.z * Mathf.Deg2Rad);

        myDrag += 35.0f * AirBrake;

        // Funzioni che simulano la discesa seguendo le due possibili tabelle: "Potenza dalla Velocità" "Potenza dall'Altitudine" secondo il more plausibile fattore Altitudine

        if (LandingGearState == eGearState.DOWN)
            myDrag += 4.0f;

        float myPotenza;

        // Giri motore / Altitudine da http://public.itworld.it/AdminFiles/acro/Original%20pdf%20-%20mnima/Lezione7/cap_9_rid1.htm
        // chiudi gli occhi, e' solo un faking! :)
        if (Altitude < AltTang)
            myPotenza = Potenza * (0.8f + (0.2f * (this.Altitude / AltTang)));
        else 
            myPotenza = Potenza * (1.0f - ((this.Altitude - AltTang) / 6000.0f));

        if (this.Velocita > 0)
        {
            // Below 1.4 × StallSpeed, lift ramps linearly from zero at StallSpeed to full at 1.4 ×
            // StallSpeed, and goes negative below StallSpeed. Example: StallSpeed 70 and Velocita
            // 84 give half lift, before the cosenoia factor.
            if (this.Velocita < StallSpeed * 1.4f)
                Portanza = (9.81f + CoefficientePortanzaFlap) * ((this.Velocita - StallSpeed) / (StallSpeed * 0.4f)) * (1.0f - (cosenoia * 0.1f));
            else
                Portanza = 9.81f + CoefficientePortanzaFlap;
        }
        else
            Portanza = (9.81f + CoefficientePortanzaFlap) * ((-StallSpeed) / (StallSpeed * 0.4f)) * (1.0f - (cosenoia * 0.1f));

        // Aggiunta resistenza attrito
        if (GetComponent<Rigidbody>().velocity.magnitude > 0.1f)
            Resistenza = (GetComponent<Rigidbody>().velocity.magnitude * GetComponent<Rigidbody>().velocity.magnitude * myDrag) + (GetComponent<Rigidbody>().mass / 2 / Mathf.Abs(GetComponent<Rigidbody>().velocity.magnitude));
        else
            Resistenza = 0;


        // Formula: http://www.aviazionecivile.com/Aerodinamica-e-Meccanica-del-Volo.php
        Accelerazione = ((MaxPower * myPotenza) - Resistenza) / GetComponent<Rigidbody>().mass;

        // Horizontal push follows VectorOut's x and z, scaled by 30. Vertical push is clamped to 2
        // to 16, so with a 9.81 gravity the aircraft climbs only when Accelerazione exceeds about
        // 4.9.
        GetComponent<Rigidbody>().AddForce(new Vector3(VectorOut.x, 0.0f, VectorOut.z) * Accelerazione * 30, ForceMode.Acceleration);
        GetComponent<Rigidbody>().AddForce(Mathf.Clamp(Accelerazione * 2, 2.0f, 16.0f) * Vector3.up, ForceMode.Acceleration);

        // Gestisce il vento
        if (this.Altitude > 50)
            windTo = wind;
        else
            windTo = wind / 10.0f;

        windCurrent = Vector3.Lerp(windCurrent, windTo, Time.deltaTime);

        transform.position += windCurrent * Time.deltaTime;
    }

    protected void UpdateTerraVerticale()
    {
        VectorOut = Vector3.up;
        Stallo = false;

        // Every 0.3 seconds the wheel-touch count is checked. If it is still zero, not Agganciato
        // and playing, this step runs UpdateDecollo instead, so the aircraft counts as airborne.
        // Otherwise the window restarts.
        if(wheelTouchesTimeLeft < 0)
        {
            // No touches must be because Atterra() was called in Update instead of FixedUpdate
            if(wheelTouches == 0 && !Agganciato && Master.GameState == eGameState.PLAYING)
            {
                UpdateDecollo();
                return;
            }
            
            wheelTouchesTimeLeft = 0.3f;
            wheelTouches = 0;
        }
        else
            wheelTouchesTimeLeft -= Time.deltaTime;

        wingDxTrailRenderer.enabled = false;
        wingSxTrailRenderer.enabled = false;

        // Steering & Susp
        wheelFront.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1.0f - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));
        wheelLeft.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1.0f - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));
        wheelRight.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1.0f - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));

        // Steering range is 2 plus 20 times the eased slowness ratio, with Max keeping that term
        // non-negative, so slow taxiing steers much more sharply than fast rolling. The wheel mesh
        // shows half the collider's angle.
        if (Master.InputKeyboard && !Master.RemoteControlled)
            wheelFront.steerAngle = AsseH * (2.0f + 20.0f * Mathf.Max(0.0f, Easing.EaseIn((this.StallSpeed - this.Velocita) / this.StallSpeed, EasingType.Cubic)));
        else
            wheelFront.steerAngle = -Mathf.Clamp(InputManager.ActiveInputManager.YawNoSens / 40.0f, -1.0f, 1.0f) * (2.0f + 20.0f * Mathf.Max(0.0f, Easing.EaseIn((this.StallSpeed - this.Velocita) / this.StallSpeed, EasingType.Cubic)));
        goWheelMeshFront.transform.localEulerAngles = new Vector3(goWheelMeshFront.transform.localEulerAngles.x, wheelFront.steerAngle / 2, goWheelMeshFront.transform.localEulerAngles.z);

        // A pochi km/h la portanza e resistenza grazie ai flap conferiscono all'areo un gran calo di velocità!
        float myDrag = this.CoefficienteAerodinamica;

        // Giri motore / Altitudine da http://public.itworld.it/AdminFiles/acro/Original%20pdf%20-%20mnima/Lezione7/cap_9_rid1.htm
        // chiudi gli occhi, e' solo un faking! :)
        float myPotenza;
        if (Altitude < AltTang)
            myPotenza = Potenza * (0.8f + (0.2f * (this.Altitude / AltTang)));
        else 
            myPotenza = Potenza * (1.0f - ((this.Altitude - AltTang) / 6000.0f));

        // Aggiunta resistenza attrito
        if (this.Velocita > 0.1f)
            Resistenza = (this.Velocita * this.Velocita * myDrag * 0.2f) + (2000 / Mathf.Abs(this.Velocita));
        else
            Resistenza = 0;

        // Set wheelsbrakes
        wheelFront.brakeTorque = CoefficienteWheelBrake * AirBrake;
        wheelLeft.brakeTorque = CoefficienteWheelBrake * AirBrake;
        wheelRight.brakeTorque = CoefficienteWheelBrake * AirBrake;

        // Formula: http://www.aviazionecivile.com/Aerodinamica-e-Meccanica-del-Volo.php
        Accelerazione = ((MaxPower * myPotenza) - Resistenza) / GetComponent<Rigidbody>().mass;
        // The force is relative, so VectorOut, set to up above, pushes along the aircraft's own up
        // axis.
        GetComponent<Rigidbody>().AddRelativeForce(VectorOut * Accelerazione * 2.5f, ForceMode.Acceleration);

        // This Velocita is signed local forward speed, so it is negative when rolling backward. It
        // replaces the value used by the steps above.
        this.Velocita = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z;

        // Example: Velocita 50 gives 2500 / 100000 = 0.025, inside the 0.01 to 0.2 clamp.
        GetComponent<Rigidbody>().drag = Mathf.Clamp(this.Velocita * this.Velocita / 100000.0f, 0.01f, 0.2f);
    }

    protected void UpdateInPonteVerticale()
    {
        // The aircraft is first moved by the carrier's velocity, so it rides along with the deck
        // before its own forces apply.
        transform.Translate(goCarrier.GetComponent<Rigidbody>().velocity * Time.deltaTime, Space.World);
        
        VectorOut = Vector3.up;
        Stallo = false;

        if (wheelTouchesTimeLeft < 0)
        {
            // No touches must be because Atterra() was called in Update instead of FixedUpdate
            if (wheelTouches == 0 && !Agganciato && Master.GameState == eGameState.PLAYING)
            {
                UpdateDecollo();
                return;
            }

            wheelTouchesTimeLeft = 0.3f;
            wheelTouches = 0;
        }
        else
            wheelTouchesTimeLeft -= Time.deltaTime;

        wingDxTrailRenderer.enabled = false;
        wingSxTrailRenderer.enabled = false;

        // Steering & Susp
        wheelFront.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1.0f - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));
        wheelLeft.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1.0f - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));
        wheelRight.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1.0f - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));

        // Unlike UpdateTerraVerticale, steering here uses the Rigidbody's total speed rather than
        // Velocita.
        if (Master.InputKeyboard && !Master.RemoteControlled)
            wheelFront.steerAngle = AsseH * (2.0f + 20.0f * Mathf.Max(0.0f, Easing.EaseIn((this.StallSpeed - this.GetComponent<Rigidbody>().velocity.magnitude) / this.StallSpeed, EasingType.Cubic)));
        else
            wheelFront.steerAngle = -Mathf.Clamp(InputManager.ActiveInputManager.YawNoSens / 40.0f, -1.0f, 1.0f) * (2.0f + 20.0f * Mathf.Max(0.0f, Easing.EaseIn((StallSpeed - GetComponent<Rigidbody>().velocity.magnitude) / StallSpeed, EasingType.Cubic)));
        goWheelMeshFront.transform.localEulerAngles = new Vector3(goWheelMeshFront.transform.localEulerAngles.x, wheelFront.steerAngle / 2, goWheelMeshFront.transform.localEulerAngles.z);


        // A pochi km/h la portanza e resistenza grazie ai flap conferiscono all'areo un gran calo di velocità!
        float myDrag = this.CoefficienteAerodinamica;

        // Giri motore / Altitudine da http://public.itworld.it/AdminFiles/acro/Original%20pdf%20-%20mnima/Lezione7/cap_9_rid1.htm
        // chiudi gli occhi, e' solo un faking! :)
        float myPotenza;
        if (Altitude < AltTang)
            myPotenza = Potenza * (0.8f + (0.2f * (this.Altitude / AltTang)));
        else 
            myPotenza = Potenza * (1.0f - ((this.Altitude - AltTang) / 6000.0f));

        // Aggiunta resistenza attrito
        if (this.Velocita > 0.1f)
            Resistenza = (this.Velocita * this.Velocita * myDrag * 0.2f) + (2000 / Mathf.Abs(this.Velocita));
        else
            Resistenza = 0;

        // Formula: http://www.aviazionecivile.com/Aerodinamica-e-Meccanica-del-Volo.php
        Accelerazione = ((MaxPower * myPotenza) - Resistenza) / GetComponent<Rigidbody>().mass;
        GetComponent<Rigidbody>().AddRelativeForce(VectorOut * Accelerazione * 2.5f, ForceMode.Acceleration);

        this.Velocita = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z;

        GetComponent<Rigidbody>().drag = Mathf.Clamp(this.Velocita * this.Velocita / 100000.0f, 0.01f, 0.2f);

        // Set wheelsbrakes
        wheelFront.brakeTorque = CoefficienteWheelBrake * AirBrake;
        wheelLeft.brakeTorque = CoefficienteWheelBrake * AirBrake;
        wheelRight.brakeTorque = CoefficienteWheelBrake * AirBrake;

        // Below 2 units per second the aircraft is marked APPONTATO, which keeps this routine
        // running while playing.
        if (GetComponent<Rigidbody>().velocity.magnitude < 2.0f)
        {
            Stato = eAereoState.APPONTATO;
        }

        // Below speed 1 the aircraft is pinned to the last localPosition recorded while it moved
        // faster, which stops slow creeping on the deck.
        if (GetComponent<Rigidbody>().velocity.magnitude < 1.0f)
            transform.localPosition = lastOnCarrierLocalPos;
        else
            lastOnCarrierLocalPos = transform.localPosition;
    }

    public override void SetVertical(bool Vertical)
    {
        // The change is applied later by the coroutine, so Vertical still holds the old value
        // right after this call returns.
        StartCoroutine(updateVertical(Vertical));
    }

    private IEnumerator updateVertical(bool Vertical)                   // Use this for exclusively physics code
    {
        yield return new WaitForFixedUpdate();

        this.Vertical = Vertical;

        if(Vertical)
        {
            verticalEngineAngleTo = 90.0f;

            // Entering vertical mode clears any stall and its alarm and sets drag to zero, so
            // UpdateVoloVerticale can ease drag from 0.
            if (Stallo)
            {
                Stallo = false;
                goAudioAlarm.GetComponent<AudioSource>().Stop();
            }

            GetComponent<Rigidbody>().drag = 0.0f;
            GetComponent<Rigidbody>().angularDrag = 0.5f;

            LowPassFilterFactor = 0.001f;
            // Both branches reset the low-pass filter to the current orientation and seed
            // TempRot.y with the current heading, so tilt control starts from the present attitude
            // instead of jumping.
            lowPassValueq = Quaternion.Euler(transform.eulerAngles);
            TempRot.y = transform.eulerAngles.y;
        }
        else
        {
            verticalEngineAngleTo = 0.0f;

            // Leaving vertical mode restores thrust direction from VectorTo, discarding any lean
            // built up in VectorOut.
            VectorOut = VectorTo;

            LowPassFilterFactor = 0.001f;
            lowPassValueq = Quaternion.Euler(transform.eulerAngles);
            TempRot.y = transform.eulerAngles.y;
        }
    }

    public override void InitReplay(ObjectFrame Frame)
    {
        base.InitReplay(Frame);

        // Frame must be an ObjectFrameAircraft. as yields null otherwise, and the reads below
        // would throw.
        ObjectFrameAircraft MyFrame = Frame as ObjectFrameAircraft;

        foreach (Transform TVerticalEngine in VerticalEngine)
            TVerticalEngine.localEulerAngles = new Vector3(MyFrame.EnginesAngle, 0, 0);

        foreach (Transform TVerticalEngineLidDx in VerticalEngineLidDx)
            TVerticalEngineLidDx.localEulerAngles = new Vector3(0, 0, MyFrame.EnginesAngle);

        foreach (Transform TVerticalEngineLidSx in VerticalEngineLidSx)
            TVerticalEngineLidSx.localEulerAngles = new Vector3(0, 0, -MyFrame.EnginesAngle);
    }

    public override void SetReplayFrame(ObjectFrame Frame)
    {
        base.SetReplayFrame(Frame);

        // Each replayed frame sets the three lid sets from the recorded angle, as InitReplay does.
        ObjectFrameAircraft MyFrame = Frame as ObjectFrameAircraft;

        foreach (Transform TVerticalEngine in VerticalEngine)
            TVerticalEngine.localEulerAngles = new Vector3(MyFrame.EnginesAngle, 0, 0);

        foreach (Transform TVerticalEngineLidDx in VerticalEngineLidDx)
            TVerticalEngineLidDx.localEulerAngles = new Vector3(0, 0, MyFrame.EnginesAngle);

        foreach (Transform TVerticalEngineLidSx in VerticalEngineLidSx)
            TVerticalEngineLidSx.localEulerAngles = new Vector3(0, 0, -MyFrame.EnginesAngle);

        goFan.transform.Rotate(0, (30.0f + 1500.0f * this.Potenza) * Time.deltaTime, 0);
    }

    public override ObjectFrame RecordReplayFrame()
    {
        // Depends on the base recorder returning an ObjectFrameAircraft so EnginesAngle can be
        // stored.
        ObjectFrameAircraft MyFrame = base.RecordReplayFrame() as ObjectFrameAircraft;

        MyFrame.EnginesAngle = verticalEngineAngle;

        return MyFrame;
    }

    public override void SetLancioPronto(int CarrierCatapultIndex)
    {
        // CarrierCatapultIndex is ignored. This aircraft always goes to the taxi-ready launch
        // setup instead of a catapult.
        SetLancioProntoTaxi();
        return;
    }

    protected override void UpdateAppontaggio()
    {
        // Touching the deck without the gear fully DOWN counts as a collision.
        if (LandingGearState != eGearState.DOWN)
            Collisione(string.Empty);
        else
        {
                PlaySkid();
                Stallo = false;
                goAudioAlarm.GetComponent<AudioSource>().Stop();

                wheelTouchesTimeLeft = 0.3f;

                // Touchdown switches straight to INPONTE and opens a fresh 0.3 second wheel-touch
                // window, which UpdateInPonteVerticale or UpdatePonte then uses.
                Stato = eAereoState.INPONTE;

                GetComponent<Rigidbody>().drag = 0.1f;
                GetComponent<Rigidbody>().angularDrag = 0.2f;
                // Velocity becomes relative to the carrier plus vspeed downward, so the aircraft
                // settles onto the moving deck.
                GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity - goCarrier.GetComponent<Rigidbody>().velocity + Vector3.down * vspeed;

                Level.ActiveLevel.LandingSpeed = Velocita;
                // Vertical landing speed is the size of Velocity projected on down, so it is
                // positive whether the aircraft was sinking or rising.
                Level.ActiveLevel.LandingVerticalSpeed = Vector3.Project(Velocity, Vector3.down).magnitude;
        }
    }

}
