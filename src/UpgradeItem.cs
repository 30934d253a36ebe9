/*
 * A pooled pickup that fades in over 0.2 s, falls at 2 units per second until it is below the
 * bottom of the screen, and then recycles itself. SelfDestroy is also called on contact and acts
 * only while IsActive, so a second call does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class UpgradeItem : BaseItem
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
        transform.DOMoveY(-UIController.ScreenSize.y * 0.5f - 1f, 2f)
            .SetSpeedBased(true).SetEase(Ease.Linear)
            .OnComplete(SelfDestroy);
    }

    /// <summary>
    /// Destroy this instance of spawn item.
    /// </summary>
    public void SelfDestroy()
    {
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
