namespace ObraNor
{
    /// <summary>
    /// Reward kinds of the gift data; the value picks CoinReceivePopup's icon.
    /// </summary>
    public enum RewardType
    {
        Coin,
        Diamond,
        PowerUp,
        Rocket,
        Shield,
        Life,
        MaxPower,
        Gold,
        Ship,
        None
    }
}
