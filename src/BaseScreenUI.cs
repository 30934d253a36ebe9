using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A full screen of the home menu, shown and hidden by HomeUI.
/// </summary>
public class BaseScreenUI : MonoBehaviour
{
    public virtual void Show(UnityAction callback = null)
    {
        gameObject.SetActive(true);
        if (callback != null)
        {
            callback();
        }
    }

    public void Hide(UnityAction callback = null)
    {
        gameObject.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }
}
