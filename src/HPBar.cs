/*
 * Energy bar whose visibility on Start comes from IsStartActive.
 */
using UnityEngine;
using UnityEngine.UI;
public class HPBar : UIEnergyBar
{
    public bool IsStartActive;
    private void Start() {
        gameObject.SetActive(IsStartActive);
    }
}
