using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A popup panel with a message and Yes/No or OK buttons. Listeners added before or after ShowUp
/// run when their button is pressed; the popup then hides, and hiding drops every listener.
/// </summary>
public class SimplePopup : MonoBehaviour
{
    [SerializeField]
    protected GameObject panel;
    [SerializeField]
    private Text txtContent;
    [SerializeField]
    private GameObject btnYes;
    [SerializeField]
    private GameObject btnNo;
    [SerializeField]
    private GameObject btnOK;
    public Text txtBtnNo;

    private List<UnityAction> onYes = new List<UnityAction>();
    private List<UnityAction> onNo = new List<UnityAction>();
    private List<UnityAction> onOK = new List<UnityAction>();

    protected virtual void Start()
    {
    }

    public virtual void ShowUp(string content = "", bool isYesNo = true, bool isStatus = false)
    {
        if (txtContent != null)
        {
            txtContent.text = content;
        }
        if (btnYes != null)
        {
            btnYes.SetActive(isYesNo);
            btnNo.SetActive(isYesNo);
        }
        if (btnOK != null)
        {
            btnOK.SetActive(!isYesNo);
        }
        panel.SetActive(true);
    }

    public virtual void Hide()
    {
        panel.SetActive(false);
        onYes.Clear();
        onNo.Clear();
        onOK.Clear();
    }

    public void AddOnButtonYes(UnityAction action)
    {
        onYes.Add(action);
    }

    public void AddOnButtonNo(UnityAction action)
    {
        onNo.Add(action);
    }

    public void AddOnButtonOK(UnityAction action)
    {
        onOK.Add(action);
    }

    public void SetOnButtonYes(UnityAction action)
    {
        onYes.Clear();
        onYes.Add(action);
    }

    public void SetOnButtonNo(UnityAction action)
    {
        onNo.Clear();
        onNo.Add(action);
    }

    public void OnButtonYes()
    {
        Press(onYes);
    }

    public void OnButtonNo()
    {
        Press(onNo);
    }

    public void OnButtonOK()
    {
        Press(onOK);
    }

    /// <summary>
    /// Hides first, so a listener may show this popup again with new listeners.
    /// </summary>
    private void Press(List<UnityAction> listeners)
    {
        UnityAction[] actions = listeners.ToArray();
        Hide();
        foreach (UnityAction action in actions)
        {
            action();
        }
    }
}
