using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks to confirm buying a power-up or a try ship for coins.
/// </summary>
public class CoinConfirmPopup : SimplePopup
{
    public ShopUI shopUi;
    [SerializeField]
    private Text txtInfo;

    public void SetInfo(bool isItem, int id, int price)
    {
        txtInfo.text = (isItem ? ((ItemType)id).ToString() : "Ship " + (id + 1)) + " : " + price;
    }
}
