/*
 * Weapon component that turns inspector settings into timed volleys of pooled bullets. Fire
 * schedules DoFire once or repeatedly. Each DoFire plans a volley per muzzle in DoFireFromMuzzle
 * as a list of batches whose bullets carry an Order. CoSpawnBullets then spawns one batch at a
 * time, FireRate seconds apart, turning each Order into an angle and sideways offset.
 * UpdateMuzzles calls StopFire, which cancels the invoke and all coroutines, so Fire must be
 * called again afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class Bullet
{
	/// <summary>
	/// Slot index. In symmetric mode 0 is the centre line and ±n the nth slot to either side; in
	/// rotating mode it runs from 0 to TotalBullets - 1.
	/// </summary>
	public int Order { get; set; }
}

class BulletBatch
{
	public List<Bullet> ListBullets = new List<Bullet>();

	/// <summary>
	/// Seconds to wait after spawning this batch before the next one.
	/// </summary>
	public float BatchDelay { get; set; }
}

public class BulletPattern : MonoBehaviour
{
	public bool IsEnemy = true;

	public string BulletID = "B1";
	public float BulletDamage { get; set; }

	public float MissileFireRate;

	public float BulletSpeed = 1;
	public Vector2 BulletScale;

	[Tooltip("Number of simultaneous bullets that go exactly at the same time")]
	public int NumSimultaneousBullets = 1;

	[Tooltip("Total number of bullets in a shot")]
	public int TotalBullets = 1;

	[Tooltip("Angle (in degree) between 2 batches of bullets")]
	public float AngleGap;

	[Tooltip("Start distance between 2 batches of bullets")]
	public float DistanceGap;

	[Tooltip("Y offset of the shot from muzzle's position (in world position)")]
	public float OffsetY;

	[Tooltip("Interval between shots (in seconds)")]
	public float FireRate;

	[Tooltip("Duration of the continuous/frenzy shot")]
	public float Duration;

	[Tooltip("How long this weapon will need to wait before it can attack again")]
	public float Cooldown = 4f;

	[Tooltip("Order (index) of the bullet to start the shot")]
	public int ShotStartOrder;

	[Tooltip(" Side of shots: 0 means weapon will shoot left-right, side-by-side, step-after-step, 1 means counter clockwise, -1 means clockwise")]
	public int ShotStartSide;

	public bool IsContinuous = true;

	[Tooltip("Used for InvokeRepeating every after either FireRate (if IsContinuous) or Cooldown")]
	public bool Loop = true;

	[Tooltip("Will the shot follow target?")]
	public bool IsTargetTracking;
	public Transform Target;

	[Tooltip("Shots will be delivered from different muzzle positions, as if a unit has multiple weapons")]
	public Vector2[] MuzzlePositions;

	public bool IsEditorMode;

	/// <summary>
	/// Parent for spawned bullets: the editor's game field in editor mode, otherwise
	/// UnitController's spawn field.
	/// </summary>
	Transform spawnField
	{
		get
		{
			return IsEditorMode ? EditorSpawnField.Instance.GameField : UnitController.Instance.SpawnField;
		}
	}

	Vector2 spawnPos
	{
		get
		{
			return (Vector2)transform.position;
		}
	}

	float startTime;

	public void Fire(float delay)
	{
		if (Loop)
		{
			// A zero scale from the inspector is treated as unset and becomes 1.
			if (BulletScale == Vector2.zero)
			{
				BulletScale = Vector2.one;
			}

			if (IsEnemy)
			{
				// Enemy weapons ignore the given delay and overwrite BulletSpeed and FireRate on
				// this component with random values from DataController's ranges, so later volleys
				// keep them.
				delay = UnityEngine.Random.Range(DataController.Instance.random.delay[0], DataController.Instance.random.delay[1]);
                BulletSpeed = UnityEngine.Random.Range(DataController.Instance.random.speed[0], DataController.Instance.random.speed[1]);
                FireRate = UnityEngine.Random.Range(DataController.Instance.random.rate[0], DataController.Instance.random.rate[1]);
            }

			// Repeats every FireRate seconds when continuous, otherwise every Cooldown seconds.
			InvokeRepeating("DoFire", delay, IsContinuous ? FireRate : Cooldown);

			StartCoroutine(RocketFire());
		}
		else
		{
			Invoke("DoFire", delay);
		}
	}

	/// <summary>
	/// After 2 seconds, spawns a Rocket here every MissileFireRate seconds, but only for the player
	/// flying ship ID 3. The loop ends only when StopFire stops all coroutines.
	/// </summary>
	IEnumerator RocketFire()
	{
		yield return new WaitForSeconds(2);
		while (true)
		{
			yield return new WaitForSeconds(MissileFireRate);
			if (IsEnemy == false && Global.Instance.ShipIDToUse == 3)
			{
				ObjectPool.Spawn<Rocket>("Rocket", UnitController.Instance.SpawnField, transform.position);
			}
		}
	}

	void DoFire()
	{
		if (!IsEnemy && !Global.Instance.isEditorMode)
		{
			SoundController.Instance.PlaySingle(UISfxController.Instance.SfxBulletSound);
		}

		// Each muzzle offset fires its own full volley; without muzzles the volley comes from the
		// weapon's own position.
		if (MuzzlePositions.Length > 0)
		{
			for (int i = 0; i < MuzzlePositions.Length; i++)
			{
				DoFireFromMuzzle(MuzzlePositions[i]);
			}
		}
		else
		{
			DoFireFromMuzzle(Vector2.zero);
		}
	}

	void DoFireFromMuzzle(Vector3 pos, bool noDelay = false)
	{
		List<BulletBatch> listBulletBatches = new List<BulletBatch>();

		startTime = Time.realtimeSinceStartup;

		int order;
		int numBullets = TotalBullets;
		// An odd simultaneous count splits into paired side slots plus one centre bullet, e.g. 3
		// gives 2 paired slots and a centre.
		int numSimulNoZeroOrderBullets = NumSimultaneousBullets % 2 == 1 ? NumSimultaneousBullets - 1 : NumSimultaneousBullets;

		float fireRatePlus = FireRate;

		int realNumFired = 0;

		if (ShotStartSide == 0)
		{
			for (int i = 0; i < numBullets; i += numSimulNoZeroOrderBullets)
			{
				int quantity = 0;
				if (i < numBullets - numSimulNoZeroOrderBullets)
				{
					quantity = numSimulNoZeroOrderBullets;
				}
				else
				{
					quantity = numBullets - i;
				}

				BulletBatch bulletBatch = new BulletBatch();

				bulletBatch.BatchDelay = FireRate;

				for (int j = 0; j < quantity; j++)
				{
					// j maps to orders 1, -1, 2, -2, ..., so bullets alternate sides moving
					// outward.
					order = j % 2 == 0 ? 1 : -1;
					order *= 1 + j / 2;

					bulletBatch.ListBullets.Add(new Bullet
					{
						Order = order
					});
				}

				if (NumSimultaneousBullets % 2 == 1)
				{
					// The centre bullet uses an extra count from the total. With TotalBullets 6
					// and NumSimultaneousBullets 3, i=0 builds orders 1, -1, 0 and moves i to 1.
					// The loop step then takes i to 3 and the next batch is again 1, -1, 0.
					// realNumFired reaches 6, ending the plan at two batches.
					i++;

					bulletBatch.ListBullets.Add(new Bullet
					{
						Order = 0
					});
				}

				listBulletBatches.Add(bulletBatch);

				realNumFired += NumSimultaneousBullets;

				// Stops after TotalBullets when Duration is 0; otherwise when batches times
				// FireRate cover Duration. E.g. FireRate 0.2 and Duration 1 with one bullet per
				// batch stops after 5 batches.
				if (realNumFired >= numBullets && Duration == 0 || Duration > 0 && realNumFired * fireRatePlus >= Duration)
				{
					break;
				}
			}
		}
		else
		{
			// Rotating mode: batches walk slots 0 to TotalBullets - 1 in the ShotStartSide
			// direction, wrapping at either end. DistanceGap is zeroed on the component, so these
			// bullets and later volleys start without sideways spread.
			DistanceGap = 0;

			int nextOrder = ShotStartOrder;

			while (true)
			{
				fireRatePlus = FireRate;
				// The first batch counts as no time toward Duration.
				if (realNumFired == 0)
				{
					fireRatePlus = 0;
				}

				if (ShotStartSide > 0 && nextOrder > numBullets - 1)
				{
					nextOrder -= numBullets;
				}
				if (ShotStartSide < 0 && nextOrder < 0)
				{
					nextOrder += numBullets;
				}

				int quantity = 0;
				// Full batches until the remainder, which takes whatever is left of TotalBullets.
				if (realNumFired < numBullets - NumSimultaneousBullets)
				{
					quantity = NumSimultaneousBullets;
				}
				else
				{
					quantity = numBullets - realNumFired;
				}

				BulletBatch bulletBatch = new BulletBatch();

				bulletBatch.BatchDelay = FireRate;

				for (int j = 0; j < quantity; j++)
				{
					bulletBatch.ListBullets.Add(new Bullet
					{
						Order = nextOrder
					});

					nextOrder += ShotStartSide;

					if (ShotStartSide > 0 && nextOrder > numBullets - 1)
					{
						nextOrder -= numBullets;
					}
					if (ShotStartSide < 0 && nextOrder < 0)
					{
						nextOrder += numBullets;
					}
				}

				listBulletBatches.Add(bulletBatch);

				realNumFired += NumSimultaneousBullets;

				if (realNumFired >= numBullets && Duration == 0 || Duration > 0 && realNumFired * fireRatePlus >= Duration)
				{
					break;
				}

				// Advances one more slot between batches, so with one bullet per batch, start 0
				// and side 1 the orders go 0, then 2.
				nextOrder += ShotStartSide;
			}
		}
		StartCoroutine(CoSpawnBullets(pos, listBulletBatches));
	}

	IEnumerator CoSpawnBullets(Vector2 muzzlePos, List<BulletBatch> listBulletBatches)
	{
		bool even = false;

		// Enemy shots aim along the weapon's z minus 90 degrees and their sprites turn another
		// 180; player shots aim along z plus 90 without the flip.
		int direction = IsEnemy ? 90 : -90;
		float anglePlus = IsEnemy ? 180 : 0;

		for (int i = 0; i < listBulletBatches.Count; i++)
		{
			// Batch parity decides whether slots straddle the aim line (even) or include it (odd).
			even = listBulletBatches[i].ListBullets.Count % 2 == 0;

			// Tracking re-aims the whole weapon at the target before each batch, so later batches
			// follow a moving target.
			if (IsTargetTracking && Target != null)
			{
				transform.localEulerAngles = new Vector3(0, 0, Utility.GetAngleBetweenPos(transform.position, Target.position) + 180);
			}

			for (int j = 0; j < listBulletBatches[i].ListBullets.Count; j++)
			{
				BaseBullet bullet = ObjectPool.Spawn<BaseBullet>(BulletID, transform);
				bullet.Damage = BulletDamage;

				float angleBonus = 0;
				float distanceBonus = 0;

				if (listBulletBatches[i].ListBullets[j].Order != 0)
				{
					// Even batches shift each bullet half a gap back toward the centre. With
					// AngleGap 10, orders 1, -1, 2, -2 land at -5, +5, -15, +15 degrees from the
					// aim, while an odd batch 0, 1, -1 lands at 0, -10, +10.
					angleBonus = even ? listBulletBatches[i].ListBullets[j].Order / Mathf.Abs(listBulletBatches[i].ListBullets[j].Order) * AngleGap / 2 : 0;
					distanceBonus = even ? listBulletBatches[i].ListBullets[j].Order / Mathf.Abs(listBulletBatches[i].ListBullets[j].Order) * DistanceGap / 2 : 0;
				}

				float value = transform.localEulerAngles.z - direction - listBulletBatches[i].ListBullets[j].Order * AngleGap + angleBonus;

				// Unit direction times BulletSpeed. It is the launch impulse and, scaled by
				// OffsetY, moves the spawn point forward along the shot.
				Vector2 trustForce = new Vector2(Mathf.Cos(Mathf.Deg2Rad * value), Mathf.Sin(Mathf.Deg2Rad * value)) * BulletSpeed;

				bullet.transform.localEulerAngles = new Vector3(0, 0, -listBulletBatches[i].ListBullets[j].Order * AngleGap + angleBonus + anglePlus);

				bullet.transform.position = spawnPos;
				// Weapon world position plus the unrotated muzzle offset, a sideways DistanceGap
				// per slot and the forward OffsetY push.
				bullet.transform.position += (Vector3)muzzlePos + new Vector3(DistanceGap * listBulletBatches[i].ListBullets[j].Order - distanceBonus, 0) + (Vector3)trustForce * OffsetY;

				// Reparented only after positioning, from the weapon to the spawn field, so the
				// bullet no longer follows the weapon's transform.
				bullet.transform.SetParent(spawnField);
				bullet.transform.localScale = BulletScale;

				bullet.Rigid2D.AddForce(trustForce, ForceMode2D.Impulse);

				bullet.gameObject.layer = IsEnemy ? LayerMask.NameToLayer("EnemyBullet") : LayerMask.NameToLayer("PlayerBullet");

				// Trigger starts the bullet's AwakeDelay. Each spawn adds one to the object count
				// that BaseBullet.SelfRecycle takes back.
				bullet.Trigger();

				if (UnitController.Instance != null)
				{
					UnitController.Instance.UpdateObjectCount(1);
				}
			}

			yield return new WaitForSeconds(listBulletBatches[i].BatchDelay);
		}
	}

	/// <summary>
	/// positions must hold at least count entries. Firing stops here and resumes only through a new
	/// Fire call.
	/// </summary>
	public void UpdateMuzzles(int count, Vector2[] positions)
	{
		StopFire();

		MuzzlePositions = new Vector2[count];

		for (int i = 0; i < MuzzlePositions.Length; i++)
		{
			MuzzlePositions[i] = positions[i];
		}
	}

	public void StopFire()
	{
		// CancelInvoke drops the repeating DoFire; StopAllCoroutines ends RocketFire and any
		// volley still spawning batches.
		CancelInvoke();

		StopAllCoroutines();
	}
}
