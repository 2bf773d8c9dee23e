/*
 * Slides a control between its placed position and a position offset by the target's size in one
 * direction, using a 0..1 blend where 1 means hidden. Setting isHide changes only the target
 * value. Update eases the blend toward it and sends Hided or Showed once it snaps into place. A
 * coroutine can optionally show the control a set time after it is enabled.
 */
using UnityEngine;
using System.Collections;

public partial class SingleControlManager_Hider : MonoBehaviour
{
	public enum HideDirection{
		Up,Down,Left,Right
	}
	public SingleControlManager target;
	public HideDirection hideDirection;

	public bool showAtStart;
	public bool startOut=true;

	public float showAtStartAfter=1f;

	
	public float showVelocity = 10f;
	public float hideVelocity=2f;

	public bool isHide{
		get { return (targetPosition == 1); }
		set { targetPosition = value?1:0;}
	}

	public bool isMoving
	{
		get { return !(targetPosition == currentPosition); }
	}
	float currentPosition = 1;
	Vector3 showCoordinate, hideCoordinate;
	float targetPosition = 1;
	void Awake()
	{
		// The show position is wherever the control was placed; the hide position is offset from
		// it by the target's size along the chosen axis.
		Vector3 sizeForLocalCenter = target.getSizeForLocalcoordinate();

		showCoordinate = transform.localPosition;
		hideCoordinate = transform.localPosition;

		if (hideDirection == HideDirection.Up)
		{
			hideCoordinate += Vector3.up * sizeForLocalCenter.y;
		}
		if (hideDirection == HideDirection.Down)
		{
			hideCoordinate -= Vector3.up * sizeForLocalCenter.y;
		}
		if (hideDirection == HideDirection.Right)
		{
			hideCoordinate += Vector3.right * sizeForLocalCenter.x;
		}
		if (hideDirection == HideDirection.Left)
		{
			hideCoordinate -= Vector3.right * sizeForLocalCenter.x;
		}

		isHide=startOut;
		if(startOut)
		{
			this.transform.localPosition=hideCoordinate;
			currentPosition=1;
			targetPosition=1;
		}else{
			this.transform.localPosition=showCoordinate;
			currentPosition=0;
			targetPosition=0;
		}


	}

	void OnEnable()
	{
		if(showAtStart) 
		{
			StartCoroutine(autoShow());
		}
	}

	IEnumerator autoShow()
	{
		yield return new WaitForSeconds(showAtStartAfter);
		isHide=false;
		// This is cleared so that later re-enables do not schedule the show again.
		showAtStart=false;
	}

	void Update ()
	{
		if (currentPosition != targetPosition)
		{
			
			// Rising toward 1 means hiding, so hideVelocity applies; falling toward 0 uses
			// showVelocity.
			if (currentPosition < targetPosition)
			{
				currentPosition = Mathf.Lerp(currentPosition, targetPosition, Time.deltaTime *hideVelocity);
			}
			else
			{
				currentPosition = Mathf.Lerp(currentPosition, targetPosition, Time.deltaTime *showVelocity);
			}
			// A lerp alone never lands exactly on the target, so the blend snaps within 0.01:
			// 0.995 heading to 1 becomes 1. After that, Update skips this block, so the message is
			// sent once.
			if (Mathf.Abs(currentPosition - targetPosition) < 0.01f)
			{
				currentPosition = targetPosition;

				if (isHide)
				{
					gameObject.SendMessage("Hided", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					gameObject.SendMessage("Showed", SendMessageOptions.DontRequireReceiver);
				}
			}

			// A blend of 0.5 puts the control halfway between the show and hide positions.
			transform.localPosition = Vector3.Lerp(showCoordinate, hideCoordinate, currentPosition);
		}
	}


}
