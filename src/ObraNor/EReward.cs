namespace ObraNor
{
    /// <summary>
    /// Popups of the wheel screen.
    /// </summary>
    public enum EReward
    {
        SpinAsk
    }
}
