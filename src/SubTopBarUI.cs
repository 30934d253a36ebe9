/*
 * Component with one empty hide method; it holds no state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
public class SubTopBarUI : MonoBehaviour
{

    public void HideSubTopBar()
    {
    }

}
