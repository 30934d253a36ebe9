/*
 * Routes the PvP menu buttons to their panels: matchmaking and room creation for one or two
 * opponents, a room list, and a back button to the main menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PvpPopup : BaseScreenUI
{
    [SerializeField] private RoomWaitingUI roomWaitingUI;
    [SerializeField] private RoomWaitingToPlayUI roomWaitingToPlayUI;
    [SerializeField] private CreateRoomUI createRoomUI;

    private void Start()
    {
    }

    public void OnButtonBack()
    {
        HomeUI.Instance.SwitchScreen(HomeScreenID.MainMenu);
    }

    public void On1vs1Button()
    {
        // NumPlayers must be set before ShowUp, because ShowUp reads it to decide how many player
        // slots to open and how many players to wait for.
        roomWaitingToPlayUI.NumPlayers = 1;
        roomWaitingToPlayUI.ShowUp();
    }

    public void On1vs2Button()
    {
        roomWaitingToPlayUI.NumPlayers = 2;
        roomWaitingToPlayUI.ShowUp();
    }

    public void OnCreatRomm1vs1Button()
    {
        createRoomUI.NumPlayers = 1;
        createRoomUI.ShowUp();
    }

    public void OnCreatRomm1vs2Button()
    {
        createRoomUI.NumPlayers = 2;
        createRoomUI.ShowUp();
    }

    public void OnChooseRoomButton()
    {
        roomWaitingUI.Show();
    }



    public void OnHideRoomWaiting()
    {
        roomWaitingUI.Hide();
    }





}
