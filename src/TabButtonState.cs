/*
 * Swaps sprites on four tab images so the tapped tab shows spActive and the other three show
 * spNonActive. It does the same switching as ShopUI but plays no click sound. Each handler sets
 * all four images, so no order of taps can leave two tabs marked active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabButtonState : MonoBehaviour
{

    public Sprite spActive;
    public Sprite spNonActive;
    [SerializeField]
    private Image tabDiamond;
    [SerializeField]
    private Image tabGold;

    [SerializeField]
    private Image tabSupport;
    [SerializeField]
    private Image tabPack;

    void Start()
    {
    }

    void Update()
    {

    }

    public void OnButtonTabDiamond()
    {
        tabDiamond.sprite = spActive;
        tabGold.sprite = spNonActive;
        tabSupport.sprite = spNonActive;
        tabPack.sprite = spNonActive;

    }
    public void OnButtonTabGold()
    {
        tabDiamond.sprite = spNonActive;
        tabGold.sprite = spActive;
        tabSupport.sprite = spNonActive;
        tabPack.sprite = spNonActive;
    }
    public void OnButtonTabSupport()
    {
        tabDiamond.sprite = spNonActive;
        tabGold.sprite = spNonActive;
        tabSupport.sprite = spActive;
        tabPack.sprite = spNonActive;
    }

    public void OnButtonTabPack()
    {
        tabDiamond.sprite = spNonActive;
        tabGold.sprite = spNonActive;
        tabSupport.sprite = spNonActive;
        tabPack.sprite = spActive;

    }
}
