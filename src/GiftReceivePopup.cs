/// <summary>
/// Message popup for gifts, purchases and notices.
/// </summary>
public class GiftReceivePopup : SimplePopup
{
}
