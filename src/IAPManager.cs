using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys store products. A completed purchase grants the product: a diamond pack its diamonds, a
/// pack the rewards ShopUI listed for it, ship 4 or 5 the ship, and the VIP points of the
/// product's shop item. A failed purchase grants nothing.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance { get; set; }

    [SerializeField]
    private ShopUI shopUI;

    /// <summary>
    /// The shop item of each product, indexed by ProductID.
    /// </summary>
    [SerializeField]
    private PackItemBuy[] shopItems;

    private IStoreController controller;

    private void Awake()
    {
        Instance = this;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (ProductID id in Enum.GetValues(typeof(ProductID)))
        {
            builder.AddProduct(id.ToString(), ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyPack(ProductID id)
    {
        controller.InitiatePurchase(id.ToString());
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("Store unavailable: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        ProductID id = (ProductID)Enum.Parse(typeof(ProductID), args.purchasedProduct.definition.id);
        PlayerData player = DataController.Instance.Player;
        if (id == ProductID.PRODUCT_Ship4 || id == ProductID.PRODUCT_Ship5)
        {
            player.ShipID[id == ProductID.PRODUCT_Ship4 ? 3 : 4] = 1;
            DataController.Instance.SaveLocal();
        }
        else
        {
            PackItemBuy item = shopItems[(int)id];
            List<MissonItemReward> rewards = id < ProductID.PRODUCT_DiamondPack ? item.lsItemRecv : shopUI.lsItemRecv;
            foreach (MissonItemReward reward in rewards)
            {
                HomeUI.Instance.CheckRewardType(reward);
            }
            player.vipPoint += item.itemBuy.VipPoint;
            VipController.instance.CheckVippoint();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
