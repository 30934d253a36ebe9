/*
 * A room list screen that forces its top bar active at start and every frame. Its back and item
 * handlers do nothing.
 */
using UnityEngine;

public class RoomWaitingUI : BaseScreenUI
{
    [SerializeField] private GameObject topBar;
    [SerializeField] private GameObject itemRoom;

    private void Start()
    {
        topBar.SetActive(true);
    }

    private void Update()
    {
        topBar.SetActive(true);
    }

    public void OnButtonBack()
    {

    }

    public void OnRawItemClick()
    {

    }
}
