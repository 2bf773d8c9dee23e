/*
 * Keeps the control key bindings in static int fields, filled from PlayerPrefs by Load when the
 * class is first touched. Each property reads its field as a KeyCode, and its setter writes any
 * changed value back to PlayerPrefs under the matching key. Load assigns through these setters, so
 * loading also saves the defaults.
 */
using UnityEngine;

public class InputKeys{
	/// <summary>
	/// Each field holds a KeyCode as its int value. Load first resets it to 0, which is
	/// KeyCode.None.
	/// </summary>
	static int keyThrottleUp;
	static int keyThrottleDown;
	static int keyFlapsUp;
	static int keyFlapsDown;
	static int keyGear;
	static int keyBrake;
	static int keyRadar;
	static int keyWings;
	static int keyVertical;

	/// <summary>
	/// Runs once, before the first access to any member, so the getters never return unloaded
	/// bindings.
	/// </summary>
	static InputKeys(){
		Load ();
	}
	public static void Load(){
		// Zeroing first makes each setter below see a change and store the value. Example: with no
		// saved "KeyGear", GetInt returns (int)KeyCode.G. That differs from 0, so the field
		// becomes G and G is written to PlayerPrefs. A stored 0 leaves the field at 0 and writes
		// nothing.
		keyThrottleUp = 0;
		keyThrottleDown = 0;
		keyFlapsUp = 0;
		keyFlapsDown = 0;
		keyGear = 0;
		keyBrake = 0;
		keyRadar = 0;
		keyWings = 0;
		keyVertical = 0;
		KeyThrottleUp = (KeyCode)PlayerPrefs.GetInt ("KeyThrottleUp", (int)KeyCode.S);
		KeyThrottleDown = (KeyCode)PlayerPrefs.GetInt ("KeyThrottleDown", (int)KeyCode.X);
		KeyFlapsUp = (KeyCode)PlayerPrefs.GetInt ("KeyFlapsUp", (int)KeyCode.F);
		KeyFlapsDown = (KeyCode)PlayerPrefs.GetInt ("KeyFlapsDown", (int)KeyCode.V);
		KeyGear = (KeyCode)PlayerPrefs.GetInt ("KeyGear", (int)KeyCode.G);
		KeyBrake = (KeyCode)PlayerPrefs.GetInt ("KeyBrake", (int)KeyCode.B);
		KeyRadar = (KeyCode)PlayerPrefs.GetInt ("KeyRadar", (int)KeyCode.R);
		KeyWings = (KeyCode)PlayerPrefs.GetInt ("KeyWings", (int)KeyCode.Y);
		KeyVertical = (KeyCode)PlayerPrefs.GetInt ("KeyVertical", (int)KeyCode.H);
	}
	public static KeyCode KeyThrottleUp{ 
		get{ 
				return (KeyCode)keyThrottleUp; 
			} 
		set{ 
			// Writes to PlayerPrefs only when the binding actually changes. Assigning the same key
			// again does nothing.
			if (keyThrottleUp != (int)value) {
				keyThrottleUp = (int)value; 
				PlayerPrefs.SetInt ("KeyThrottleUp", keyThrottleUp);
			}
			} 
	}
	public static KeyCode KeyThrottleDown{ 
		get{ 
			return (KeyCode)keyThrottleDown; 
		} 
		set{ 
			if (keyThrottleDown != (int)value) {
				keyThrottleDown = (int)value; 
				PlayerPrefs.SetInt ("KeyThrottleDown", keyThrottleDown);
			}
		} 
	}
	public static KeyCode KeyFlapsUp{ 
		get{ 
			return (KeyCode)keyFlapsUp; 
		} 
		set{ 
			if (keyFlapsUp != (int)value) {
				keyFlapsUp = (int)value; 
				PlayerPrefs.SetInt ("KeyFlapsUp", keyFlapsUp);
			}
		} 
	}
	public static KeyCode KeyFlapsDown{ 
		get{ 
			return (KeyCode)keyFlapsDown; 
		} 
		set{ 
			if (keyFlapsDown != (int)value) {
				keyFlapsDown = (int)value; 
				PlayerPrefs.SetInt ("KeyFlapsDown", keyFlapsDown);
			}
		} 
	}
	public static KeyCode KeyGear{ 
		get{ 
			return (KeyCode)keyGear; 
		} 
		set{ 
			if (keyGear != (int)value) {
				keyGear = (int)value; 
				PlayerPrefs.SetInt ("KeyGear", keyGear);
			}
		} 
	}
	public static KeyCode KeyBrake{ 
		get{ 
			return (KeyCode)keyBrake; 
		} 
		set{ 
			if (keyBrake != (int)value) {
				keyBrake = (int)value; 
				PlayerPrefs.SetInt ("KeyBrake", keyBrake);
			}
		} 
	}
	public static KeyCode KeyRadar{ 
		get{ 
			return (KeyCode)keyRadar; 
		} 
		set{ 
			if (keyRadar != (int)value) {
				keyRadar = (int)value; 
				PlayerPrefs.SetInt ("KeyRadar", keyRadar);
			}
		} 
	}
	public static KeyCode KeyWings{ 
		get{ 
			return (KeyCode)keyWings; 
		} 
		set{ 
			if (keyWings != (int)value) {
				keyWings = (int)value; 
				PlayerPrefs.SetInt ("KeyWings", keyWings);
			}
		} 
	}
	public static KeyCode KeyVertical{ 
		get{ 
			return (KeyCode)keyVertical; 
		} 
		set{ 
			if (keyVertical != (int)value) {
				keyVertical = (int)value; 
				PlayerPrefs.SetInt ("KeyVertical", keyVertical);
			}
		} 
	}

}
