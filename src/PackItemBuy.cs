/*
 * Shows one shop pack and sells it for diamonds. Start builds the pack's reward list and labels
 * from itemBuy through SetPackInfo. A press opens a confirmation listing those rewards when the
 * player holds enough diamonds, or otherwise offers to switch to the diamond tab. Confirming
 * deducts the price and passes each reward to HomeUI.CheckRewardType. The popup's yes callback is
 * replaced on every press, so the branch shown last decides what Yes does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class PackItemBuy : MonoBehaviour {

    public Text txtIntro;
    public Text txtPrice;
    public ItemBuy itemBuy;

    /// <summary>
    /// Rewards granted on purchase and listed in the confirmation text; SetPackInfo fills this list
    /// in Start.
    /// </summary>
    public List<MissonItemReward> lsItemRecv;

    private UIButtonSimple myButton;

    [SerializeField]
    GiftReceivePopup popup;

    [SerializeField]
    SimplePopup coinConfirmPopup;


    [SerializeField]
    ShopUI shopUI;

    /// <summary>
    /// Pack kind used only for the confirmation text. It is Diamond for the Diamond, Monthly and
    /// Endless packs, which makes the message mention VIP points. SetPackInfo leaves it at its
    /// default value for every other pack.
    /// </summary>
    Pack myPack;

    /// <summary>
    /// The list must exist before SetPackInfo adds to it. The press listener is looked up and wired
    /// here for every pack but Diamond, which is bought in the store.
    /// </summary>
    private void Start()
    {
        lsItemRecv = new List<MissonItemReward>();

        SetPackInfo(itemBuy.name);

        if (itemBuy.name != Pack.Diamond)
        {
            myButton = GetComponentInChildren<UIButtonSimple>();
            myButton.onPress.AddListener(BtnBuy_OnClick);
        }
    }
    /// <summary>
    /// The balance check here and the deduction in OnButtonYes both convert itemBuy.price with
    /// Convert.ToInt32, so the check and the charge use the same amount.
    /// </summary>
    public void BtnBuy_OnClick()
    {
        if (DataController.Instance.Player.TotalDiamond >= System.Convert.ToInt32(itemBuy.price))
        {
            string mesage = string.Empty;
            // Entry 0 is read without a guard, so the list needs at least one reward, and every
            // SetPackInfo case adds one. For example, Rescue1 builds "1 UpPower , 1 Rocket , 7500
            // Gold , 5 Diamond".
            mesage += lsItemRecv[0].number + " " + lsItemRecv[0].name;
            for (int i = 1; i < lsItemRecv.Count; i++)
            {
                mesage += " , "+ lsItemRecv[i].number + " " + lsItemRecv[i].name;
            }

            if(myPack == Pack.Diamond)
                popup.ShowUp("Would you want to buy :       " + mesage + " , " + itemBuy.VipPoint+"Vip Point", true, false);
            else
                popup.ShowUp("Would you want to buy :       " + mesage, true, false);
            // Registering the yes handler after each ShowUp keeps it matched to the message just
            // shown.
            popup.SetOnButtonYes(OnButtonYes);

        }
        else
        {
            popup.ShowUp("Your diamond don't enough ! Do you want to buy Diamond ?  ", true, false);
            popup.SetOnButtonYes(OnBuyDiamond);
        }

        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }

    /// <summary>
    /// Runs from the confirmation that opens after a successful balance check. It deducts the
    /// price, then grants each reward in list order.
    /// </summary>
    private void OnButtonYes()
    {
        DataController.Instance.Player.TotalDiamond -= System.Convert.ToInt32(itemBuy.price);
        for (int i = 0; i < lsItemRecv.Count; i++)
        {
            HomeUI.Instance.CheckRewardType(lsItemRecv[i]);
        }
        popup.Hide();
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }

    /// <summary>
    /// Switches the shop to tab 0 and closes the popup without charging anything.
    /// </summary>
    private void OnBuyDiamond()
    {
            shopUI.OnButtonTab(0);
            popup.Hide();
    }

    /// <summary>
    /// Formats with group separators and no decimals in the current culture, so 15000 becomes
    /// "15,000" under an English culture.
    /// </summary>
    public static string GetFriendlyNumber(int inputNumber)
    {
        return string.Format("{0:n0}", inputNumber);
    }

    /// <summary>
    /// Sets the price text, the intro text and the rewards for one pack. Diamond and Gold packs
    /// take their amount from itemBuy.number and show it in the intro. The other packs have fixed
    /// contents here and show only their name. A Pack value with no case adds nothing.
    /// </summary>
    private void SetPackInfo(Pack pack)
    {
        switch (pack)
        {
            case Pack.Diamond:
                myPack = Pack.Diamond;
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + GetFriendlyNumber(itemBuy.number) + " " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("Diamond", itemBuy.number));
                break;
            case Pack.Gold:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + GetFriendlyNumber(itemBuy.number) + " " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("Gold"  , itemBuy.number));
                break;
            case Pack.RecommentPack:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("UpPower",1));
                lsItemRecv.Add(new MissonItemReward("Rocket", 1));
                lsItemRecv.Add(new MissonItemReward("Gold", 9999));
                lsItemRecv.Add(new MissonItemReward("Diamond", 9));
                break;
            case Pack.Rescue1:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("UpPower", 1));
                lsItemRecv.Add(new MissonItemReward("Rocket", 1));
                lsItemRecv.Add(new MissonItemReward("Gold", 7500));
                lsItemRecv.Add(new MissonItemReward("Diamond", 5));
                break;
            case Pack.Rescue2:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("UpPower", 2));
                lsItemRecv.Add(new MissonItemReward("Rocket", 2));
                lsItemRecv.Add(new MissonItemReward("Gold", 15000));
                lsItemRecv.Add(new MissonItemReward("Diamond", 10));
                break;
            case Pack.Rescue3:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("UpPower", 5));
                lsItemRecv.Add(new MissonItemReward("Rocket", 5));
                lsItemRecv.Add(new MissonItemReward("Gold", 45000));
                lsItemRecv.Add(new MissonItemReward("Diamond", 15));
                break;
            case Pack.WarPack:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("UpPower", 15));
                lsItemRecv.Add(new MissonItemReward("Diamond", 25));
                lsItemRecv.Add(new MissonItemReward("Rocket", 15));
                break;
            case Pack.ImmortalPack:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("UpPower", 45));
                lsItemRecv.Add(new MissonItemReward("Diamond", 75));
                lsItemRecv.Add(new MissonItemReward("Rocket", 45));
                break;
            case Pack.PowerPack:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("UpPower", 10));
                break;
            case Pack.RocketPack:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("Rocket", 10));
                break;
            case Pack.PowerBigPack:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("UpPower", 100));
                break;
            case Pack.RocketBigPack:
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("Rocket", 100));
                break;
            // Monthly and Endless packs are set to the Diamond kind so that their confirmation
            // also shows VIP points.
            case Pack.MonthlyPack:
                myPack = Pack.Diamond;
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("Diamond", 20));
                break;
            case Pack.EndlessPack:
                myPack = Pack.Diamond;
                txtPrice.text = itemBuy.price.ToString();
                txtIntro.text = "Buy " + itemBuy.name;
                lsItemRecv.Add(new MissonItemReward("Diamond", 80));
                break;
        }
    }
}
