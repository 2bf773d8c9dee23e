/*
 * Flies a tilt-engine aircraft that can switch between conventional flight and vertical hover,
 * using its own FixedUpdate for each physics step. Each step adds random gust offsets to the
 * stick, moves the nacelle tilt toward its target, burns fuel and times the landing gear. It then
 * picks a flight, ground, deck or crash routine from Stato; the vertical routines are defined here
 * and the others are inherited. SetVertical changes the mode one physics step later and sets the
 * nacelle target that FixedUpdate animates. Outside the intro, each step ends by deriving
 * Velocity, forward speed and g-load from the change in position.
 */
using UnityEngine;
using System.Collections;

public class Aircraft_HAR : Aircraft
{

	/// <summary>
	/// Nacelle transforms. They are rotated about local X to verticalEngineAngle while the tilt is
	/// changing, and when a replay frame is applied.
	/// </summary>
	public Transform VerticalEngine1;
	public Transform VerticalEngine2;

	/// <summary>
	/// Current nacelle tilt in degrees. It moves toward verticalEngineAngleTo (0 or 90) at 30
	/// degrees per second and is written into replay frames.
	/// </summary>
	private float verticalEngineAngle;
	private float verticalEngineAngleTo;


	/// <summary>
	/// Both the thrust direction and the value restored on leaving vertical mode start pointing
	/// straight up.
	/// </summary>
	public Aircraft_HAR()
	{
		VectorOut = Vector3.up;
        VectorTo = Vector3.up;
	}
	
	public override void SetFlaps(float Value)
	{
		// The base call runs first, so the stall speed and coefficient set below take precedence
		// over any value it sets. Negative values fall in the first band.
		base.SetFlaps(Value);
		// Each flap band lowers stall speed by 2 and raises drag; a value of exactly 32.5 falls in
		// the top band.
		if(Value < 5f)
		{
			StallSpeed = 80f;
			// The base coefficient is MaxPower over MaxSpeed squared. For example, MaxPower 20000
			// and MaxSpeed 200 give 0.5, and the 20–32.5 band below raises that to 0.6.
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
		}
		else if(Value >= 5 && Value < 12.5f)
		{
			StallSpeed = 78f;
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
		}
		else if(Value >= 12.5f && Value < 20f)
		{
			StallSpeed = 76f;
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f;
		}
		else if(Value >= 20f && Value < 32.5f)
		{
			StallSpeed = 74f;
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
		}
		else if(Value >= 32.5f)
		{
			StallSpeed = 72f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
		}
	}
	
	protected override void FixedUpdate()
	{
		// Nothing is simulated during the intro, including the position-derived velocity at the
		// end of the step.
		if(Master.GameState == eGameState.INTRO)
			return;
		
		// raffica counts down the current gust. When it expires, a new gust lasting up to
		// rafficaDuration seconds is drawn, with offsets within ±rafficaStrength on each axis.
		if(raffica > 0){
			raffica -= Time.deltaTime;
		}
		else{
			raffica = Random.Range(0f,1f) * rafficaDuration;
			deltaX = Random.Range(-1f,1f) * rafficaStrength;
			deltaY = Random.Range(-1f,1f) * rafficaStrength;
		}

		
		// deltaXX and deltaYY add up every step's gust offset and are zeroed every 5 seconds. The
		// tilt-input path of hover and the wheel suspension jitter read these running sums.
		if(resetTime <= 0f){
			resetTime = 5.0f;
			deltaXX = 0.0f;
			deltaYY = 0.0f;
		} 
		else {
			resetTime -= Time.deltaTime;
			deltaXX += deltaX;
			deltaYY += deltaY;
		}

		if(Master.GameState == eGameState.PLAYING && !ControlsDisabled)
		{
			if(Master.InputKeyboard && !Master.RemoteControlled){
				// Keyboard stick values include the gust offset, so they can go beyond −1..1 by up
				// to rafficaStrength.
				AsseH = Input.GetAxis("Horizontal") + deltaX;
				AsseV = Input.GetAxis("Vertical") + deltaY;
				SetTail();
			}
		}
		
		SetAirbrake();
		
		SetPotenza(InputManager.ActiveInputManager.Potenza);
		
		// The Vertical flag picks the direction, which stays consistent because updateVertical
		// sets the flag and the target together. A step can overshoot by up to 30·deltaTime; the
		// next step then takes the else branch, snaps to the target and stops the sound. Going
		// from 0 to 90 takes about 3 seconds.
		if(verticalEngineAngleTo != verticalEngineAngle)
		{
			if(!goAudioFlaps.GetComponent<AudioSource>().isPlaying)
				goAudioFlaps.GetComponent<AudioSource>().Play();
			if(Vertical)
			{
				if(verticalEngineAngle < verticalEngineAngleTo)
					verticalEngineAngle += Time.deltaTime * 30f;
				else
				{
					goAudioFlaps.GetComponent<AudioSource>().Stop();
					verticalEngineAngle = verticalEngineAngleTo;
				}
			}
			else
			{
				if(verticalEngineAngle > verticalEngineAngleTo)
					verticalEngineAngle -= Time.deltaTime * 30f;
				else
				{
					goAudioFlaps.GetComponent<AudioSource>().Stop();
					verticalEngineAngle = verticalEngineAngleTo;
				}
			}
			VerticalEngine1.localEulerAngles = new Vector3(verticalEngineAngle, 0, 0);
			VerticalEngine2.localEulerAngles = new Vector3(verticalEngineAngle, 0, 0);
		}
			
		// Fuel burns in proportion to throttle. Once it drops below zero it is clamped to 0 on the
		// next step and the turbine sound stops; at exactly 0 neither branch runs.
		if(FuelLeft > 0)
			FuelLeft -= Potenza * Time.deltaTime * FuelBurnFactor;
		else if(FuelLeft < 0)
		{
			FuelLeft = 0;
			if(goAudioTurbina.GetComponent<AudioSource>().isPlaying)
				goAudioTurbina.GetComponent<AudioSource>().Stop();
		}

		if(LandingGearState == eGearState.TODOWN || LandingGearState == eGearState.TOUP)
		{
			timeGearLeft -= Time.deltaTime;
			if(timeGearLeft < 0)
			{
				if(LandingGearState == eGearState.TODOWN)
					GearDown();
				if(LandingGearState == eGearState.TOUP)
					GearUp();
			}
		}
		
		// Outside active play, only the crash states and the deck state get their own handling;
		// any other state is frozen in place.
		if(Master.GameState != eGameState.PLAYING)
		{
			switch(Stato)
			{
                case eAereoState.APPONTATO:
				break;
				
                case eAereoState.ESPLOSO:
                case eAereoState.COLLISIONETERRA:
                    UpdateEsploso();

				// The splash starts when the wreck is moving faster than 2 and is at or below y =
				// 0. It then follows the wreck along y = 0 and stops when speed falls below 2 or
				// the wreck rises above 0.
				if(!goSplash.GetComponent<ParticleEmitter>().emit)
				{
					if(Velocity.magnitude > 2.0f)
					{
						if(transform.position.y <= 0){
							goSplash.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
							goSplash.GetComponent<ParticleEmitter>().emit = true;
						}
					}
				}
				else
				{
					goSplash.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
					if(Velocity.magnitude < 2.0 || transform.position.y > 0)
						goSplash.GetComponent<ParticleEmitter>().emit = false;
				}
				
				// The wreck is joined to goCarrierShip's rigidbody when its height is between 0
				// and 30, it is within 60 of goCarrier and its speed is within 7 of goCarrier's.
				// The joint count check stops a second joint from being added on later steps.
				if(goCarrier != null)
				{
					{
						
						if(transform.position.y > 0)
						{
							if(transform.position.y < 30)
							{
								if((transform.position - goCarrier.transform.position).magnitude < 60)
								{
									if((goCarrier.GetComponent<Rigidbody>().velocity-GetComponent<Rigidbody>().velocity).magnitude < 7)
									{
										if(gameObject.GetComponents<FixedJoint>().Length == 0)
										{
											FixedJoint fj = gameObject.AddComponent(typeof(FixedJoint)) as FixedJoint;
											fj.connectedBody = goCarrierShip.GetComponent<Rigidbody>();
										}
									}
								}
							}
						}
					}
				}
				Altitude = 0;
				break;
				default:
				// In frozen states a non-kinematic body loses its velocity and gets an upward
				// acceleration of 9.81, equal in size to Unity's default gravity.
				if(!GetComponent<Rigidbody>().isKinematic)
					GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().AddForce(0,9.81f,0,ForceMode.Acceleration);
				break;
			}
		}
		else
		{
			// Altitude is refreshed every AltitudeUpdateInterval seconds and held between samples.
			// If the ray misses, the fallback is height above y = 0.
			if(altitudeTimeLeft <= 0)
			{
				altitudeTimeLeft = AltitudeUpdateInterval;
				Altitude = transform.position.y;
				// The ray starts 2 below Level.ActiveLevel.ActiveAircraft, not necessarily this
				// object, and reaches 10000 down against layer 15 only. Hits below 0 count as 0:
				// at 120 over a hit at 30 altitude is 90, and over a hit at −5 it is 120.
				Ray ray = new Ray(Level.ActiveLevel.ActiveAircraft.transform.position + Vector3.down * 2,Vector3.down);
				RaycastHit hitInfo;
				
				int layerMask = 1 << 15;
				if (Physics.Raycast(ray, out hitInfo,10000, layerMask))
				{
					Altitude = Level.ActiveLevel.ActiveAircraft.transform.position.y - Mathf.Max(0,hitInfo.point.y);
				}
			}
			else
				altitudeTimeLeft-=Time.deltaTime;
			
			// The burner meshes flicker with random length and spin only in conventional mode
			// above 0.9 throttle, and they are not reset here when that stops.
			if(Vertical == false && Potenza > 0.9f)
			{
				if(goBurnDx != null)
				{
					goBurnDx.transform.localScale = new Vector3(Random.Range(BurnsLenght,BurnsLenght+0.05f),1.5f, Random.Range(BurnsLenght,BurnsLenght+0.05f));
					goBurnDx.transform.Rotate(new Vector3(0,Random.Range(0,360),0));
				}
				if(goBurnSx != null)
				{	
					goBurnSx.transform.localScale = new Vector3(Random.Range(BurnsLenght,BurnsLenght+0.05f),1.5f, Random.Range(BurnsLenght,BurnsLenght+0.05f));
	                goBurnSx.transform.Rotate(new Vector3(0,Random.Range(0,360),0));
				}
			}
			
			// In vertical mode the hover, ground and deck routines of this class replace the usual
			// ones. States on a surface fix Altitude at 2.
			switch(Stato)
			{
                case eAereoState.INVOLO:
				if(Vertical)
				{
					UpdateVoloVerticale();
				}
				else
				{
                    if (Level.ActiveLevel.MapMode==false)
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
                    Altitude = 2;
					if(Vertical)
					{
						UpdateTerraVerticale();
					}
					else
					{
						UpdateTerra();
					}
                    break;
                case eAereoState.INPONTE:
                case eAereoState.APPONTATO:
					Altitude = 2f;
					if(Vertical)
					{
						UpdateInPonteVerticale();
					}
					else
					{
					    UpdatePonte();
					}
				break;
                case eAereoState.LANCIO:
                    Altitude = 2;
                    UpdateLancio();
				break; 
                case eAereoState.LANCIOPRONTO:
                    Altitude = 2;
				break;             
                case eAereoState.REFUELING:
                    UpdateRefueling();
                    break;
                case eAereoState.ESPLOSO:
                case eAereoState.COLLISIONETERRA:
                    UpdateEsploso();
					Altitude = 0;
				break;
			}
		}

		Vector3 prevVelocity = Velocity;
		// Velocity comes from the change in position rather than from the rigidbody, so it
		// includes direct transform moves such as wind drift and riding the deck.
		Velocity = (transform.position - lastPosition)/Time.deltaTime;
        // While refueling, Velocita keeps the value set by that state's routine. Otherwise it is
        // the magnitude of the forward projection and never negative.
        if(Stato != eAereoState.REFUELING)
            Velocita = Vector3.Project(Velocity,transform.forward).magnitude; //Il Rigidbody velocity e` troppo influenzata da spostamenti laterali dei collider

		// Accel is a damped copy of the raw acceleration whose rate of change is capped at 400.
		// acceleration is a separate, slower low-pass filter used for g.
		Accel = Vector3.SmoothDamp(Accel,(Velocity - prevVelocity)/Time.deltaTime,ref accelChangeVel,Time.deltaTime*10f, 400f);
        acceleration = Vector3.Lerp(acceleration, (Velocity - prevVelocity) / Time.deltaTime, Time.deltaTime * 2); 
        gForce = transform.InverseTransformDirection(acceleration);
        // g is the local vertical acceleration in multiples of 9.81, so 19.62 gives 2; readings
        // above 20 are treated as spikes and set to 0.
        g = Mathf.Abs(gForce.y / 9.81f);
		if(g > 20 || g< -20)
			g = 0;
		// lastPosition is stored last so that the next step's difference covers exactly one step.
		lastPosition = transform.position;
	}

	private void UpdateVoloVerticale()
	{
        wingDxTrailRenderer.enabled = false;
        wingSxTrailRenderer.enabled = false;

		// Linear drag eases toward a tenth of horizontal speed, clamped to 0.1–0.5: a horizontal
		// speed of 3 gives 0.3, and 5 or more gives 0.5.
		GetComponent<Rigidbody>().drag = Mathf.Lerp(GetComponent<Rigidbody>().drag, Mathf.Clamp((new Vector3(GetComponent<Rigidbody>().velocity.x,0, GetComponent<Rigidbody>().velocity.z)).magnitude / 10,0.1f,0.5f),Time.deltaTime);
		
        Velocita = Vector3.Project(GetComponent<Rigidbody>().velocity, transform.forward).magnitude; //Il Rigidbody velocity e` troppo influenzata da spostamenti laterali dei collider

        // Hover drag uses the aerodynamic coefficient plus 2; the airbrake then adds 35 per unit
        // and lowered gear adds 4.
        float coeff = CoefficienteAerodinamica + 2;


        // Bank produces yaw. Roll 45° gives −0.5, and 15·−0.5 is −7.5 degrees per second; roll
        // 315° gives +7.5, and level flight or 90° of roll gives none.
        float computedRudder = Mathf.Sin((transform.eulerAngles.z) * Mathf.Deg2Rad * 2) * -0.5f;

        if (Master.GameState == eGameState.PLAYING && !ControlsDisabled)
        {
            if (Master.InputKeyboard && !Master.RemoteControlled)
            {
                // Pitch and roll ease toward 5 degrees times the stick, so full deflection tilts
                // the aircraft only about 5 degrees.
                transform.localEulerAngles = new Vector3(Mathf.LerpAngle(transform.localEulerAngles.x, 5.0f * AsseV, 2.0f * Time.deltaTime),
                    transform.localEulerAngles.y,
                    Mathf.LerpAngle(transform.localEulerAngles.z, 5.0f * -AsseH, 2.0f * Time.deltaTime));

                transform.Rotate(0, (15 * computedRudder + InputManager.ActiveInputManager.Rudder * 30.0f) * Time.deltaTime, 0, Space.World);

                // Pushing forward above 0.1 leans thrust toward a vector 75% of the way from
                // forward to up, at a rate scaled by the stick. Otherwise thrust returns to
                // straight up at rate 5, ten times faster than the tilt-input path.
                if (AsseV > 0.1f)
                    VectorOut = Vector3.Lerp(VectorOut, Vector3.Lerp(transform.forward, transform.up, 0.75f), Time.deltaTime * Mathf.Abs(AsseV) / 2);
                else
                    VectorOut = Vector3.Lerp(VectorOut, transform.up, Time.deltaTime * 5.0f);
            }
            else
            {

				//CONTROLLO IPHONE CON ACCELEROMETRO
				
				//FIX IN CASO DI MANCANZA ACCELEROMETRO
				IphoneAccFiltered = InputManager.ActiveInputManager.PitchYaw / 2;

				//PITCH E ROLL
				TempRot.z = IphoneAccFiltered.z + deltaXX;
                // The gust sums are added to the filtered input. Pitch is scaled by 1 − |z/90|, so
                // z = 45 leaves half of it and z = 90 leaves none.
                TempRot.x = (IphoneAccFiltered.x + deltaYY) * (1 - Mathf.Abs(IphoneAccFiltered.z / 90));
                
				//YAW
				if(computedRudder > 0)
					TempRot.y += (15 * computedRudder + InputManager.ActiveInputManager.Rudder * 30.0f) * Time.deltaTime - (IphoneAccFiltered.x * Mathf.Abs(IphoneAccFiltered.z / 90.0f)) * Time.deltaTime / 5;
				else
					TempRot.y += (15 * computedRudder + InputManager.ActiveInputManager.Rudder * 30.0f) * Time.deltaTime + (IphoneAccFiltered.x * Mathf.Abs(IphoneAccFiltered.z / 90.0f)) * Time.deltaTime / 5;
				
				//ALLEGGIO GRAFICO ANIMAZIONI PILOTA
				AsseV = Mathf.Clamp(TempRot.x / 15.0f, -1.0f, 1.0f);
				// Input angles are mapped to −1..1 stick values, with 15 as full deflection, so
				// this path shares the tilt and thrust-vector logic of the keyboard path.
				AsseH = Mathf.Clamp(-TempRot.z / 15.0f, -1.0f, 1.0f);

				//ROTAZIONI
				transform.Rotate(0, (15 * computedRudder + InputManager.ActiveInputManager.Rudder * 30.0f) * Time.deltaTime, 0, Space.World);
                
				transform.localEulerAngles = new Vector3(Mathf.LerpAngle(transform.localEulerAngles.x, 5.0f * AsseV ,2.0f * Time.deltaTime),
                    transform.localEulerAngles.y,
                    Mathf.LerpAngle(transform.localEulerAngles.z, 5.0f * -AsseH ,2.0f * Time.deltaTime));
             

                if (AsseV > 0.1f)
                    VectorOut = Vector3.Lerp(VectorOut, Vector3.Lerp(transform.forward, transform.up,0.75f), Time.deltaTime * Mathf.Abs(AsseV) / 2);
                else
				    VectorOut = Vector3.Lerp(VectorOut, transform.up , Time.deltaTime / 2);
            }

        }

        // cosenoia is 1 in level flight and falls with pitch and roll; it trims lift by up to 10%.
        float cosenoia = Mathf.Cos((transform.eulerAngles.x) * Mathf.Deg2Rad) * Mathf.Cos((transform.eulerAngles.z) * Mathf.Deg2Rad);

        coeff += 35.0f * AirBrake;
        if (LandingGearState == eGearState.DOWN)
            coeff += 4;

		float myPotenza;
		if(Altitude < AltTang)
		{
			// Below AltTang thrust rises linearly from 80% to 100%; above it, it falls by one full
			// unit per 6000. With AltTang 1000, altitude 500 gives 0.9·Potenza, 4000 gives 0.5,
			// 7000 gives 0, and higher values go negative.
			myPotenza = Potenza * (0.8f + 0.2f * (Altitude / AltTang));
		}
		else
		{
			myPotenza = Potenza * (1 - (Altitude - AltTang) / 6000f);
		}
		
        // Lift grows linearly from 0 at stall speed to full at 1.4 times stall speed. With
        // StallSpeed 80, Velocita 100 gives (100−80)/32 ≈ 0.63 of full lift before the bank trim.
        // Velocita is a magnitude, so the last branch is reached at zero speed and gives −2.5
        // times full lift.
        if(Velocita > 0){
            if(Velocita < StallSpeed*1.4f){
                Portanza = (9.81f + CoefficientePortanzaFlap) * ((Velocita - StallSpeed) / (StallSpeed*0.4f)) * (1 - cosenoia * 0.1f);
            }
            else{
                Portanza = 9.81f + CoefficientePortanzaFlap;
            }
        }
        else{
            Portanza = (9.81f + CoefficientePortanzaFlap) * (-StallSpeed / (StallSpeed*0.4f)) * (1 - cosenoia * 0.1f);
        }

        // Drag is speed squared times coeff plus mass/(2·speed). Speed 10, coeff 2.5 and mass
        // 10000 give 250 + 500 = 750. Below speed 0.1 drag is zero, which keeps the division from
        // growing without bound.
        if (GetComponent<Rigidbody>().velocity.magnitude > 0.1f)
            Resistenza = (GetComponent<Rigidbody>().velocity.magnitude * GetComponent<Rigidbody>().velocity.magnitude) * coeff + GetComponent<Rigidbody>().mass / 2 / Mathf.Abs(GetComponent<Rigidbody>().velocity.magnitude);
		else
            Resistenza = 0;
		
		Accelerazione = ((MaxPower * myPotenza) - Resistenza) / GetComponent<Rigidbody>().mass;

		// The horizontal push uses only the flat part of VectorOut. Vertical acceleration is
		// clamped to 2–16, so a negative net acceleration still pushes up by 2.
		GetComponent<Rigidbody>().AddForce(new Vector3(VectorOut.x,0,VectorOut.z) * Accelerazione * 30.0f, ForceMode.Acceleration);
		GetComponent<Rigidbody>().AddForce(Mathf.Clamp(Accelerazione * 2.0f, 2.0f, 16.0f) * Vector3.up, ForceMode.Acceleration);



        //Mantenere in hover in un punto fisso
		if(Altitude > 50)
        {
            windTo = wind;
		}
        else
        {
            windTo = wind / 10;

        }
        // Wind drift eases toward its target and moves the transform directly, bypassing the
        // rigidbody. Below 50 only a tenth of the wind applies.
        windCurrent = Vector3.Lerp(windCurrent, windTo, Time.deltaTime);
        transform.position += windCurrent * Time.deltaTime;
	}
	
	protected void UpdateTerraVerticale()
	{
		//RESETTO PER UPDATE INTERO VERTICALE
		VectorOut = Vector3.up; // da una sensazione piu coerente

		Stallo = false;

		// Every 0.3 s the wheel contact count is checked. If no touch was counted, the aircraft is
		// not Agganciato and play is active, UpdateDecollo runs for this step and nothing below
		// runs; otherwise the count restarts.
		if(wheelTouchesTimeLeft < 0.0f)
		{
			if(wheelTouches == 0 && Agganciato == false && Master.GameState == eGameState.PLAYING)
			{
				UpdateDecollo();
				return;
			}
			wheelTouchesTimeLeft = 0.3f;
			wheelTouches = 0;
		}
		else
			wheelTouchesTimeLeft-=Time.deltaTime;


        //Trails
        wingDxTrailRenderer.enabled = false;
        wingSxTrailRenderer.enabled = false;


        //Setta suspension in base alla velocita e stallo
        wheelFront.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1-Mathf.Max(0, (StallSpeed - Velocita)/StallSpeed)));
        wheelLeft.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1-Mathf.Max(0, (StallSpeed - Velocita)/StallSpeed)));
        wheelRight.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1 - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));

        if (Master.InputKeyboard && !Master.RemoteControlled)
		{
            // Steering lock per unit of input is 2 degrees plus 20 times the eased ratio of speed
            // below stall, with that term clamped at zero, so the lock widens as the aircraft
            // slows.
            wheelFront.steerAngle = AsseH * (2 + 20 * Mathf.Max(0, (Easing.EaseIn((StallSpeed - Velocita) / StallSpeed, EasingType.Cubic))));
		}
		else
		{
            // Other input sources use the yaw reading divided by 40, clamped to −1..1 and negated.
            wheelFront.steerAngle = -Mathf.Clamp(InputManager.ActiveInputManager.YawNoSens / 40, -1, 1) * (2 + 20 * Mathf.Max(0, (Easing.EaseIn((StallSpeed - Velocita) / StallSpeed, EasingType.Cubic))));
		}

        // The visible wheel turns half the collider's steer angle.
        goWheelMeshFront.transform.localEulerAngles = new Vector3(goWheelMeshFront.transform.localEulerAngles.x, wheelFront.steerAngle / 2, goWheelMeshFront.transform.localEulerAngles.z);

		float coeff = CoefficienteAerodinamica;
		float myPotenza;
		if(Altitude < AltTang)
		{
			myPotenza = Potenza * (0.8f + 0.2f * (Altitude / AltTang));
		}
		else
		{
			myPotenza = Potenza * (1 -(Altitude - AltTang) / 6000f);
		}

		// Ground drag is 0.2·v²·coeff + 2000/|v|, so v 20 with coeff 1 gives 80 + 100 = 180.
		// Velocita here is the value left by the previous step.
		if(Velocita > 0.1f)
            Resistenza = (Velocita * Velocita) * coeff * 0.2f + 2000f / Mathf.Abs(Velocita);
		else
			Resistenza = 0 ;

        
		// The airbrake input also brakes all three wheels.
		wheelFront.brakeTorque = CoefficienteWheelBrake * AirBrake;
        wheelLeft.brakeTorque = CoefficienteWheelBrake * AirBrake;
		wheelRight.brakeTorque = CoefficienteWheelBrake * AirBrake;
		Accelerazione = ((MaxPower * myPotenza) - Resistenza) / GetComponent<Rigidbody>().mass;

		// VectorOut was reset to up above, so this pushes along local up, scaled by 2.5.
		GetComponent<Rigidbody>().AddRelativeForce(VectorOut * Accelerazione * 2.5f, ForceMode.Acceleration);

        // Velocita is recomputed as signed forward speed for the drag line; FixedUpdate later
        // replaces it with the unsigned projection. Drag v²/100000 is clamped to 0.01–0.2: v 100
        // gives 0.1, and v 20 gives 0.004, raised to 0.01.
        Velocita = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z;
        GetComponent<Rigidbody>().drag = Mathf.Clamp(((Velocita * Velocita) / 100000), 0.01f, 0.2f);
	}
	
	protected void UpdateInPonteVerticale()
	{
        // The aircraft is carried along by the carrier's velocity each step, moving the transform
        // directly.
        transform.Translate(goCarrier.GetComponent<Rigidbody>().velocity * Time.deltaTime, Space.World);
        
        // Speeds up to 30 count as zero, which removes the drag force and the suspension jitter
        // below.
        if (Velocity.magnitude > 30)
	        Velocita = Velocity.magnitude;
		else
			Velocita = 0;

        VectorOut = Vector3.up;
        Stallo = false;

        if (wheelTouchesTimeLeft < 0.0f)
		{
			if(wheelTouches == 0 && Agganciato == false && Master.GameState == eGameState.PLAYING)
			{
				UpdateDecollo();
				return;
			}
			wheelTouchesTimeLeft = 0.3f;
			wheelTouches = 0;
		}
		else
			wheelTouchesTimeLeft-=Time.deltaTime;


		//Trails
        wingDxTrailRenderer.enabled = false;
        wingSxTrailRenderer.enabled = false;

        //Setta suspension in base alla velocita e stallo
        wheelFront.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1 - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));
        wheelLeft.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1 - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));
        wheelRight.suspensionDistance = 0.2f + Mathf.Min(0.03f, Mathf.Abs(deltaYY) * Random.value * (1 - Mathf.Max(0, (StallSpeed - Velocita) / StallSpeed)));

        if (Master.InputKeyboard && !Master.RemoteControlled)
        {
            // Steering here scales with rigidbody speed instead of Velocita.
            wheelFront.steerAngle = AsseH * (2 + 20 * Mathf.Max(0, (Easing.EaseIn((StallSpeed - GetComponent<Rigidbody>().velocity.magnitude) / StallSpeed, EasingType.Cubic))));
        }
        else
        {
            wheelFront.steerAngle = -Mathf.Clamp(InputManager.ActiveInputManager.YawNoSens / 40, -1, 1) * (2 + 20 * Mathf.Max(0, (Easing.EaseIn((StallSpeed - GetComponent<Rigidbody>().velocity.magnitude) / StallSpeed, EasingType.Cubic))));
        }

        goWheelMeshFront.transform.localEulerAngles = new Vector3(goWheelMeshFront.transform.localEulerAngles.x, wheelFront.steerAngle / 2, goWheelMeshFront.transform.localEulerAngles.z);

		float coeff = CoefficienteAerodinamica;
        float myPotenza;
        if (Altitude < AltTang)
        {
            myPotenza = Potenza * (0.8f + 0.2f * (Altitude / AltTang));
        }
        else
        {
            myPotenza = Potenza * (1 - (Altitude - AltTang) / 6000f);
        }

		if(Velocita > 0.1f)
            Resistenza = (Velocita * Velocita) * coeff * 0.2f + 2000f / Mathf.Abs(Velocita);
		else
			Resistenza = 0 ;
        
		Accelerazione = ((MaxPower * myPotenza) - Resistenza) / GetComponent<Rigidbody>().mass;

        GetComponent<Rigidbody>().AddRelativeForce(VectorOut * Accelerazione * 2.5f, ForceMode.Acceleration);

        GetComponent<Rigidbody>().drag = Mathf.Clamp(((Velocita * Velocita) / 100000), 0.01f, 0.2f);

        wheelFront.brakeTorque = CoefficienteWheelBrake * AirBrake;
        wheelLeft.brakeTorque = CoefficienteWheelBrake * AirBrake;
		wheelRight.brakeTorque = CoefficienteWheelBrake * AirBrake;

        // Below speed 2 the state becomes APPONTATO. Below 1 the local position is pinned to the
        // last stored value; otherwise the value is stored. This holds the aircraft still relative
        // to its parent transform.
        if (GetComponent<Rigidbody>().velocity.magnitude < 2)
            Stato = eAereoState.APPONTATO;

        if (GetComponent<Rigidbody>().velocity.magnitude < 1)
            transform.localPosition = lastOnCarrierLocalPos;
        else
            lastOnCarrierLocalPos = transform.localPosition;


	}

    public override void SetVertical(bool Vertical)
    {
        StartCoroutine(updateVertical(Vertical));
    }

    /// <summary>
    /// After the next fixed step, this sets Vertical and the nacelle target that FixedUpdate
    /// animates toward. Both branches reset the low-pass orientation and TempRot.y to the current
    /// attitude, so filtered input starts from the present pose.
    /// </summary>
    IEnumerator updateVertical(bool Vertical)
	{
		yield return new WaitForFixedUpdate();//hack fix pad3

		this.Vertical = Vertical;
		if(Vertical)
		{
			// Entering hover clears any stall and its alarm, zeroes linear drag
			// (UpdateVoloVerticale then eases it back) and sets angular drag to 0.5.
			verticalEngineAngleTo = 90;
			if(Stallo)
			{
				Stallo = false;
                goAudioAlarm.GetComponent<AudioSource>().Stop();
			}
			GetComponent<Rigidbody>().drag = 0;
			GetComponent<Rigidbody>().angularDrag = 0.5f;
			LowPassFilterFactor = 0.001f;
            lowPassValueq = Quaternion.Euler(transform.eulerAngles);
			
            TempRot.y = transform.eulerAngles.y;
		}
		else
		{
			verticalEngineAngleTo = 0;
            // Leaving hover restores the thrust vector from VectorTo.
            VectorOut = VectorTo;
            LowPassFilterFactor = 0.001f;
            lowPassValueq = Quaternion.Euler(transform.eulerAngles);
			TempRot.y = transform.eulerAngles.y;
		}
	}

    /// <summary>
    /// Frames must be ObjectFrameAircraft. Any other type makes the cast null, and the next line
    /// throws NullReferenceException.
    /// </summary>
    public override void InitReplay(ObjectFrame Frame)
    {
        base.InitReplay(Frame);

        ObjectFrameAircraft acFrame = Frame as ObjectFrameAircraft;
        VerticalEngine1.localEulerAngles = new Vector3(acFrame.EnginesAngle, 0, 0);
        VerticalEngine2.localEulerAngles = new Vector3(acFrame.EnginesAngle, 0, 0);
    }

    /// <summary>
    /// Playback sets both nacelles straight from the recorded angle, skipping the 30 degrees per
    /// second animation.
    /// </summary>
    public override void SetReplayFrame(ObjectFrame Frame)
    { 
        base.SetReplayFrame(Frame);

        ObjectFrameAircraft acFrame = Frame as ObjectFrameAircraft;
        VerticalEngine1.localEulerAngles = new Vector3(acFrame.EnginesAngle, 0, 0);
        VerticalEngine2.localEulerAngles = new Vector3(acFrame.EnginesAngle, 0, 0);
    }

    /// <summary>
    /// This depends on the base returning an ObjectFrameAircraft, and it stores the current nacelle
    /// angle, which may be partway through a tilt.
    /// </summary>
    public override ObjectFrame RecordReplayFrame()
    {
        ObjectFrameAircraft acFrame = base.RecordReplayFrame() as ObjectFrameAircraft;
        acFrame.EnginesAngle = verticalEngineAngle;

        return acFrame;
    }


    /// <summary>
    /// The catapult index is ignored; the taxi launch setup is always used.
    /// </summary>
    public override void SetLancioPronto(int CarrierCatapultIndex)
    {
        SetLancioProntoTaxi();
    }

    /// <summary>
    /// Reaching the deck without the gear down is treated as a collision with an empty argument,
    /// and nothing else runs.
    /// </summary>
    protected override void UpdateAppontaggio()
    {
        if (LandingGearState != eGearState.DOWN)
        {
            Collisione("");
            return;
        }

        PlaySkid();

        Stallo = false;
        goAudioAlarm.GetComponent<AudioSource>().Stop();
        // Restarting the wheel window gives 0.3 s before the deck routine checks for wheel
        // contact.
        wheelTouchesTimeLeft = 0.3f;
        Stato = eAereoState.INPONTE;
        GetComponent<Rigidbody>().drag = 0.1f;
        GetComponent<Rigidbody>().angularDrag = 0.2f;
        //Fix per appontaggi verticali con le navi ferme
        GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity - goCarrier.GetComponent<Rigidbody>().velocity + Vector3.down * vspeed;
        // The recorded vertical speed is the magnitude of the downward projection, so it is
        // positive whether the aircraft is moving up or down.
        Level.ActiveLevel.LandingSpeed = Velocita;
        Level.ActiveLevel.LandingVerticalSpeed = Vector3.Project(Velocity, Vector3.down).magnitude;
    }
}
