/*
 * Spawns pooled impact effects at a position, picking the prefab from the caller's flags and the
 * global boss and ship state. Particle effects are returned to the pool after one second by a
 * coroutine. The non-enemy impact is not recycled here. The explosion fields are shared by every
 * call.
 */
using UnityEngine;
using System.Collections;

public class EffectController : MonoBehaviour
{
	public static EffectController Instance { get; set; }

	ParticleSystem explosion;
    GameObject explosionObj;

    void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Branch order matters: a non-enemy impact wins over the boss check, and the boss check wins
	/// over the ship choice.
	/// </summary>
	public void ShowExplosionEffect(Vector2 pos, bool isEnemy = true, bool isPlayer = false, float dame = 0)
	{
		if(!isEnemy){
            explosionObj = ObjectPool.Spawn("BlueImpact", UnitController.Instance.SpawnField);
            Debug.Log("Dame : " + dame);
            // The spawned BlueImpact carries the damage value, so it needs a BaseBlueBullet
            // component.
            explosionObj.GetComponent<BaseBlueBullet>().Damage = dame;
			explosionObj.transform.position = pos;
            return;
		}
		if(Global.Instance.isBoss){
			explosion = ObjectPool.Spawn<ParticleSystem>("BossImpact", UnitController.Instance.SpawnField);
			StartCoroutine(CoRecycleExplosion(explosion, 1));
			explosion.transform.position = pos;
			return;
		}
		// IDs 3 and 4 both use the yellow impact.
		switch(Global.Instance.ShipIDToUse){
		case 0:
			explosion = ObjectPool.Spawn<ParticleSystem>("BlueRocketImpact", UnitController.Instance.SpawnField);
			break;
		case 1:
			explosion = ObjectPool.Spawn<ParticleSystem>("GreenRocketImpact", UnitController.Instance.SpawnField);
			break;
		case 2:
			explosion = ObjectPool.Spawn<ParticleSystem>("RedRocketImpact", UnitController.Instance.SpawnField);
			break;
		case 3:
			explosion = ObjectPool.Spawn<ParticleSystem>("YellowRocketImpact", UnitController.Instance.SpawnField);
			break;
		case 4:
			explosion = ObjectPool.Spawn<ParticleSystem>("YellowRocketImpact", UnitController.Instance.SpawnField);
			break;
		}

		// The coroutine yields before its first step, so setting the position just after still
		// happens this frame.
		StartCoroutine(CoRecycleExplosion(explosion, 1));
		explosion.transform.position = pos;
	}

	/// <summary>
	/// Waits delay seconds, then returns the particle system to the pool.
	/// </summary>
	IEnumerator CoRecycleExplosion(ParticleSystem e, float delay)
	{
		yield return new WaitForSeconds(delay);
		e.Recycle();
	}
}
