/*
 * Shows the pause popup with a label such as "LEVEL 1-7" when the global level is 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : SimplePopup
{
    [SerializeField] private Text txtLevel;

    protected override void Start()
    {
        base.Start();

        txtLevel.text = "LEVEL " + 1 + "-" + Global.Instance.Level;
    }
}
