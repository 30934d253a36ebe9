/*
 * Meteorite handled as an enemy bullet with its own HP, dust and trail effects, and a size chosen
 * from the spawn scale. Bullets call OnHit to damage it, and at zero HP it recycles with an
 * explosion and sounds. Any recycle while active also lowers UnitController's meteorite count and
 * asks it for a drop here. Through BaseBullet it deals 1 damage to units or players it touches,
 * then recycles.
 */
using DG.Tweening;
using UnityEngine;

public class Meteorite : BaseBullet
{
	public float HP { get; set; }

	[SerializeField] CapsuleCollider2D Collider2D;
	[SerializeField] ParticleSystem eDust;
	[SerializeField] TrailRenderer trail;
	[SerializeField] Sprite[] avatars;
	public void Activate(Vector2 force, float scale)
	{
		// Scale picks one of three sizes: below 0.9 small, below 1.2 medium, otherwise large, e.g.
		// 1.0 gives avatars[1] with a 0.7 collider.
		if (scale < 0.9f)
		{
			Avatar = avatars[0];
			Collider2D.size = new Vector2(0.5f, 0.5f);
			trail.widthMultiplier = 0.5f;
		}
		else if (scale < 1.2f)
		{
			Avatar = avatars[1];
			Collider2D.size = new Vector2(0.7f, 0.7f);
			trail.widthMultiplier = 0.9f;
		}
		else
		{
			Avatar = avatars[2];
			Collider2D.size = new Vector2(1.3f, 1.3f);
			trail.widthMultiplier = 1.7f;
		}

		// Trigger only starts the AwakeDelay before activation, while the impulse below moves the
		// meteorite at once.
		Trigger();

		gameObject.layer = LayerMask.NameToLayer("EnemyUnit");

		Damage = 1;

		Rigid2D.AddForce(force, ForceMode2D.Impulse);

		trail.enabled = true;

		eDust.Play();
	}

	public void OnHit(float damage)
	{
		// HP still drops while invincible; only the destruction is blocked.
		HP -= damage;

		if (HP <= 0 && !IsInvincible)
		{
			SelfRecycle();

			SoundController.Instance.PlaySingle(UISfxController.Instance.SfxImpactMeteoriteSound);
			
			EffectController.Instance.ShowExplosionEffect(transform.position, true, false, 0f);
			if (!Global.Instance.isEditorMode)
			{
				SoundController.Instance.PlaySingle(UISfxController.Instance.SfxImpactSound);
			}
		}
	}

	public override void SelfRecycle()
	{
		// Checked here because base.SelfRecycle clears IsActive, so the count update and drop
		// check run once per meteorite.
		if (IsActive)
		{
			base.SelfRecycle();

			eDust.Stop();
			trail.enabled = false;

			if (UnitController.Instance != null)
			{
				UnitController.Instance.UpdateMeteoriteCount(-1);
				UnitController.Instance.CheckForDrop(transform);
			}
		}
	}
}
