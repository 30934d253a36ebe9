using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar filled to a value between 0 and 1.
/// </summary>
public class UIEnergyBar : MonoBehaviour
{
    [SerializeField]
    private Image fill;

    public void UpdateValue(float value)
    {
        fill.fillAmount = value;
    }
}
