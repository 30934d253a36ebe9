using UnityEngine;

/// <summary>
/// The impact a particle bullet leaves where it hits, carrying that bullet's damage; it goes back
/// to the pool after a second.
/// </summary>
public class BaseBlueBullet : MonoBehaviour
{
    public float Damage { get; set; }

    private void OnEnable()
    {
        Invoke("SelfRecycle", 1f);
    }

    private void SelfRecycle()
    {
        this.Recycle();
    }
}
