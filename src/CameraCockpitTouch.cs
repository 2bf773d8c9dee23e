/*
 * Turns touch or mouse drags that start in the middle of the screen into cockpit pan and zoom, and
 * turns the camera. Each drag builds a pending delta on top of a committed target; release adds
 * the delta into the target, clamped to -1..1, while a release without a drag clears the target.
 * Every frame the InputManager's pan angle and zoom ease toward target plus delta. Whether or not
 * remote control is active, this transform then rotates toward the angles last given to
 * SetPanAngle, and the cockpit camera copies that rotation.
 */
using System;
using UnityEngine;

public class CameraCockpitTouch : MonoBehaviour
{
	/// <summary>
	/// Which mouse button started the current press: -1 none, 0 left (pan), 1 right (zoom).
	/// </summary>
	protected int mousedown = -1;

	/// <summary>
	/// fingerId of the panning finger, or -1 when none is tracked.
	/// </summary>
	protected int fingerId1 = -1;

	/// <summary>
	/// fingerId of a second finger that makes the gesture a pinch zoom, or -1.
	/// </summary>
	protected int fingerId2 = -1;

	protected Vector2 firstTouchPosition = Vector2.zero;

	protected Vector2 secondTouchPosition = Vector2.zero;

	protected Vector2 TargetPan = Vector2.zero;

	protected Vector2 TargetPanDelta = Vector2.zero;

	protected Rect rectBoundingBox;

	protected bool dragging;

	protected float initialDistance;

	protected float TargetZoom;

	protected float TargetZoomDelta;

	/// <summary>
	/// False while the view is not user-set; in that case Update makes the pan follow the
	/// aircraft's roll.
	/// </summary>
	private bool setted;

	private float AngleX;

	private float AngleY;

	public void SetPanAngle(Vector2 PanAngle)
	{
		this.AngleX = PanAngle.x;
		this.AngleY = PanAngle.y;
	}

	private void Start()
	{
		// Only presses inside the central 60% of the screen start a gesture; on 1000x500 pixels
		// that is x 200..800, y 100..400.
		this.rectBoundingBox = new Rect(0.2f * (float)Screen.width, 0.2f * (float)Screen.height, 0.6f * (float)Screen.width, 0.6f * (float)Screen.height);
	}

	/// <summary>
	/// Drops all gesture state and targets so the view goes back to following the aircraft.
	/// </summary>
	public void Reset()
	{
		this.setted = false;
		this.TargetZoom = 0f;
		this.TargetZoomDelta = 0f;
		this.TargetPan = Vector2.zero;
		this.TargetPanDelta = Vector2.zero;
		this.dragging = false;
		this.mousedown = -1;
		this.initialDistance = 0f;
		this.fingerId1 = -1;
		this.fingerId2 = -1;
	}

	protected virtual void Update()
	{
		if (Master.GameState != eGameState.PLAYING || Master.Paused)
		{
			return;
		}
		if (!Master.RemoteControlled)
		{
			if (!Master.InputKeyboard)
			{
				Touch[] touches = Input.touches;
				for (int i = 0; i < touches.Length; i++)
				{
					Touch touch = touches[i];
					TouchPhase phase = touch.phase;
					switch (phase)
					{
					case TouchPhase.Began:
						// Positions are stored as fractions of screen size. The first tracked
						// touch pans, and any later one becomes the second finger, replacing an
						// earlier second finger.
						if (this.rectBoundingBox.Contains(touch.position))
						{
							if (this.fingerId1 == -1)
							{
								this.firstTouchPosition = new Vector2(Mathf.Clamp(touch.position.x / (float)Screen.width, -1f, 1f), Mathf.Clamp(touch.position.y / (float)Screen.height, -1f, 1f));
								this.fingerId1 = touch.fingerId;
							}
							else
							{
								this.secondTouchPosition = new Vector2(Mathf.Clamp(touch.position.x / (float)Screen.width, -1f, 1f), Mathf.Clamp(touch.position.y / (float)Screen.height, -1f, 1f));
								this.fingerId2 = touch.fingerId;
							}
						}
						break;
					case TouchPhase.Moved:
						if (this.fingerId2 == -1)
						{
							if (touch.fingerId == this.fingerId1)
							{
								Vector2 dragOffset = this.firstTouchPosition - new Vector2(Mathf.Clamp(touch.position.x / (float)Screen.width, -1f, 1f), Mathf.Clamp(touch.position.y / (float)Screen.height, -1f, 1f));
								// A move under 0.05 of the screen is not a drag. Once dragging,
								// the delta is five times the offset, so dragging a tenth of the
								// screen pans by 0.5.
								if (!this.dragging && dragOffset.magnitude > 0.05f)
								{
									this.dragging = true;
									this.setted = true;
								}
								if (this.dragging)
								{
									this.TargetPanDelta = dragOffset * 5f;
								}
							}
						}
						else
						{
							// With two fingers only the positions are updated here; the zoom delta
							// is computed after the loop.
							this.dragging = true;
							if (touch.fingerId == this.fingerId1)
							{
								this.firstTouchPosition = new Vector2(Mathf.Clamp(touch.position.x / (float)Screen.width, -1f, 1f), Mathf.Clamp(touch.position.y / (float)Screen.height, -1f, 1f));
							}
							else if (touch.fingerId == this.fingerId2)
							{
								this.secondTouchPosition = new Vector2(Mathf.Clamp(touch.position.x / (float)Screen.width, -1f, 1f), Mathf.Clamp(touch.position.y / (float)Screen.height, -1f, 1f));
							}
						}
						break;
					default:
						if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
						{
							if (touch.fingerId == this.fingerId1)
							{
								// Releasing the first finger without a drag acts as a tap that
								// recentres and hands the pan back to the aircraft roll.
								if (!this.dragging)
								{
									this.TargetPan = Vector2.zero;
									this.TargetZoom = 0f;
									this.setted = false;
								}
								else
								{
									this.TargetPan = new Vector2(Mathf.Clamp(this.TargetPan.x + this.TargetPanDelta.x, -1f, 1f), Mathf.Clamp(this.TargetPan.y + this.TargetPanDelta.y, -1f, 1f));
								}
								this.TargetPanDelta = Vector2.zero;
								this.dragging = false;
								this.fingerId1 = -1;
							}
							if (touch.fingerId == this.fingerId2)
							{
								this.TargetZoom = Mathf.Clamp(this.TargetZoom + this.TargetZoomDelta, -1f, 1f);
								this.initialDistance = 0f;
								this.TargetZoomDelta = 0f;
								this.secondTouchPosition = Vector2.zero;
								this.fingerId2 = -1;
							}
						}
						break;
					}
				}
				if (this.fingerId2 > -1)
				{
					// The finger spacing on the first frame of the pinch is the reference;
					// spreading from 0.3 to 0.4 gives a zoom delta of (0.3-0.4)*5 = -0.5.
					if (this.initialDistance == 0f)
					{
						this.initialDistance = Vector2.Distance(this.firstTouchPosition, this.secondTouchPosition);
					}
					this.TargetZoomDelta = (this.initialDistance - Vector2.Distance(this.firstTouchPosition, this.secondTouchPosition)) * 5f;
				}
			}
			else if (this.mousedown == -1)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// A press outside the central area ends Update for this frame, skipping the
					// easing and rotation below.
					if (!this.rectBoundingBox.Contains(Input.mousePosition))
					{
						return;
					}
					this.mousedown = 0;
					this.firstTouchPosition = new Vector2(Mathf.Clamp(Input.mousePosition.x / (float)Screen.width, -1f, 1f), Mathf.Clamp(Input.mousePosition.y / (float)Screen.height, -1f, 1f));
				}
				if (Input.GetMouseButtonDown(1))
				{
					if (!this.rectBoundingBox.Contains(Input.mousePosition))
					{
						return;
					}
					this.mousedown = 1;
					this.firstTouchPosition = new Vector2(Mathf.Clamp(Input.mousePosition.x / (float)Screen.width, -1f, 1f), Mathf.Clamp(Input.mousePosition.y / (float)Screen.height, -1f, 1f));
				}
			}
			else
			{
				if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
				{
					if (!this.dragging)
					{
						this.TargetPan = Vector2.zero;
						this.TargetZoom = 0f;
						this.setted = false;
					}
					else
					{
						this.TargetPan = new Vector2(Mathf.Clamp(this.TargetPan.x + this.TargetPanDelta.x, -1f, 1f), Mathf.Clamp(this.TargetPan.y + this.TargetPanDelta.y, -1f, 1f));
						this.TargetZoom = Mathf.Clamp(this.TargetZoom + this.TargetZoomDelta, -1f, 1f);
					}
					this.TargetPanDelta = Vector2.zero;
					this.TargetZoomDelta = 0f;
					this.mousedown = -1;
					this.dragging = false;
					return;
				}
				// While a button is held, left drags pan on both axes and right drags zoom from
				// horizontal movement only.
				Vector2 dragOffset = this.firstTouchPosition - new Vector2(Mathf.Clamp(Input.mousePosition.x / (float)Screen.width, -1f, 1f), Mathf.Clamp(Input.mousePosition.y / (float)Screen.height, -1f, 1f));
				if (!this.dragging && dragOffset.magnitude > 0.05f)
				{
					this.dragging = true;
					this.setted = true;
				}
				if (this.dragging)
				{
					if (this.mousedown == 0)
					{
						this.TargetPanDelta = dragOffset * 5f;
					}
					if (this.mousedown == 1)
					{
						this.TargetZoomDelta = dragOffset.x * 5f;
					}
				}
			}
			if (!this.setted)
			{
				// With no user-set view the pan tracks roll: a 30 degree bank gives sin(30°)*0.2 =
				// 0.1.
				this.TargetPan = new Vector2(Mathf.Sin(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.z * Mathf.Deg2Rad) * 0.2f, 0f);
			}
			// Easing by Time.deltaTime*5 closes about a twelfth of the remaining gap per frame at
			// 60 fps.
			InputManager.ActiveInputManager.setPanAngle(Vector2.Lerp(InputManager.ActiveInputManager.PanAngle, new Vector2(Mathf.Clamp(this.TargetPan.x + this.TargetPanDelta.x, -1f, 1f), Mathf.Clamp(this.TargetPan.y + this.TargetPanDelta.y, -1f, 1f)), Time.deltaTime * 5f));
			InputManager.ActiveInputManager.setZoom(Mathf.Lerp(InputManager.ActiveInputManager.Zoom, Mathf.Clamp(this.TargetZoom + this.TargetZoomDelta, -1f, 1f), Time.deltaTime * 5f));
		}
		// Each unit of the angles from SetPanAngle is 50 degrees: AngleY pitches, and AngleX yaws
		// with its sign flipped.
		base.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(base.transform.localEulerAngles.x, this.AngleY * 50f, Time.deltaTime * 5f), Mathf.LerpAngle(base.transform.localEulerAngles.y, -this.AngleX * 50f, Time.deltaTime * 5f), 0f);
		Level.ActiveLevel.CockpitCamera.transform.localEulerAngles = base.transform.localEulerAngles;
	}
}
