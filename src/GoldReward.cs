/*
 * Serializable per-level gold amounts for first clears and replays, per difficulty.
 */
using UnityEngine;


[System.Serializable]
public class GoldReward {
    public int[] GoldCompleteEasy;
    public int[] GoldReplayEasy;
    public int[] GoldCompleteNormal;
    public int[] GoldReplayNormal;
    public int[] GoldCompleteHard;
    public int[] GoldReplayHard;
}
