/*
 * Moves a platform along one axis between minValue and maxValue, holding it at a default end while
 * idle and sending it to the other end while activated. DoStart sets the starting velocity and
 * makes speed positive. Each frame DoUpdate hands off to the horizontal or vertical routine, which
 * picks a direction from the activated flag and the default end. When the platform passes a limit,
 * that routine snaps it back to the limit and stops it. setPlatformActivated counts overlapping
 * requests, so the platform stays active until every request has been released.
 */
using UnityEngine;

public class ActivatedPlatform2D : Platform2D
{
	/// <summary>
	/// The resting end while inactive: left rests at minValue and travels to maxValue when
	/// activated, right does the reverse.
	/// </summary>
	public HorizDefault horizDefault = HorizDefault.right;
	public VertDefault vertDefault = VertDefault.bottom;
	public Direction movementAxis;
	public float speed = 5f;
	/// <summary>
	/// minValue and maxValue are world coordinates on the chosen axis (x or y) and are expected to
	/// satisfy minValue &lt;= maxValue.
	/// </summary>
	public float minValue;
	public float maxValue;
	public ParticleSystem effect;
	
	/// <summary>
	/// Number of activation requests still held. For example, two switches pressed give 2, and
	/// releasing one leaves the platform active.
	/// </summary>
	private int activeCount = 0;
	private bool activated;

	public enum Direction{
		horizontal,
		vertical
	}
	public enum HorizDefault
	{
		left,
		right
	}

	public enum VertDefault
	{
		top,
		bottom
	}
	
	protected override void DoStart()
	{
		// A negative speed seeds the velocity in the negative direction, then speed is made
		// positive because the update routines apply the sign themselves. For example, -5 gives
		// velocity (-5,0,0) and speed 5.
		if (speed < 0)
		{
			if(movementAxis == Direction.horizontal)
			{
				velocity = new Vector3(speed,0,0);
			}
			else if(movementAxis == Direction.vertical)
			{
				velocity = new Vector3(0,speed,0);
			}
			speed = speed * -1;
		}
		else
		{
			if(movementAxis == Direction.horizontal)
			{
				velocity = new Vector3(speed,0,0);
			}
			else if(movementAxis == Direction.vertical)
			{
				velocity = new Vector3(0,speed,0);
			}
		}
	}
	
	/// <summary>
	/// Characters standing on the platform are parented to its own transform, so they ride along
	/// with it.
	/// </summary>
	public override Transform ParentOnStand(RaycastCharacterController2D character)
	{
		return myTransform;
	}
	
	// Update the velocity for the platform's active and inactive states
	protected override void DoUpdate()
	{
		if(movementAxis == Direction.horizontal)
		{
			DoUpdateHorizontal();
		}
		else if(movementAxis == Direction.vertical)
		{
			DoUpdateVertical();
		}
		
	}
	
	/// <summary>
	/// At exactly the limit the "&lt;=" or "&gt;=" branch still applies full speed. Only after the
	/// platform overshoots is it snapped back. For example, with maxValue 10 and x at 10.2, x
	/// becomes 10 and velocity becomes zero.
	/// </summary>
	void DoUpdateHorizontal()
	{
		if (activated)
		{
			if(horizDefault == HorizDefault.left)
			{
				if (myTransform.position.x <= maxValue)
				{
					velocity = new Vector3(speed,0,0);
				}
				else if(myTransform.position.x >= maxValue)
				{
					myTransform.position = new Vector3(maxValue,myTransform.position.y,myTransform.position.z);
					velocity = new Vector3(0,0,0);
				}
			}
			else
			{
				if(myTransform.position.x >= minValue)
				{
					velocity = new Vector3(-1*speed,0,0);
				}
				else if(myTransform.position.x <= minValue)
				{
					myTransform.position = new Vector3(minValue,myTransform.position.y,myTransform.position.z);
					velocity = new Vector3(0,0,0);
				}
			}
		}
		else
		{
			if(horizDefault == HorizDefault.left)
			{
				if(myTransform.position.x >= minValue)
				{
					velocity = new Vector3(-1*speed,0,0);
				}
				else if(myTransform.position.x <= minValue)
				{
					myTransform.position = new Vector3(minValue,myTransform.position.y,myTransform.position.z);
					velocity = new Vector3(0,0,0);
				}
			}
			else
			{
				if(myTransform.position.x <= maxValue)
				{
					
					velocity = new Vector3(speed,0,0);
				}
				else if(myTransform.position.x >= maxValue)
				{
					myTransform.position = new Vector3(maxValue,myTransform.position.y,myTransform.position.z);
					velocity = new Vector3(0,0,0);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Mirrors the horizontal logic: bottom rests at minValue and rises to maxValue when activated,
	/// top is the reverse.
	/// </summary>
	void DoUpdateVertical()
	{
		if (activated)
		{	
			if(vertDefault == VertDefault.bottom)
			{
				if (myTransform.position.y <= maxValue)
				{
					velocity = new Vector3(0,speed,0);
				}
				else if(myTransform.position.y >= maxValue)
				{
					myTransform.position = new Vector3(myTransform.position.x,maxValue,myTransform.position.z);
					velocity = new Vector3(0,0,0);
				}
			}
			else if(vertDefault == VertDefault.top)
			{
				if(myTransform.position.y >= minValue)
				{
					velocity = new Vector3(0,-1*speed,0);
				}
				else if(myTransform.position.y <= minValue)
				{
					myTransform.position = new Vector3(myTransform.position.x,minValue,myTransform.position.z);
					velocity = new Vector3(0,0,0);
				}
			}
		}
		else
		{
			if(vertDefault == VertDefault.bottom)
			{
				if(myTransform.position.y >= minValue)
				{
					velocity = new Vector3(0,-1*speed,0);
				}
				else if(myTransform.position.y <= minValue)
				{
					myTransform.position = new Vector3(myTransform.position.x,minValue,myTransform.position.z);
					velocity = new Vector3(0,0,0);
				}
			}
			else if (vertDefault == VertDefault.top)
			{
				if (myTransform.position.y <= maxValue)
				{
					velocity = new Vector3(0,speed,0);
				}
				else if(myTransform.position.y >= maxValue)
				{
					myTransform.position = new Vector3(myTransform.position.x,maxValue,myTransform.position.z);
					velocity = new Vector3(0,0,0);
				}
			}
		}
	}
	
	/// <summary>
	/// Only the change from 0 to 1 request starts motion and the effect, and only the change from 1
	/// to 0 stops them. Calls with true and false must therefore come in pairs, and effect must be
	/// assigned.
	/// </summary>
	public void setPlatformActivated(bool active) 
	{
		if (active) {
			activeCount ++;
			if (activeCount == 1) {
				// Re-seeds velocity from the now-positive speed before the update routines take
				// over.
				DoStart();
				effect.Play();
				activated = true;
			}
		} else {
			activeCount --;
			if (activeCount == 0) {
				effect.Stop();
				activated = false;
			}
		}
	}
}
