/*
 * Drives the AI opponents of a PvP run. StartMultiplay activates the first NumPvpPlayers entries
 * of Players, and GameController feeds the player's score and wave into them through the Reflect
 * methods. A large wave gap or the elimination of every AI can end the run. numCurrentPlayers
 * counts the AI players still in the game: it is reset at start, lowered by EliminatePlayer, and
 * read by PlayerWins when GameController ends a run as a loss.
 */
using UnityEngine;

public class MultiplayController : MonoBehaviour
{
    public static MultiplayController Instance { get; set; }

    private int numCurrentPlayers { get; set; }

    #region Unity Events

    public PlayerAI[] Players;

    #endregion

    #region Protected methods

    void Awake()
    {
        Instance = this;
    }

    #endregion

    public void StartMultiplay(PlayerAircraftData playerData)
    {
        numCurrentPlayers = Global.Instance.NumPvpPlayers;
        // Random.Range(0, 100) gives 0-99, so the values 66-99 (34 in 100 runs) put every AI on
        // type 0.
        int sample = UnityEngine.Random.Range(0, 100) > 65 ? 1 : 0;

        bool forceTypeAll = sample == 1; //if sample =1 all player has same type, 0 then all players have different types
        int playerType = 0;
        bool anyTypeOne = forceTypeAll;

        for (int i = 0; i < Global.Instance.NumPvpPlayers; i++)
        {
            Players[i].gameObject.SetActive(true);
            //Set Type            
            if (!forceTypeAll)
            {
                // Otherwise types are random, but the last AI is forced to type 1 when none has
                // rolled it. With three players rolling 0 and 0, the third gets type 1.
                if (i == Global.Instance.NumPvpPlayers - 1 && !anyTypeOne)
                {
                    Players[i].SetUp(1, playerData);
                }
                else
                {
                    playerType = UnityEngine.Random.Range(0, 2);
                    anyTypeOne = anyTypeOne || playerType == 1;
                    Players[i].SetUp(playerType, playerData);
                }
            }
            else
            {
                Players[i].SetUp(0, playerData);
            }
            //Activate
            Players[i].Activate();
        }
    }

    public void ReflectPlayerScore(int value)
    {
        for (int i = 0; i < Global.Instance.NumPvpPlayers; i++)
        {
            Players[i].ReflectPlayerScore(value);
        }
    }

    /// <summary>
    /// Pushes the player's wave to every AI and compares it with the furthest AI wave: more than 9
    /// ahead wins and more than 9 behind loses. With the best AI at wave 5 the player wins on
    /// reaching wave 15; with it at wave 20 the player loses at wave 10.
    /// </summary>
    public void ReflectPlayerWave(int value)
    {
        int maxWave = 0;
        for (int i = 0; i < Global.Instance.NumPvpPlayers; i++)
        {
            Players[i].ReflectPlayerWave(value);
            if (Players[i].Wave > maxWave)
            {
                maxWave = Players[i].Wave;
            }
        }

        //Die
        if (value > maxWave + 9)
        {
            GameController.Instance.End(GameState.Win);
        }
        else if (value < maxWave - 9)
        {
            GameController.Instance.End(GameState.Lose);
        }
    }

    /// <summary>
    /// Called as AI players drop out. The last elimination ends the run as a win only while the
    /// game is still playing, so an ending already reached is not overridden.
    /// </summary>
    public void EliminatePlayer()
    {
        numCurrentPlayers--;
        if (numCurrentPlayers <= 0 && GameController.Instance.State == GameState.IsPlaying)
        {
            GameController.Instance.End(GameState.Win);
        }
    }

    /// <summary>
    /// Decides a PvP result, with no win while any AI remains. The score must then be at least
    /// every AI's score. Being strictly above at least one of them wins outright; when all scores
    /// tie, the player needs at least as many units destroyed as every AI.
    /// </summary>
    public bool PlayerWins(int score, int unitsDestroyed)
    {
        if (numCurrentPlayers > 0)
        {
            return false;
        }

        bool isHigher = false;

        for (int i = 0; i < Global.Instance.NumPvpPlayers; i++)
        {
            if (score < Players[i].Score)
            {
                return false;
            }

            if (score > Players[i].Score)
            {
                isHigher = true;
            }
        }

        if (isHigher)
        {
            return true;
        }

        for (int i = 0; i < Global.Instance.NumPvpPlayers; i++)
        {
            if (unitsDestroyed < Players[i].UnitsDestroyed)
            {
                return false;
            }
        }

        return true;
    }
}
