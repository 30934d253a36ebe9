/*
 * Bullet that steers toward the closest active unit after a short wake-up delay. Launch applies
 * the initial force and remembers it. Each frame after waking, homingForce is blended toward a
 * force aimed at the target and reapplied as the bullet's whole velocity. Unless CanTurnBack is
 * set, steering ends once it has lost too much strength or turned too far from the launch
 * direction.
 */
using UnityEngine;

public class HomingBullet : BaseBullet
{
	public float MaxTurnAngle = 45;
	public float Sensitivity;
	public bool CanTurnBack;

	/// <summary>
	/// Steering stops once the homing force falls to 80% of the launch magnitude.
	/// </summary>
	float minForceChangeRatio = 0.8f;

	Vector2 targetingForce { get; set; }
	Vector2 homingForce { get; set; }
	Vector2 startForce { get; set; }
	float initialForceValue { get; set; }

	bool isAwake;

	public void Launch(Vector2 force, float forceScale, float awakeDelay = 0.2f)
	{
		isAwake = false;

		// The scaled force moves the bullet; the homing vector and its magnitude limit start from
		// the unscaled force.
		Rigid2D.AddForce(force * forceScale, ForceMode2D.Force);

		homingForce = startForce = force;
		initialForceValue = startForce.magnitude;

		lastPos = transform.localPosition;

		Invoke("Wake", awakeDelay);
	}

	void Wake()
	{
		isAwake = true;
	}

	protected override void Update()
	{
		// Off-screen check against CameraSize on both axes, without the camera offset.
		if (Mathf.Abs(lastPos.y) < Mathf.Abs(transform.localPosition.y) && (transform.localPosition.y > GameController.Instance.CameraSize || transform.localPosition.y < -GameController.Instance.CameraSize)
		    || Mathf.Abs(lastPos.x) < Mathf.Abs(transform.localPosition.x) && (transform.localPosition.x > GameController.Instance.CameraSize || transform.localPosition.x < -GameController.Instance.CameraSize)
		)
		{
			SelfRecycle();
		}

		base.Update();

		// A lost or inactive target is replaced by the closest unit from UnitController; with none
		// the bullet keeps its current velocity.
		if (Target == null || !Target.IsActive)
		{
			Target = UnitController.Instance.GetClosestUnit(null);
		}

		if (Target != null && isAwake && Target.IsActive)
		{
			if (!CanTurnBack)
			{
				// Without CanTurnBack, steering ends for the rest of the flight once the force is
				// weak or the turn exceeds MaxTurnAngle, e.g. 50 degrees off launch with the
				// default 45.
				if (homingForce.magnitude <= initialForceValue * minForceChangeRatio || Mathf.Abs(Utility.GetAngleBetweenVectors(startForce, homingForce)) > MaxTurnAngle)
				{
					return;
				}
			}

			targetingForce = Utility.GetForceVector(transform, Target.transform) * MoveSpeed;

			if (targetingForce != Vector2.zero)
			{
				// Closes smoothDeltaTime * Sensitivity of the gap each frame, e.g. Sensitivity 5
				// at 0.02 s closes 10%.
				homingForce += Time.smoothDeltaTime * Sensitivity * (targetingForce - homingForce);

				// Zeroing velocity first makes the impulse set the velocity to homingForce over
				// mass instead of adding to it.
				Rigid2D.velocity = Vector2.zero;
				Rigid2D.AddForce(homingForce, ForceMode2D.Impulse);
			}
		}
	}

	public override void SelfRecycle()
	{
		base.SelfRecycle();

		// Clears isAwake so a recycled bullet does not steer before its next Launch.
		isAwake = false;
	}
}
