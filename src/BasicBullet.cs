/*
 * Adds a second off-screen check before the base update. Using local position and CameraSize on
 * both axes with no margin, it recycles a bullet that is moving outward and past the camera
 * bounds.
 */
using UnityEngine;

public class BasicBullet : BaseBullet
{
	protected override void Update()
	{
		// Runs even while inactive, but SelfRecycle ignores inactive bullets, so only live ones
		// are affected.
		if (Mathf.Abs(lastPos.y) < Mathf.Abs(transform.localPosition.y) && (transform.localPosition.y > GameController.Instance.CameraSize + GameController.Instance.MainCamera.transform.localPosition.y || transform.localPosition.y < -GameController.Instance.CameraSize + GameController.Instance.MainCamera.transform.localPosition.y)
			|| Mathf.Abs(lastPos.x) < Mathf.Abs(transform.localPosition.x) && (transform.localPosition.x > GameController.Instance.CameraSize + GameController.Instance.MainCamera.transform.localPosition.x || transform.localPosition.x < -GameController.Instance.CameraSize + GameController.Instance.MainCamera.transform.localPosition.x)
		)
		{
			SelfRecycle();
		}

		base.Update();
	}
}
