/*
 * Holds the image and coin text shown by one wheel slice.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelSliceItem : MonoBehaviour
{
    public Image imgItem;
    public Text coinTxt;
}
