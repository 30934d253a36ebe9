/*
 * Shop screen with four tabs. Start sizes each tab's grid to the width taken from HomeBottomBar.
 * Tapping a pack button fills lsItemRecv with that pack's contents and shows them in a
 * confirmation popup. Only when the player picks Yes is the remembered id passed to IAPManager to
 * start the purchase. The button id is shared state: BtnBuy_OnClick stores it in idBuy when the
 * popup opens, and OnButtonYes reads it back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopUI : BaseScreenUI
{

    [SerializeField]
    private UIButtonSimple btnBack;


    [SerializeField]
    private Text txtGems;


    [SerializeField]
    private GameObject btnWatchAds;
    [SerializeField]
    GameObject btnUnlock;
    [SerializeField]
    private GameObject[] Tabs;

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

    [SerializeField]
    private RectTransform[] lsPanel;
    [SerializeField]
    private GridLayoutGroup[] lsContent;
    [SerializeField]
    private GiftReceivePopup popup;

    /// <summary>
    /// Button id of the pack waiting for confirmation. BtnBuy_OnClick sets it and OnButtonYes reads
    /// it.
    /// </summary>
    int idBuy;
    Pack myPack;

    public List<MissonItemReward> lsItemRecv;

    public void Start()
    {
        lsItemRecv = new List<MissonItemReward>();

        for (int i = 0; i < lsContent.Length; i++)
        {
            // The loop runs over lsContent, so lsPanel needs at least as many entries. With a
            // widthSize of 720, each panel becomes 720 wide and its cells 700 by 137.
            lsPanel[i].sizeDelta = new Vector2(HomeBottomBar.Instance.widthSize, lsPanel[i].sizeDelta.y);
            float w = lsPanel[i].sizeDelta.x - 20;
            lsContent[i].cellSize = new Vector2(w, 137);
        }
    }

    public void OnButtonTab(int index)
    {
        // Only the tab at index stays active. An index outside 0 to 3 hides every tab; it also
        // matches no case below, so no sprite changes and no sound plays.
        for (int i = 0; i < Tabs.Length; i++)
        {
            if (i == index)
            {
                Tabs[i].SetActive(true);
            }
            else
            {
                Tabs[i].SetActive(false);
            }
        }

        switch (index)
        {
            case 0:
                OnButtonTabDiamond();
                break;
            case 1:
                OnButtonTabGold();
                break;
            case 2:
                OnButtonTabSupport();
                break;
            case 3:
                OnButtonTabPack();
                break;
        }
    }


    /// <summary>
    /// Each tab handler gives its own image spActive and the other three spNonActive, then plays a
    /// click.
    /// </summary>
    public void OnButtonTabDiamond()
    {
        tabDiamond.sprite = spActive;
        tabGold.sprite = spNonActive;
        tabSupport.sprite = spNonActive;
        tabPack.sprite = spNonActive;
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }
    public void OnButtonTabGold()
    {
        tabDiamond.sprite = spNonActive;
        tabGold.sprite = spActive;
        tabSupport.sprite = spNonActive;
        tabPack.sprite = spNonActive;
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }
    public void OnButtonTabSupport()
    {
        tabDiamond.sprite = spNonActive;
        tabGold.sprite = spNonActive;
        tabSupport.sprite = spActive;
        tabPack.sprite = spNonActive;
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }

    public void OnButtonTabPack()
    {
        tabDiamond.sprite = spNonActive;
        tabGold.sprite = spNonActive;
        tabSupport.sprite = spNonActive;
        tabPack.sprite = spActive;
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }

    public void DiamondPackID(int id)
    {
        // The id is cast straight to ProductID, without the offset of 7 that BtnBuy_OnClick uses
        // for Pack.
        IAPManager.Instance.BuyPack((ProductID)id);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }

    public void BtnBuy_OnClick(int id)
    {

        idBuy = id;
        // Pack values sit 7 below button ids, so id 9 gives (Pack)2.
        SetPackInfo((Pack)(id - 7));

        string strText = string.Empty;

        // Builds "number name" pairs joined by commas, such as "1 UpPower , 9999 Gold , 9
        // Diamond". Reading entry 0 expects SetPackInfo to have added at least one item. An id
        // that matches no pack leaves the list empty, and indexing it throws.
        strText += lsItemRecv[0].number + " " + lsItemRecv[0].name;

        for (int i = 1; i < lsItemRecv.Count; i++)
        {
            strText += " , " + lsItemRecv[i].number + " " + lsItemRecv[i].name;
        }

        popup.ShowUp("Would you want to buy : \n" + strText, true, false);

        // The purchase starts only from this Yes callback, using idBuy as set above.
        popup.AddOnButtonYes(OnButtonYes);

        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);

    }

    void OnButtonYes()
    {
        DiamondPackID(idBuy);

        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxButtonSound);
    }

    void SetPackInfo(Pack pack)
    {
        // The list is cleared first so a previously viewed pack's contents never carry over. A
        // pack not listed in the switch leaves the list empty.
        lsItemRecv.Clear();

        switch (pack)
        {

            case Pack.RecommentPack:
                lsItemRecv.Add(new MissonItemReward("UpPower", 1));

                lsItemRecv.Add(new MissonItemReward("Gold", 9999));

                lsItemRecv.Add(new MissonItemReward("Diamond", 9));
                break;

            case Pack.Rescue1:
                lsItemRecv.Add(new MissonItemReward("UpPower", 1));

                lsItemRecv.Add(new MissonItemReward("Rocket", 1));

                lsItemRecv.Add(new MissonItemReward("Gold", 7500));

                lsItemRecv.Add(new MissonItemReward("Diamond", 5));
                break;

            case Pack.Rescue2:
                lsItemRecv.Add(new MissonItemReward("UpPower", 2));

                lsItemRecv.Add(new MissonItemReward("Rocket", 2));

                lsItemRecv.Add(new MissonItemReward("Gold", 15000));

                lsItemRecv.Add(new MissonItemReward("Diamond", 10));
                break;

            case Pack.Rescue3:
                lsItemRecv.Add(new MissonItemReward("UpPower", 5));

                lsItemRecv.Add(new MissonItemReward("Rocket", 5));

                lsItemRecv.Add(new MissonItemReward("Gold", 45000));

                lsItemRecv.Add(new MissonItemReward("Diamond", 15));
                break;

            case Pack.WarPack:
                lsItemRecv.Add(new MissonItemReward("UpPower", 15));

                lsItemRecv.Add(new MissonItemReward("Diamond", 25));

                lsItemRecv.Add(new MissonItemReward("Rocket", 15));
                break;

            case Pack.ImmortalPack:
                lsItemRecv.Add(new MissonItemReward("UpPower", 45));

                lsItemRecv.Add(new MissonItemReward("Diamond", 75));

                lsItemRecv.Add(new MissonItemReward("Rocket", 45));
                break;

            case Pack.PowerPack:
                lsItemRecv.Add(new MissonItemReward("UpPower", 10));
                break;

            case Pack.RocketPack:
                lsItemRecv.Add(new MissonItemReward("Rocket", 10));
                break;

            case Pack.PowerBigPack:
                lsItemRecv.Add(new MissonItemReward("UpPower", 100));
                break;

            case Pack.RocketBigPack:
                lsItemRecv.Add(new MissonItemReward("Rocket", 100)); 
                break;


        }
    }
}
