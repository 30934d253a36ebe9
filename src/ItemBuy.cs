/*
 * Serializable record of one shop pack: count, price and VIP points.
 */
using UnityEngine;

[System.Serializable]
public class ItemBuy
{
    public Pack name;
    public int number;
    public float price;
    public int VipPoint;
}
