using System;
using UnityEngine;

namespace ObraNor
{
    /// <summary>
    /// One prize of the wheel: the coins it pays and its picture.
    /// </summary>
    [Serializable]
    public class RewardItem
    {
        public int rewardQuantity;
        public Sprite rewardSprite;
    }
}
