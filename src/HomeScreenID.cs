/// <summary>
/// IDs of the home menu screens, None first at value zero.
/// </summary>
public enum HomeScreenID
{
    None,
    MainMenu,
    StageMenu,
    PVPMenu
}
