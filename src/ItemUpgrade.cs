/*
 * Drives a pooled pickup once it is activated. It fades in, then either falls at a fixed speed
 * until it is below the bottom of the screen, or, for the gold magnet type, flies to the player
 * ship, adds one diamond to the saved total and saves. Every ending goes through SelfDestroy,
 * which the ship also calls on contact.
 */
using UnityEngine;
using DG.Tweening;

public class ItemUpgrade : BaseItem
{
    public bool IsActive
    {
        get;
        set;
    }
    public SpriteRenderer Avatar;
    [SerializeField]
    private ParticleSystem eGlow;

    public override void Activate()
    {
        base.Activate();
        IsActive = true;

        Avatar.color = new Color(1, 1, 1, 0f);
        Avatar.DOFade(1f, 0.2f);

        // Both tweens are speed based, so 2 and 15 are units per second, not durations. The
        // magnet's end point is the ship's position at activation time.
        if (Type != PowerUp.GoldMagnet)
        {
            transform.DOMoveY(-UIController.ScreenSize.y * 0.5f - 1f, 2f)
            .SetSpeedBased(true).SetEase(Ease.Linear)
            .OnComplete(SelfDestroy);
        }
        else
        {
            transform.DOMove(UnitController.Instance.SamplePlayer.transform.position, 15f, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(() =>
            {
                DataController.Instance.Player.TotalDiamond++;
                DataController.Instance.SaveLocal();
                SelfDestroy();
            });
        }
    }
         
    /// <summary>
    /// Destroy this instance of spawn item.
    /// </summary>
    public void SelfDestroy()
    {
        // The IsActive guard means a contact and a finished tween cannot both recycle the same
        // item. DOKill(true) completes the fade before the item is recycled.
        if (IsActive)
        {
            IsActive = false;
            transform.DOKill();
            Avatar.DOKill(true);
            this.Recycle();
            eGlow.Stop();
        }
    }
}
