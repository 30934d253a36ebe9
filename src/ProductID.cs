/// <summary>
/// Store products. ShopUI casts its button id to this: the diamond packs come first, then every
/// Pack at Pack + 7.
/// </summary>
public enum ProductID
{
    PRODUCT_Diamond1,
    PRODUCT_Diamond2,
    PRODUCT_Diamond3,
    PRODUCT_Diamond4,
    PRODUCT_Diamond5,
    PRODUCT_Diamond6,
    PRODUCT_Diamond7,
    PRODUCT_DiamondPack,
    PRODUCT_GoldPack,
    PRODUCT_RecommentPack,
    PRODUCT_Rescue1,
    PRODUCT_Rescue2,
    PRODUCT_Rescue3,
    PRODUCT_WarPack,
    PRODUCT_ImmortalPack,
    PRODUCT_PowerPack,
    PRODUCT_RocketPack,
    PRODUCT_PowerBigPack,
    PRODUCT_RocketBigPack,
    PRODUCT_MonthlyPack,
    PRODUCT_EndlessPack,
    PRODUCT_Ship4,
    PRODUCT_Ship5
}
