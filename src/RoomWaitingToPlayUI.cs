/*
 * Fills a match lobby step by step. Each of NumPlayers slots gets a player after a random wait,
 * and the progress bar tracks the fraction filled. Once all have arrived, the player count is
 * stored and the Game scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomWaitingToPlayUI : SimplePopup
{
    [SerializeField] private GameObject[] playerSlots;
    [SerializeField] private GameObject[] players;
    [SerializeField] private UIEnergyBar progress;

    private int numPlayersLoaded { get; set; }


    public int NumPlayers { get; set; }

    public override void ShowUp(string content = "", bool isYesNo = true, bool isStatus = false)
    {
        base.ShowUp(content, isYesNo, isStatus);
        numPlayersLoaded = 0;
        for (int i = 0; i < NumPlayers; i++)
        {
            playerSlots[i].SetActive(true);
            // One coroutine runs per player. Whichever one finishes reveals the next player in
            // order, not the player for its own slot.
            StartCoroutine(CoLoadPlayer(Random.Range(0.5f, 2)));
        }
    }

    private IEnumerator CoLoadPlayer(float delay)
    {
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(delay);
        players[numPlayersLoaded].SetActive(true);
        numPlayersLoaded++;
        // With NumPlayers 2 the bar goes to 0.5 and then 1.0. The float cast keeps integer
        // division from giving 0.
        progress.UpdateValue(numPlayersLoaded / (float) NumPlayers);
        if (numPlayersLoaded == NumPlayers)
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 1f));
            Global.Instance.NumPvpPlayers = NumPlayers;
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game");
        }
    }
}
