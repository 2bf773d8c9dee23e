/*
 * Flies the player's aircraft as a state machine on Stato. Each FixedUpdate applies gusts, input,
 * power, fuel and the gear timer, runs the one Update method that matches the state, and then
 * derives Velocity, Velocita and g from how far the transform moved. The ground, deck and catapult
 * states share the wheel code in Ground. Wheel contacts reported through Atterraggio turn flight
 * into a runway landing, a carrier landing or ditching, and Crash ends the level two seconds
 * later. On a carrier the aircraft is moved by the carrier's velocity, not parented to it. Replay
 * copies the same fields into and out of ObjectFrameAircraft.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Player aircraft: state machine on Stato, flight model, fuel, gear/flaps, carrier operations and replay.
/// Child objects looked up by name when the prefab leaves the field empty: see Awake.
/// </summary>
public class Aircraft : ReplayObject
{
    /// <summary>
    /// Start replaces this value with ground or flight depending on the start speed.
    /// </summary>
    public eAereoState Stato = eAereoState.ATERRA;
    public bool NoLoop;
    public bool ControlsDisabled;

    // Controls
    public float AsseH, AsseV;
    public Vector3 TempRot, IphoneAccFiltered;
    public float LowPassFilterFactor = 0.001f;
    public Quaternion lowPassValueq = Quaternion.identity;
    public float SpeedFactorH = 1f, SpeedFactorV = 1f;
    /// <summary>
    /// deltaX and deltaY are the current gust, and raffica is the seconds left in it. deltaXX and
    /// deltaYY add the gust up every step and are cleared every 5 s.
    /// </summary>
    public float deltaX, deltaY, deltaXX, deltaYY, raffica, resetTime;
    public float rafficaDuration = 3f, rafficaStrength = 0.01f;

    // Flight model
    public float MaxPower = 100000f, MaxSpeed = 300f, StallSpeed = 70f, CoefficienteAerodinamica = 1f;
    /// <summary>
    /// CoefficientePortanzaFlap is set by SetFlaps. AltTang is the altitude where thrust peaks in
    /// PotenzaQuota.
    /// </summary>
    public float CoefficientePortanzaFlap, CoefficienteWheelBrake = 5000f, StableFlight = 80f, AltTang = 3000f;
    /// <summary>
    /// Potenza is power from 0 to 1. The other three are the last values worked out by Fly or
    /// Ground.
    /// </summary>
    public float Potenza, Portanza, Resistenza, Accelerazione;
    public Vector3 VectorOut, VectorTo;
    public bool Vertical;
    /// <summary>
    /// Forward speed in m/s. On the ground Ground keeps its sign, so it is negative while rolling
    /// backwards.
    /// </summary>
    public float Velocita;
    public Vector3 Velocity, lastPosition, Accel, accelChangeVel, acceleration, gForce;
    public float g;
    /// <summary>
    /// Sampled every AltitudeUpdateInterval seconds in FixedUpdate. The ground, deck and catapult
    /// states force it to 2.
    /// </summary>
    public float Altitude, altitudeTimeLeft, AltitudeUpdateInterval = 0.2f;
    public bool Stallo;
    public float vspeed;
    public Vector3 wind, windTo, windCurrent;

    // Airbrake, fuel, engines, JATO
    public float AirBrake;
    /// <summary>
    /// Fuel burns Potenza × dt × FuelBurnFactor per step, so 5000 lasts 5000 s at full power.
    /// </summary>
    public float FuelLeft, FuelBurnFactor = 1f, InitialFuel = 5000f;
    public float JATOPower, MaxJATOPower;
    public EnginesManager goEngineManager;

    // Gear, flaps, wings, hook
    public eGearState LandingGearState = eGearState.DOWN;
    public float timeGearLeft, GearTime = 4f;
    public float Flaps;
    public eGearState WingsState = eGearState.UP;
    public float WingsAngle;
    public bool AileronRudder;
    public GameObject goAileronLeft, goAileronRight, goTailLeft, goTailRight;
    public Transform WingLeft, WingRight;
    public bool HookEnabled = true;
    public bool Agganciato;
    public int WireNumber;
    public Transform Wire;
    public GameObject goHook, goRefuel;

    // Wheels and ground
    public WheelCollider wheelFront, wheelLeft, wheelRight;
    public GameObject goWheelMeshFront;
    /// <summary>
    /// Contacts counted in the current 0.3 s window that Ground watches to detect a lift-off.
    /// </summary>
    public int wheelTouches;
    public float wheelTouchesTimeLeft;
    /// <summary>
    /// The deck spot in the carrier's local space, kept so a slow or parked aircraft can be put
    /// back there as the carrier moves.
    /// </summary>
    public Vector3 lastOnCarrierLocalPos;
    public Collider AircraftOver;
    public Dictionary<int, Collider> AircraftOverList = new Dictionary<int, Collider>();
    /// <summary>
    /// Where the aircraft landed. It stays empty until a touchdown and is cleared on take-off.
    /// </summary>
    public string AtterratoIn = string.Empty;

    // Carrier
    public GameObject goCarrier, goCarrierShip;

    // Audio and effects
    public GameObject goAudioFlaps, goAudioTurbina, goAudioAlarm, goAudioSkid;
    public GameObject goBurnDx, goBurnSx, goSplash, goExplosion;
    public float BurnsLenght = 0.3f;
    public TrailRenderer wingDxTrailRenderer, wingSxTrailRenderer;

    /// <summary>
    /// Set on a runway touchdown and cleared on take-off. UpdateTerra needs it before it moves to
    /// the base or hangar states.
    /// </summary>
    private bool landed;
    /// <summary>
    /// catapultAccel comes from the chosen catapult. catapultRun is the distance run since
    /// SetLancioPronto.
    /// </summary>
    private float catapultAccel, catapultRun;
    /// <summary>
    /// Looked up by name the first time CheckRefuel runs without one.
    /// </summary>
    private GameObject refuelTarget;

    /// <summary>
    /// Fills only the references the prefab left empty, by name among all children including
    /// inactive ones. Wire falls back to the aircraft's own transform.
    /// </summary>
    protected virtual void Awake()
    {
        if (goAudioFlaps == null) goAudioFlaps = Child("AudioFlaps");
        if (goAudioTurbina == null) goAudioTurbina = Child("AudioTurbina");
        if (goAudioAlarm == null) goAudioAlarm = Child("AudioAlarm");
        if (goAudioSkid == null) goAudioSkid = Child("AudioSkid");
        if (goBurnDx == null) goBurnDx = Child("BurnDx");
        if (goBurnSx == null) goBurnSx = Child("BurnSx");
        if (goSplash == null) goSplash = Child("Splash");
        if (goExplosion == null) goExplosion = Child("Explosion");
        if (goHook == null) goHook = Child("Hook");
        if (goRefuel == null) goRefuel = Child("Refuel");
        if (goWheelMeshFront == null) goWheelMeshFront = Child("WheelMeshFront");
        if (wheelFront == null && Child("WheelFront") != null) wheelFront = Child("WheelFront").GetComponent<WheelCollider>();
        if (wheelLeft == null && Child("WheelLeft") != null) wheelLeft = Child("WheelLeft").GetComponent<WheelCollider>();
        if (wheelRight == null && Child("WheelRight") != null) wheelRight = Child("WheelRight").GetComponent<WheelCollider>();
        if (wingDxTrailRenderer == null && Child("TrailDx") != null) wingDxTrailRenderer = Child("TrailDx").GetComponent<TrailRenderer>();
        if (wingSxTrailRenderer == null && Child("TrailSx") != null) wingSxTrailRenderer = Child("TrailSx").GetComponent<TrailRenderer>();
        if (Wire == null && Child("Wire") != null) Wire = Child("Wire").transform;
        if (goEngineManager == null) goEngineManager = GetComponentInChildren<EnginesManager>();
        if (Wire == null) Wire = transform;
    }

    /// <summary>
    /// Walks the whole hierarchy, this object and inactive children included, and returns the first
    /// name that matches.
    /// </summary>
    private GameObject Child(string childName)
    {
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
            if (t.name == childName) return t.gameObject;
        return null;
    }

    protected override void Start()
    {
        base.Start();
        // Paired with the removal in OnDestroy, so a destroyed aircraft gets no more pause events.
        Master.PausedChanged += OnPausedChanged;
        // A level must be active here. The carrier is taken from it, and its ship from the Carrier
        // component unless the prefab already set one.
        if (Level.ActiveLevel.ActiveCarrier != null)
        {
            goCarrier = Level.ActiveLevel.ActiveCarrier;
            Carrier carrier = goCarrier.GetComponent<Carrier>();
            if (goCarrierShip == null && carrier != null) goCarrierShip = carrier.CarrierShip;
        }
        // A fuel value of zero or less set on the prefab means full tanks.
        if (FuelLeft <= 0) FuelLeft = InitialFuel;
        SetFlaps(Flaps);
        // The level gives the start speed: moving means a start in the air, otherwise on the ground with the gear down.
        if (Velocita > 0)
            Stato = eAereoState.INVOLO;
        else
        {
            Stato = eAereoState.ATERRA;
            LandingGearState = eGearState.DOWN;
        }
        // Turns the wheel colliders on or off to match the chosen gear state.
        if (LandingGearState == eGearState.DOWN) GearDown(); else GearUp();
        // lastPosition is set one fixed step back along the rigidbody velocity, so the first
        // computed Velocity equals that velocity instead of a jump.
        lastPosition = transform.position - GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime;
        Velocity = GetComponent<Rigidbody>().velocity;
        TempRot.y = transform.eulerAngles.y;
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.InitializeInputGUI((int)LandingGearState, Potenza);
        Sound(goAudioTurbina, true);
    }

    protected virtual void OnDestroy()
    {
        Master.PausedChanged -= OnPausedChanged;
    }

    protected virtual void FixedUpdate()
    {
        // Nothing runs during the intro: no gusts, fuel burn or motion.
        if (Master.GameState == eGameState.INTRO)
            return;

        if (raffica > 0)
            raffica -= Time.deltaTime;
        else
        {
            // A new gust lasts 0 to rafficaDuration seconds, with offsets within ±rafficaStrength:
            // at most ±0.01 per axis by default.
            raffica = Random.Range(0, 1.0f) * rafficaDuration;
            deltaX = Random.Range(-1, 1.0f) * rafficaStrength;
            deltaY = Random.Range(-1, 1.0f) * rafficaStrength;
        }
        if (resetTime <= 0)
        {
            // The sums grow by one gust offset per step for 5 s. At 50 steps a second that is 250
            // steps, so at most ±2.5 at strength 0.01.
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

        // The keyboard path. The tilt path in UpdateVolo has the opposite condition, so only one
        // of them drives the stick.
        if (Master.GameState == eGameState.PLAYING && !ControlsDisabled && Master.InputKeyboard && !Master.RemoteControlled)
        {
            AsseH = Input.GetAxis("Horizontal") + deltaX;
            AsseV = Input.GetAxis("Vertical") + deltaY;
            SetTail();
        }

        SetAirbrake();
        // Power is read from the input manager every step. SetPotenza forces it to zero once the
        // fuel is gone.
        SetPotenza(InputManager.ActiveInputManager.Potenza);

        if (FuelLeft > 0)
            FuelLeft -= Potenza * Time.deltaTime * FuelBurnFactor;
        else if (FuelLeft < 0)
        {
            FuelLeft = 0;
            Sound(goAudioTurbina, false);
        }

        if (LandingGearState == eGearState.TODOWN || LandingGearState == eGearState.TOUP)
        {
            timeGearLeft -= Time.deltaTime;
            // When the timer runs out the gear completes its travel and the wheel colliders are
            // switched.
            if (timeGearLeft < 0)
            {
                if (LandingGearState == eGearState.TODOWN) GearDown(); else GearUp();
            }
        }

        Rigidbody rb = GetComponent<Rigidbody>();
        // Outside play, a crashed aircraft keeps its crash update and one resting on deck is left
        // alone. Any other state is held in place.
        if (Master.GameState != eGameState.PLAYING)
        {
            switch (Stato)
            {
                case eAereoState.APPONTATO:
                    break;
                case eAereoState.ESPLOSO:
                case eAereoState.COLLISIONETERRA:
                    UpdateEsploso();
                    Altitude = 0;
                    break;
                default:
                    // Holds the aircraft still: velocity cleared and gravity cancelled.
                    if (!rb.isKinematic)
                        rb.velocity = Vector3.zero;
                    rb.AddForce(0, 9.81f, 0, ForceMode.Acceleration);
                    break;
            }
        }
        else
        {
            if (altitudeTimeLeft <= 0)
            {
                altitudeTimeLeft = AltitudeUpdateInterval;
                Altitude = transform.position.y;
                RaycastHit hit;
                // The ray starts 2 m below the aircraft so it misses its own colliders, and it
                // hits only layer 15. Ground below sea level counts as 0. With no hit, Altitude is
                // the height y.
                if (Physics.Raycast(new Ray(transform.position + Vector3.down * 2.0f, Vector3.down), out hit, 10000, 1 << 15))
                    Altitude = transform.position.y - Mathf.Max(0.0f, hit.point.y);
            }
            else
                altitudeTimeLeft -= Time.deltaTime;

            // The burner flames flicker only above 90% power and never in vertical flight.
            if (!Vertical && Potenza > 0.9f)
            {
                Burn(goBurnDx);
                Burn(goBurnSx);
            }

            // Exactly one update method runs per step. The ground, deck and catapult states force
            // Altitude to 2 before it runs.
            switch (Stato)
            {
                case eAereoState.INVOLO:
                    if (!Level.ActiveLevel.MapMode) UpdateVolo(); else UpdateAutoPilot();
                    break;
                case eAereoState.DECOLLO: UpdateDecollo(); break;
                case eAereoState.APPONTAGGIO: UpdateAppontaggio(); break;
                case eAereoState.ATTERRAGGIO: UpdateAtterraggio(); break;
                case eAereoState.AMMARAGGIO: UpdateAmmaraggio(); break;
                case eAereoState.ATERRA:
                case eAereoState.ATTERRATOBASE:
                case eAereoState.ATTERRATOHANGAR:
                    Altitude = 2.0f;
                    UpdateTerra();
                    break;
                case eAereoState.INPONTE:
                case eAereoState.APPONTATO:
                    Altitude = 2.0f;
                    UpdatePonte();
                    break;
                case eAereoState.LANCIO:
                    Altitude = 2.0f;
                    UpdateLancio();
                    break;
                case eAereoState.LANCIOPRONTO:
                    Altitude = 2.0f;
                    FollowCarrier(true);
                    break;
                case eAereoState.REFUELING: UpdateRefueling(); break;
                case eAereoState.ESPLOSO:
                case eAereoState.COLLISIONETERRA:
                    UpdateEsploso();
                    Altitude = 0;
                    break;
            }
        }

        // Velocity from the position change, so moves made through the transform count too.
        Vector3 LastVelocity = Velocity;
        // Refuelling keeps the forward speed it already had, so Velocita is not recomputed in that
        // state.
        Velocity = (transform.position - lastPosition) / Time.deltaTime;
        if (Stato != eAereoState.REFUELING)
            Velocita = Vector3.Project(Velocity, transform.forward).magnitude;
        // Accel is smoothed with SmoothDamp. The acceleration used for g eases toward the raw
        // value at a rate of 2 per second.
        Accel = Vector3.SmoothDamp(Accel, (Velocity - LastVelocity) / Time.deltaTime, ref accelChangeVel, Time.deltaTime * 10.0f, 400.0f);
        acceleration = Vector3.Lerp(acceleration, (Velocity - LastVelocity) / Time.deltaTime, Time.deltaTime * 2.0f);
        gForce = transform.InverseTransformDirection(acceleration);
        g = Mathf.Abs(gForce.y / 9.81f);
        // g readings above 20 are reported as 0.
        if (g > 20)
            g = 0;
        lastPosition = transform.position;
    }

    private void Burn(GameObject burn)
    {
        if (burn == null) return;
        // Scales the flame randomly between BurnsLenght and 0.05 more, and spins it, so it
        // flickers every step.
        burn.transform.localScale = new Vector3(Random.Range(BurnsLenght, BurnsLenght + 0.05f), 1.5f, Random.Range(BurnsLenght, BurnsLenght + 0.05f));
        burn.transform.Rotate(new Vector3(0, Random.Range(0, 360), 0));
    }

    private static void Sound(GameObject go, bool play)
    {
        AudioSource a = go != null ? go.GetComponent<AudioSource>() : null;
        // Acts only on a change, so calling it every step does not restart the sound.
        if (a == null || a.isPlaying == play) return;
        if (play) a.Play(); else a.Stop();
    }

    private static void PauseSound(GameObject go, bool paused)
    {
        AudioSource a = go != null ? go.GetComponent<AudioSource>() : null;
        if (a == null) return;
        if (paused) a.Pause(); else a.UnPause();
    }

    private void Trails(bool on)
    {
        if (wingDxTrailRenderer != null) wingDxTrailRenderer.enabled = on;
        if (wingSxTrailRenderer != null) wingSxTrailRenderer.enabled = on;
    }

    // Engine power against altitude: 80% at sea level, 100% at AltTang, none 6000 m above it.
    private float PotenzaQuota()
    {
        if (Altitude < AltTang)
            return Potenza * (0.8f + 0.2f * Altitude / AltTang);
        return Potenza * (1.0f - (Altitude - AltTang) / 6000.0f);
    }

    // Lift as an acceleration: full above 1.4 x StallSpeed, zero at StallSpeed.
    private float CalcPortanza()
    {
        float cosenoia = Mathf.Cos(transform.eulerAngles.x * Mathf.Deg2Rad) * Mathf.Cos(transform.eulerAngles.z * Mathf.Deg2Rad);
        if (Velocita > 0 && Velocita >= StallSpeed * 1.4f)
            return 9.81f + CoefficientePortanzaFlap;
        return (9.81f + CoefficientePortanzaFlap) * ((Mathf.Max(0, Velocita) - StallSpeed) / (StallSpeed * 0.4f)) * (1.0f - cosenoia * 0.1f);
    }

    protected void UpdateVolo()
    {
        if (Master.GameState == eGameState.PLAYING && !ControlsDisabled && !(Master.InputKeyboard && !Master.RemoteControlled))
        {
            // Tilt: 15 degrees of device tilt is a full stick.
            IphoneAccFiltered = InputManager.ActiveInputManager.PitchYaw / 2;
            // A bank of 45 halves the pitch input, and a bank of 90 cancels it. A filtered pitch
            // of 7.5 becomes AsseV 0.5.
            TempRot.z = IphoneAccFiltered.z + deltaXX;
            TempRot.x = (IphoneAccFiltered.x + deltaYY) * (1 - Mathf.Abs(IphoneAccFiltered.z / 90));
            AsseV = Mathf.Clamp(TempRot.x / 15, -1.0f, 1.0f);
            AsseH = Mathf.Clamp(-TempRot.z / 15, -1.0f, 1.0f);
            SetTail();
        }
        Fly(true);
        CheckRefuel();
    }

    // Rotation from the stick, then thrust, drag and lift.
    private void Fly(bool steer)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        Trails(g > 2);
        if (steer)
        {
            // The controls bite with the airspeed, so a stalled aircraft sinking nose-high can still lower its nose.
            float control = Mathf.Clamp01(rb.velocity.magnitude / StallSpeed);
            float roll = transform.eulerAngles.z * Mathf.Deg2Rad;
            float yaw = (-Mathf.Sin(roll) * 20 + InputManager.ActiveInputManager.Rudder * 10) * control;
            transform.Rotate(AsseV * 45 * SpeedFactorV * control * Time.deltaTime, 0, -AsseH * 90 * SpeedFactorH * control * Time.deltaTime, Space.Self);
            transform.Rotate(0, yaw * Time.deltaTime, 0, Space.World);
            if (NoLoop)
            {
                Vector3 e = transform.localEulerAngles;
                // DeltaAngle turns 0..360 into -180..180, so pitch is held within ±60 and roll
                // within ±80 without ever looping.
                transform.localEulerAngles = new Vector3(Mathf.Clamp(Mathf.DeltaAngle(0, e.x), -60, 60), e.y, Mathf.Clamp(Mathf.DeltaAngle(0, e.z), -80, 80));
            }
        }
        // Physics spin is cleared so that the transform rotations above are the only rotation.
        rb.angularVelocity = Vector3.zero;

        float myDrag = CoefficienteAerodinamica + 35.0f * AirBrake;
        if (LandingGearState == eGearState.DOWN)
            myDrag += 4.0f;
        float v = rb.velocity.magnitude;
        // Drag grows with v² × (base + 35 × airbrake + 4 with the gear down), plus mass / 2 / v.
        // Below 0.1 m/s it is zero, which avoids dividing by v.
        Resistenza = v > 0.1f ? v * v * myDrag + rb.mass / 2 / v : 0;
        Accelerazione = (MaxPower * PotenzaQuota() + JATOPower - Resistenza) / rb.mass;
        rb.AddRelativeForce(Vector3.forward * Accelerazione, ForceMode.Acceleration);

        Portanza = CalcPortanza();
        rb.AddForce(transform.up * Mathf.Max(0, Portanza), ForceMode.Acceleration);
        TurnPathToNose(rb);
        // Rigidbody drag is zeroed because Resistenza already models it. The ground states set
        // their own drag.
        rb.drag = 0;

        bool stall = Velocita < StallSpeed;
        // The alarm switches only when the stall state changes.
        if (stall != Stallo)
        {
            Stallo = stall;
            Sound(goAudioAlarm, stall);
        }

        // Below 50 m only a tenth of the wind applies. windCurrent eases toward the target at a
        // rate of 1 per second.
        windTo = Altitude > 50 ? wind : wind / 10.0f;
        windCurrent = Vector3.Lerp(windCurrent, windTo, Time.deltaTime);
        transform.position += windCurrent * Time.deltaTime;
    }

    // The airflow turns the velocity toward the nose; below the stall speed there is no lift and nothing turns it.
    private void TurnPathToNose(Rigidbody rb)
    {
        if (Velocita >= StallSpeed)
            rb.velocity = Vector3.Lerp(rb.velocity, transform.forward * rb.velocity.magnitude, Time.deltaTime * 2);
    }

    // Map mode: wings and nose held level.
    protected void UpdateAutoPilot()
    {
        // A 15 degree error gives full stick against it. With a nose-down euler x of 10, AsseV is
        // about -0.67, which Fly turns into a nose-up rotation.
        AsseV = -Mathf.Clamp(Mathf.DeltaAngle(0, transform.eulerAngles.x) / 15, -1, 1);
        AsseH = Mathf.Clamp(Mathf.DeltaAngle(0, transform.eulerAngles.z) / 15, -1, 1);
        Fly(true);
    }

    protected void UpdateDecollo()
    {
        // Entering take-off clears the landing flags and the hook, and restores low angular drag
        // after the touchdown values.
        if (Stato != eAereoState.DECOLLO)
        {
            Stato = eAereoState.DECOLLO;
            landed = false;
            AtterratoIn = string.Empty;
            Agganciato = false;
            GetComponent<Rigidbody>().angularDrag = 0.05f;
        }
        if (Vertical && (this is Aircraft_F35 || this is Aircraft_HAR)) SendMessage("UpdateVoloVerticale"); else UpdateVolo();   // a vertical lift-off rises on the aircraft's own hover thrust
        // Above 10 m the aircraft counts as flying.
        if (Altitude > 10)
            Stato = eAereoState.INVOLO;
    }

    protected void UpdateAtterraggio()
    {
        // A touchdown without the gear fully down is a crash.
        if (LandingGearState != eGearState.DOWN)
        {
            Collisione(string.Empty);
            return;
        }
        Touchdown(eAereoState.ATERRA);
        landed = true;
        Collider over = AircraftOver;
        TargetTag tag = over != null ? over.GetComponentInParent<TargetTag>() : null;
        // The landing place is the nearest TargetTag's name, or else the root name of the collider
        // underneath.
        AtterratoIn = tag != null ? tag.Name : over != null ? over.transform.root.name : string.Empty;
    }

    protected virtual void UpdateAppontaggio()
    {
        if (LandingGearState != eGearState.DOWN)
            Collisione(string.Empty);
        else
        {
            Touchdown(eAereoState.INPONTE);
            Rigidbody rb = GetComponent<Rigidbody>();
            // The carrier's velocity is taken out because FollowCarrier moves the aircraft along
            // with the carrier. Subtracting vspeed pushes it down onto the deck.
            rb.velocity = rb.velocity - CarrierVelocity() + Vector3.down * vspeed;
            lastOnCarrierLocalPos = goCarrier.transform.InverseTransformPoint(transform.position);
            AtterratoIn = goCarrier.name;
        }
    }

    private void Touchdown(eAereoState next)
    {
        PlaySkid();
        Stallo = false;
        Sound(goAudioAlarm, false);
        // Gives Ground a 0.3 s window of wheel contacts before it checks for a lift-off.
        wheelTouchesTimeLeft = 0.3f;
        Stato = next;
        GetComponent<Rigidbody>().drag = 0.1f;
        GetComponent<Rigidbody>().angularDrag = 0.2f;
        // The level gets the forward speed and the sink speed at the moment of contact.
        Level.ActiveLevel.LandingSpeed = Velocita;
        Level.ActiveLevel.LandingVerticalSpeed = Vector3.Project(Velocity, Vector3.down).magnitude;
    }

    // Ditching ends the flight.
    protected void UpdateAmmaraggio()
    {
        Collisione("Ocean");
    }

    protected void UpdateTerra()
    {
        // Ground returns true after it has switched to take-off, and then this update stops.
        if (Ground())
            return;
        Rigidbody rb = GetComponent<Rigidbody>();
        // Ground roll: thrust along the nose; lift lets the wheels go and the stick rotates the nose near take-off speed.
        Portanza = CalcPortanza();
        rb.AddForce(transform.up * Mathf.Max(0, Portanza), ForceMode.Acceleration);
        // Above 0.8 × StallSpeed (56 m/s for 70) the stick raises the nose at up to 10°/s about
        // the midpoint of the main wheels. Min(0, ...) lets it raise the nose only.
        if (Velocita > StallSpeed * 0.8f && wheelLeft != null && wheelRight != null)   // the nose rises about the main wheels
            transform.RotateAround((wheelLeft.transform.position + wheelRight.transform.position) / 2, transform.right, Mathf.Min(0, AsseV) * 10 * Time.deltaTime);
        TurnPathToNose(rb);   // as in flight, also on the ground roll
        // Below 2 m/s a landed aircraft ends in the hangar state or the base state. It returns to
        // ATERRA only above 3 m/s, so speeds between the two do not make it flip back and forth.
        if (Mathf.Abs(Velocita) < 2)
        {
            string over = AircraftOver != null ? AircraftOver.name : string.Empty;
            if (Stato == eAereoState.ATERRA && landed && over == "over_stradahangar")
                Stato = eAereoState.ATTERRATOHANGAR;
            else if (Stato == eAereoState.ATERRA && landed && !string.IsNullOrEmpty(AtterratoIn))
                Stato = eAereoState.ATTERRATOBASE;
        }
        else if (Mathf.Abs(Velocita) > 3 && Stato != eAereoState.ATERRA)
            Stato = eAereoState.ATERRA;
    }

    // Shared ground part: wheel-contact watch, steering, brakes, thrust and drag. True when the aircraft left the ground.
    private bool Ground()
    {
        Stallo = false;
        Sound(goAudioAlarm, false);
        // Every 0.3 s, a window with no wheel contact while playing and not hooked means lift-off.
        // Otherwise the count restarts.
        if (wheelTouchesTimeLeft < 0)
        {
            if (wheelTouches == 0 && !Agganciato && Master.GameState == eGameState.PLAYING)
            {
                UpdateDecollo();
                return true;
            }
            wheelTouchesTimeLeft = 0.3f;
            wheelTouches = 0;
        }
        else
            wheelTouchesTimeLeft -= Time.deltaTime;
        Trails(false);

        Rigidbody rb = GetComponent<Rigidbody>();
        // Steering lock is never below 2 degrees and widens as the aircraft slows below
        // StallSpeed, up to about 22 at rest.
        float steer = 2.0f + 20.0f * Mathf.Max(0.0f, Easing.EaseIn((StallSpeed - Velocita) / StallSpeed, EasingType.Cubic));
        // For touch control, YawNoSens of ±40 gives full lock.
        float angle = Master.InputKeyboard && !Master.RemoteControlled ? AsseH * steer : -Mathf.Clamp(InputManager.ActiveInputManager.YawNoSens / 40.0f, -1.0f, 1.0f) * steer;
        foreach (WheelCollider w in new[] { wheelFront, wheelLeft, wheelRight })
        {
            if (w == null) continue;
            // The suspension length jitters by up to 3 cm, more as speed and the gust sums grow.
            w.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1.0f - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));
            // Full airbrake gives a brake torque of CoefficienteWheelBrake, which is 5000 by
            // default.
            w.brakeTorque = CoefficienteWheelBrake * AirBrake;
        }
        if (wheelFront != null)
            wheelFront.steerAngle = angle;
        if (goWheelMeshFront != null)
            goWheelMeshFront.transform.localEulerAngles = new Vector3(goWheelMeshFront.transform.localEulerAngles.x, angle / 2, goWheelMeshFront.transform.localEulerAngles.z);

        Resistenza = Velocita > 0.1f ? Velocita * Velocita * CoefficienteAerodinamica * 0.2f + 2000 / Mathf.Abs(Velocita) : 0;
        Accelerazione = (MaxPower * PotenzaQuota() + JATOPower - Resistenza) / rb.mass;
        // Ground thrust is applied at 2.5 times the computed acceleration.
        rb.AddRelativeForce(Vector3.forward * Accelerazione * 2.5f, ForceMode.Acceleration);
        Velocita = transform.InverseTransformDirection(rb.velocity).z;
        // Rolling drag is V² / 100000, clamped between 0.01 and 0.2. At 100 m/s it is 0.1.
        rb.drag = Mathf.Clamp(Velocita * Velocita / 100000.0f, 0.01f, 0.2f);
        return false;
    }

    protected void UpdatePonte()
    {
        // Moves with the carrier first, so the checks below see the position for this step.
        FollowCarrier(false);
        if (Ground())
            return;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (Velocita > StallSpeed * 0.8f)
            transform.Rotate(Mathf.Min(0, AsseV) * 10 * Time.deltaTime, 0, 0, Space.Self);
        if (rb.velocity.magnitude < 2.0f)
            Stato = eAereoState.APPONTATO;
        // Slow on deck: pinned to the spot on the carrier.
        if (rb.velocity.magnitude < 1.0f)
        {
            transform.position = goCarrier.transform.TransformPoint(lastOnCarrierLocalPos);
            if (Agganciato) rb.velocity = Vector3.zero;   // the wire holds a stopped aircraft
        }
        else
            lastOnCarrierLocalPos = goCarrier.transform.InverseTransformPoint(transform.position);
    }

    // The aircraft is not a child of the carrier: it is carried along by the carrier's velocity.
    private void FollowCarrier(bool pin)
    {
        if (goCarrier == null) return;
        if (pin)
        {
            // Zeroing the velocity and setting lastPosition one step behind makes the computed
            // Velocity equal the carrier's velocity.
            transform.position = goCarrier.transform.TransformPoint(lastOnCarrierLocalPos);
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            lastPosition = transform.position - CarrierVelocity() * Time.deltaTime;
        }
        else
            transform.Translate(CarrierVelocity() * Time.deltaTime, Space.World);
    }

    private Vector3 CarrierVelocity()
    {
        Rigidbody crb = goCarrier != null ? goCarrier.GetComponent<Rigidbody>() : null;
        return crb != null ? crb.velocity : Vector3.zero;
    }

    // Catapult: the shuttle pulls at the catapult's acceleration up to 1.15 x StallSpeed, then the aircraft is on its own.
    protected void UpdateLancio()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        transform.Translate(CarrierVelocity() * Time.deltaTime, Space.World);
        // Velocity is kept relative to the deck while the carrier's motion is applied by
        // translation. At launch the carrier's velocity is added back so the aircraft leaves at
        // ground speed.
        rb.velocity += transform.forward * catapultAccel * Time.deltaTime;
        catapultRun += rb.velocity.magnitude * Time.deltaTime;
        Accelerazione = catapultAccel;
        Velocita = rb.velocity.magnitude;
        // The launch ends at 1.15 × StallSpeed: 80.5 m/s for 70.
        if (rb.velocity.magnitude >= StallSpeed * 1.15f)
        {
            rb.velocity += CarrierVelocity();
            UpdateDecollo();
        }
    }

    private void CheckRefuel()
    {
        if (refuelTarget == null)
            refuelTarget = GameObject.Find("WR");
        // Joining needs 30 m and leaving needs 50 m, so the state does not flip at the edge.
        if (refuelTarget != null && Vector3.Distance(transform.position, refuelTarget.transform.position) < 30)
            Stato = eAereoState.REFUELING;
    }

    // Hooked to the tanker: flies on and the tanks fill up in 20 s.
    protected void UpdateRefueling()
    {
        Fly(true);
        // Fills InitialFuel / 20 per second: 250 per second for 5000.
        FuelLeft = Mathf.Min(InitialFuel, FuelLeft + InitialFuel / 20 * Time.deltaTime);
        if (refuelTarget == null || Vector3.Distance(transform.position, refuelTarget.transform.position) > 50 || FuelLeft >= InitialFuel)
            Stato = eAereoState.INVOLO;
    }

    protected void UpdateEsploso()
    {
        Trails(false);
        GetComponent<Rigidbody>().drag = 0.5f;
        if (goSplash != null && goSplash.GetComponent<ParticleEmitter>() != null)
        {
            goSplash.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            // The splash sits at sea level under the aircraft and emits only while it moves faster
            // than 2 m/s at or below y 0.
            goSplash.GetComponent<ParticleEmitter>().emit = Velocity.magnitude > 2 && transform.position.y <= 0;
        }
    }

    // From Wheel.Update, every frame a wheel touches the ground.
    public void Atterraggio(Collider c)
    {
        // Every contact counts toward Ground's take-off watch. The state changes only from flight
        // or take-off while playing.
        wheelTouches++;
        if (Master.GameState != eGameState.PLAYING || (Stato != eAereoState.INVOLO && Stato != eAereoState.DECOLLO))
            return;
        if (c != null && c.name == "Ocean")
            Stato = eAereoState.AMMARAGGIO;
        else if (goCarrier != null && c != null && c.transform.IsChildOf(goCarrier.transform))
            Stato = eAereoState.APPONTAGGIO;
        else
            Stato = eAereoState.ATTERRAGGIO;
    }

    public void Collisione(string name)
    {
        Crash(eAereoState.ESPLOSO);
    }

    public void CollisioneTerra()
    {
        Crash(eAereoState.COLLISIONETERRA);
    }

    private void Crash(eAereoState state)
    {
        // Only the first crash counts. Later crash calls change nothing.
        if (Stato == eAereoState.ESPLOSO || Stato == eAereoState.COLLISIONETERRA)
            return;
        Stato = state;
        Stallo = false;
        Sound(goAudioAlarm, false);
        Sound(goAudioTurbina, false);
        Trails(false);
        Agganciato = false;
        if (goExplosion != null) goExplosion.SetActive(true);
        AddPendingReplayEvents("explosion");
        // Invoke finds the method by its name, so CrashGameOver must keep that name.
        Invoke("CrashGameOver", 2f);
    }

    private void CrashGameOver()
    {
        Level.ActiveLevel.GameOver("msg_crash");
    }

    protected void SetTail()
    {
        // Ailerons move ±20 degrees with AsseH unless AileronRudder is set. The tail pitches ±15
        // with AsseV.
        float aileron = AileronRudder ? 0 : AsseH * 20;
        if (goAileronLeft != null) goAileronLeft.transform.localEulerAngles = new Vector3(aileron, goAileronLeft.transform.localEulerAngles.y, goAileronLeft.transform.localEulerAngles.z);
        if (goAileronRight != null) goAileronRight.transform.localEulerAngles = new Vector3(-aileron, goAileronRight.transform.localEulerAngles.y, goAileronRight.transform.localEulerAngles.z);
        // With swept wings the tail surfaces also roll.
        float roll = AileronRudder ? AsseH * 10 : 0;
        if (goTailLeft != null) goTailLeft.transform.localEulerAngles = new Vector3(AsseV * 15 + roll, goTailLeft.transform.localEulerAngles.y, goTailLeft.transform.localEulerAngles.z);
        if (goTailRight != null) goTailRight.transform.localEulerAngles = new Vector3(AsseV * 15 - roll, goTailRight.transform.localEulerAngles.y, goTailRight.transform.localEulerAngles.z);
    }

    protected void SetAirbrake()
    {
        // The airbrake eases toward the input at a rate of 2 per second instead of jumping.
        AirBrake = Mathf.Lerp(AirBrake, InputManager.ActiveInputManager.Airbrake, Time.deltaTime * 2);
    }

    // No fuel, no thrust.
    protected void SetPotenza(float p)
    {
        Potenza = FuelLeft > 0 ? Mathf.Clamp01(p) : 0;
        // Engine pitch runs from 0.6 at idle to 1.6 at full power.
        if (goAudioTurbina != null && goAudioTurbina.GetComponent<AudioSource>() != null)
            goAudioTurbina.GetComponent<AudioSource>().pitch = 0.6f + Potenza;
    }

    public virtual void SetVertical(bool Vertical)
    {
        this.Vertical = Vertical;
    }

    protected void GearDown()
    {
        LandingGearState = eGearState.DOWN;
        SetWheels(true);
    }

    protected void GearUp()
    {
        LandingGearState = eGearState.UP;
        SetWheels(false);
    }

    private void SetWheels(bool on)
    {
        foreach (WheelCollider w in new[] { wheelFront, wheelLeft, wheelRight })
            if (w != null) w.enabled = on;
    }

    // Gear lever: travels for GearTime seconds; raising it is refused on the ground.
    public void AnimLandingGear(bool down)
    {
        // The request is ignored when the gear is already there or on its way. Raising is allowed
        // only in flight or take-off.
        if (down ? LandingGearState == eGearState.DOWN || LandingGearState == eGearState.TODOWN
                 : LandingGearState == eGearState.UP || LandingGearState == eGearState.TOUP || (Stato != eAereoState.INVOLO && Stato != eAereoState.DECOLLO))
            return;
        LandingGearState = down ? eGearState.TODOWN : eGearState.TOUP;
        timeGearLeft = GearTime;
        if (goAudioFlaps != null && goAudioFlaps.GetComponent<AudioSource>() != null) goAudioFlaps.GetComponent<AudioSource>().Play();
    }

    // Value in degrees; the subclasses set StallSpeed and the drag factor by band.
    public virtual void SetFlaps(float Value)
    {
        // The flap sound plays only when the value changes during play.
        if (Value != Flaps && goAudioFlaps != null && goAudioFlaps.GetComponent<AudioSource>() != null && Master.GameState == eGameState.PLAYING)
            goAudioFlaps.GetComponent<AudioSource>().Play();
        Flaps = Value;
        // Adds 0.05 m/s² of lift per degree: 20 degrees gives +1 on top of 9.81.
        CoefficientePortanzaFlap = Value * 0.05f;
    }

    protected void SetWings(float angle)
    {
        WingsAngle = angle;
        // The wings move mirrored: left by -angle, right by +angle around y.
        if (WingLeft != null) WingLeft.localEulerAngles = new Vector3(WingLeft.localEulerAngles.x, -angle, WingLeft.localEulerAngles.z);
        if (WingRight != null) WingRight.localEulerAngles = new Vector3(WingRight.localEulerAngles.x, angle, WingRight.localEulerAngles.z);
    }

    public virtual void AnimWingsDown() { }

    public virtual void AnimWingsUp() { }

    public virtual void AgganciatoCavo(int wireNumber)
    {
        // A second wire after the first catch is ignored.
        if (Agganciato)
            return;
        GetComponent<Rigidbody>().drag = 0.3f;
        GetComponent<Rigidbody>().angularDrag = 2f;
        GameObject cavo = GameObject.Find("cavo" + wireNumber);
        // A joint is added only once and only when the wire object has a rigidbody. The aircraft
        // counts as hooked either way.
        if (GetComponent<SpringJoint>() == null && cavo != null && cavo.GetComponent<Rigidbody>() != null)
        {
            SpringJoint springJoint = gameObject.AddComponent<SpringJoint>();
            springJoint.connectedBody = cavo.GetComponent<Rigidbody>();
            springJoint.anchor = new Vector3(0.0f, -1f, -6f);
            // Sized to the aircraft: from 85 m/s it stops about 65 m past the slack and holds full power.
            springJoint.spring = GetComponent<Rigidbody>().mass * 0.2f;
            springJoint.damper = GetComponent<Rigidbody>().mass * 1.0f;
            // The wire can pay out up to 40 m before the spring pulls.
            springJoint.maxDistance = 40f;
        }
        Agganciato = true;
        WireNumber = wireNumber;
    }

    protected void PlaySkid()
    {
        // Stopping first makes the skid sound restart from its beginning.
        Sound(goAudioSkid, false);
        Sound(goAudioSkid, true);
    }

    // Held on catapult CarrierCatapultIndex of the carrier until InputManager.SetLancio.
    public virtual void SetLancioPronto(int CarrierCatapultIndex)
    {
        Carrier carrier = goCarrier != null ? goCarrier.GetComponent<Carrier>() : null;
        // Without a carrier catapult for the index, the aircraft goes to the taxi spot instead.
        if (carrier == null || carrier.CarrierCatapults == null || CarrierCatapultIndex >= carrier.CarrierCatapults.Length)
        {
            SetLancioProntoTaxi();
            return;
        }
        CarrierCatapult cat = carrier.CarrierCatapults[CarrierCatapultIndex];
        OnDeck(cat.CatapultPosition, cat.CatapultAngle);
        catapultAccel = cat.CatapultAccel;
        catapultRun = 0;
        Stato = eAereoState.LANCIOPRONTO;
        // Index 0 uses Launch0 and 1 uses Launch1. Any higher index uses Launch2.
        switch (CarrierCatapultIndex)
        {
            case 0: launch = carrier.Launch0; break;
            case 1: launch = carrier.Launch1; break;
            default: launch = carrier.Launch2; break;
        }
    }

    /// <summary>
    /// The launch action of the chosen catapult. Lancio runs it.
    /// </summary>
    private Action launch;

    // Called when the launch is ordered.
    public void Lancio()
    {
        // Only a waiting aircraft launches, so repeated orders run the launch once.
        if (Stato != eAereoState.LANCIOPRONTO)
            return;
        Stato = eAereoState.LANCIO;
        if (launch != null) launch();
    }

    // Free deck run (STOVL): placed at the carrier's taxi spot.
    public void SetLancioProntoTaxi()
    {
        Carrier carrier = goCarrier != null ? goCarrier.GetComponent<Carrier>() : null;
        // Without a carrier nothing happens.
        if (carrier == null)
            return;
        OnDeck(carrier.TaxiPosition, carrier.TaxiAngle);
        Stato = eAereoState.APPONTATO;
    }

    private void OnDeck(Vector3 localPosition, float angle)
    {
        Agganciato = false;
        WireNumber = 0;
        GearDown();
        lastOnCarrierLocalPos = localPosition;
        transform.position = goCarrier.transform.TransformPoint(localPosition);
        transform.eulerAngles = new Vector3(0, goCarrier.transform.eulerAngles.y + angle, 0);
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        lastPosition = transform.position;
        wheelTouches = 1;
        wheelTouchesTimeLeft = 0.3f;
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
        // As in Start, lastPosition is set one step back, so the move does not show up as a speed
        // spike.
        lastPosition = position - GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime;
    }

    public void ReplayPauseChanged(bool paused)
    {
        PauseSound(goAudioTurbina, paused);
        PauseSound(goAudioAlarm, paused);
        PauseSound(goAudioFlaps, paused);
    }

    protected virtual void OnPausedChanged(object sender, EventArgs e)
    {
        // A destroyed component compares equal to null, so an event that arrives late does
        // nothing.
        if (this == null) return;
        ReplayPauseChanged(Master.Paused);
    }

    public override ObjectFrame RecordReplayFrame()
    {
        ObjectFrameAircraft f = new ObjectFrameAircraft();
        f.Position = transform.position;
        f.EulerAngles = transform.eulerAngles;
        // Pending events move into the frame and are cleared, so each one is recorded once.
        f.Events = PendingReplayEvents;
        PendingReplayEvents = string.Empty;
        f.StatoAereo = Stato;
        f.AsseH = AsseH;
        f.AsseV = AsseV;
        f.Potenza = Potenza;
        f.Airbrake = AirBrake;
        f.Altitude = Altitude;
        f.Vertical = Vertical;
        f.JATOPower = JATOPower;
        f.HookVisible = goHook != null && goHook.activeSelf;
        f.RefuelVisible = goRefuel != null && goRefuel.activeSelf;
        f.GearState = LandingGearState;
        f.Agganciato = Agganciato;
        f.WingsAngle = WingsAngle;
        f.Flaps = Flaps;
        return f;
    }

    public override void InitReplay(ObjectFrame Frame)
    {
        base.InitReplay(Frame);
        // Kinematic during replay, so physics does not move the aircraft away from the recorded
        // frames.
        GetComponent<Rigidbody>().isKinematic = true;
        if (goExplosion != null) goExplosion.SetActive(false);   // the frames' "explosion" event shows it again
        Apply(Frame as ObjectFrameAircraft);
    }

    public override void SetReplayFrame(ObjectFrame Frame)
    {
        base.SetReplayFrame(Frame);
        Apply(Frame as ObjectFrameAircraft);
    }

    private void Apply(ObjectFrameAircraft f)
    {
        // A frame of any other type leaves the aircraft unchanged.
        if (f == null) return;
        Stato = f.StatoAereo;
        AsseH = f.AsseH;
        AsseV = f.AsseV;
        Potenza = f.Potenza;
        AirBrake = f.Airbrake;
        Altitude = f.Altitude;
        Vertical = f.Vertical;
        JATOPower = f.JATOPower;
        if (goHook != null) goHook.SetActive(f.HookVisible);
        if (goRefuel != null) goRefuel.SetActive(f.RefuelVisible);
        LandingGearState = f.GearState;
        Agganciato = f.Agganciato;
        SetWings(f.WingsAngle);
        Flaps = f.Flaps;
        SetTail();
        if (goExplosion != null && f.Events.Contains("explosion")) goExplosion.SetActive(true);
    }
}
