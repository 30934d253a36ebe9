/// <summary>
/// The create-room popup: waits for the chosen number of players, then starts the match.
/// </summary>
public class CreateRoomUI : RoomWaitingToPlayUI
{
}
