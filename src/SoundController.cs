using UnityEngine;

/// <summary>
/// Plays the game's sound effects on one AudioSource, unless sound is turned off.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Instance { get; set; }

    [SerializeField]
    private AudioSource efxSource;

    private bool isSoundOn = true;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySingle(AudioClip clip)
    {
        if (isSoundOn)
        {
            efxSource.PlayOneShot(clip);
        }
    }

    public void ToggleSound(bool isOn)
    {
        isSoundOn = isOn;
    }
}
