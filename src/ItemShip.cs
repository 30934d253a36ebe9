/*
 * Pickup that fades in with the ship avatar picked by Value and drifts straight down at a fixed
 * speed. It returns itself to the pool when it passes below the screen or when SelfDestroy is
 * called.
 */
using DG.Tweening;
using UnityEngine;

public class ItemShip : BaseItem
{
	public bool IsActive { get; set; }

	public SpriteRenderer Avatar;
	[SerializeField] ParticleSystem eGlow;

	public override void Activate()
	{
		base.Activate();

		IsActive = true;

		// Value indexes the avatar list, so it must be a whole number within ShipItemAvatars;
		// Boss7 passes 0 to 4.
		Avatar.sprite = AircraftAssetController.Instance.ShipItemAvatars[(int)Value];
		Avatar.color = new Color(1, 1, 1, 0);
		Avatar.DOFade(1, 0.2f);

		// SetSpeedBased makes 2 a speed in units per second, so travel time depends on the start
		// height.
		transform.DOMoveY(-UIController.ScreenSize.y / 2 - 1, 2).SetSpeedBased().SetEase(Ease.Linear).OnComplete(SelfDestroy);
	}

	public void SelfDestroy()
	{
		// The guard lets the tween callback and any other caller recycle the item only once.
		if (IsActive)
		{
			IsActive = false;

			transform.DOKill();
			// true completes the fade before killing it, leaving the avatar opaque for reuse.
			Avatar.DOKill(true);

			this.Recycle<ItemShip>();
			eGlow.Stop();
		}
	}
}
