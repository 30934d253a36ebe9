using UnityEngine;

/// <summary>
/// The clips of the interface and gameplay sound effects.
/// </summary>
public class UISfxController : MonoBehaviour
{
    public static UISfxController Instance { get; set; }

    public AudioClip SfxButtonSound;
    public AudioClip SfxClickSound;
    public AudioClip SfxBulletSound;
    public AudioClip SfxImpactMeteoriteSound;
    public AudioClip SfxImpactSound;
    public AudioClip SfxItemSound;
    public AudioClip SfxUpgradeSound;
    public AudioClip SfxRewardSound;

    private void Awake()
    {
        Instance = this;
    }
}
