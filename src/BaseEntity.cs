/*
 * Base component for game objects holding physics references and an avatar drawn by a UI Image, a
 * SpriteRenderer, or both; Avatar reads and writes whichever of these is assigned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BaseEntity : MonoBehaviour
{
    public Rigidbody2D Rigid2D;
    public Collider2D Collider;

    public Image AvatarImage;
    public SpriteRenderer AvatarSprite;

    public bool IsInvincible;
    public Sprite Avatar
    {
        get
        {
            // The Image wins when both are assigned; with neither assigned, the getter yields
            // null.
            if (AvatarImage != null)
            {
                return AvatarImage.sprite;
            }
            else if (AvatarSprite != null)
            {
                return AvatarSprite.sprite;
            }
            return null;
        }
        set
        {
            if (AvatarImage != null)
            {
                AvatarImage.sprite = value;
            }
            if (AvatarSprite != null)
            {
                AvatarSprite.sprite = value;
            }
        }
    }
    public bool IsActive { get; set; }

    /// <summary>
    /// Shows the SpriteRenderer and hides the Image before assigning, though the sprite is still
    /// written to both.
    /// </summary>
    public virtual void SetUpSkin(Sprite s)
    {
        if (AvatarSprite != null)
        {
            AvatarSprite.gameObject.SetActive(true);
        }
        if (AvatarImage != null)
        {
            AvatarImage.gameObject.SetActive(false);
        }
        Avatar = s;
    }
    /// <summary>
    /// Turns both renderers on or off together.
    /// </summary>
    public void SetSkinActive(bool isActive)
    {
        if (AvatarSprite != null)
        {
            AvatarSprite.gameObject.SetActive(isActive);
        }
        if (AvatarImage != null)
        {
            AvatarImage.gameObject.SetActive(isActive);
        }
    }
}
