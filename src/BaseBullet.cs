/*
 * Pooled projectile base. Trigger waits AwakeDelay, then shows the skin and marks the bullet
 * active. While active, Update turns it to face its direction of travel and recycles it once it
 * moves outward past the visible area. On contact with a live unit, player or meteorite it applies
 * Damage and recycles itself. A normal bullet hides and returns to the pool after one second,
 * decrementing the UnitController object count that BulletPattern increments. A particle bullet
 * shows an explosion and returns at once.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BaseBullet : BaseEntity
{
	public BaseUnit Target;
	/// <summary>
	/// When set, a hit passes Damage to an explosion effect and returns the bullet to the pool
	/// immediately instead of after the one-second delay.
	/// </summary>
	public bool isParticalBullet;

	/// <summary>
	/// Position from the previous active frame. Comparing it with worldPos tells whether the bullet
	/// moves away from the origin on each axis, and which way it should face.
	/// </summary>
	protected Vector2 lastPos { get; set; }
	protected Vector2 worldPos { get; set; }
	public float AwakeDelay { get; set; }
	public float MoveSpeed { get; set; }
	public float Damage { get; set; }

	public virtual void Trigger()
	{
		StartCoroutine("CoTrigger");
	}

	IEnumerator CoTrigger()
	{
		// Until AwakeDelay elapses the bullet stays inactive, so Update and collisions ignore it.
		yield return new WaitForSeconds(AwakeDelay);

		// Seeding lastPos here keeps the first active Update from measuring rotation against a
		// position left over from a previous use of this pooled object.
		lastPos = transform.position;

		SetSkinActive(true);
		IsActive = true;
	}

	public virtual void SelfRecycle()
	{
		// The guard makes repeated calls harmless, so the object count drops only once per shot.
		if (IsActive)
		{
			IsActive = false;

			// Back to the neutral layer; BulletPattern assigns the enemy or player bullet layer
			// again on each spawn.
			gameObject.layer = LayerMask.NameToLayer("Gameplay");

			if (Rigid2D != null)
			{
				Rigid2D.velocity = Vector2.zero;
			}

			SetSkinActive(false);

			// The object stays in the scene, hidden and inactive, for one second before returning
			// to the pool.
			Invoke("SelfRecycleDelay", 1f);

			if (UnitController.Instance != null)
			{
				UnitController.Instance.UpdateObjectCount(-1);
			}
		}
	}

	/// <summary>
	/// Returns to the pool at once, without hiding the skin or changing the UnitController object
	/// count.
	/// </summary>
	public void ParticalSelfRecycle()
	{
		if (IsActive)
		{
			IsActive = false;

			gameObject.layer = LayerMask.NameToLayer("Gameplay");

			if (Rigid2D != null)
			{
				Rigid2D.velocity = Vector2.zero;
			}

			SelfRecycleDelay();
		}
	}

	void SelfRecycleDelay()
	{
		this.Recycle<BaseBullet>();
	}

	protected virtual void Update()
	{
		if (IsActive)
		{
			worldPos = transform.position;

			// Recycles only when the bullet is both moving outward on an axis (its absolute
			// coordinate grew since last frame) and past that axis limit. The limit is the
			// camera's vertical extent around its y plus 5 units, or half the screen width plus 1.
			// E.g. with CameraSize 10 and camera y 0, a bullet at y 15.5 moving up is recycled;
			// one at 15.5 moving down is not.
			if (Mathf.Abs(lastPos.y) < Mathf.Abs(worldPos.y) && (worldPos.y > Constants.CameraSize + GameController.Instance.MainCamera.transform.localPosition.y + 5f || worldPos.y < -Constants.CameraSize + GameController.Instance.MainCamera.transform.localPosition.y - 5f)
			    || Mathf.Abs(lastPos.x) < Mathf.Abs(worldPos.x) && (worldPos.x > UIController.ScreenSize.x / 2f + 1f || worldPos.x < -UIController.ScreenSize.x / 2f - 1f)
			)
			{
				SelfRecycle();
			}

			if (lastPos != worldPos)
			{
				// The angle from the current position back to the previous one, turned 180
				// degrees, points the sprite along its travel. When the bullet has not moved this
				// is skipped, so it keeps its heading.
				float rotateAngle = Utility.GetAngleBetweenPos(transform.position, lastPos);

				transform.localEulerAngles = new Vector3(0, 0, rotateAngle + 180);

				lastPos = worldPos;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (!IsActive)
		{
			return;
		}

		if (collision.CompareTag("Unit") || collision.CompareTag("Player"))
		{
			BaseUnit unit = collision.GetComponent<BaseUnit>();

			// Only a live unit inside the stage takes damage; otherwise the bullet passes through
			// and stays active.
			if (unit.IsActive && unit.Data.CurrentHP > 0 && unit.IsInStage())
			{
				unit.OnHit(Damage);

				if (isParticalBullet)
				{
					EffectController.Instance.ShowExplosionEffect(unit.transform.position,false,false,Damage);
					ParticalSelfRecycle();
				}
				else
				{
					SelfRecycle();
				}
			}
		}
		else if (collision.CompareTag("Meteorite"))
		{
			// Meteorites are bullets themselves, so they take damage through their own OnHit
			// rather than BaseUnit.
			Meteorite meteorite = collision.GetComponent<Meteorite>();

			if (meteorite.IsActive && meteorite.HP > 0)
			{
				meteorite.OnHit(Damage);

				if (isParticalBullet)
				{
					EffectController.Instance.ShowExplosionEffect(meteorite.transform.position, false, false, Damage);
					ParticalSelfRecycle();
				}
				else
				{
					SelfRecycle();
				}
			}
		}
	}
}
