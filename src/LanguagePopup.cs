/*
 * Language picker popup: OnButtonLanguage turns on the border at the chosen index, turns off the
 * rest and records that index, which Start resets to 0. An index outside lsBorder leaves every
 * border off and languageIndex unchanged. Hide and ShowUp only forward to SimplePopup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class LanguagePopup : SimplePopup
{
    [SerializeField] private GameObject[] lsBorder;
    private int languageIndex;
    protected override void Start() {
        base.Start();
        languageIndex = 0;
    }
    public void OnButtonLanguage(int index) {
        for (int i=0; i<lsBorder.Length;i++) {
            if (i == index) {
                lsBorder[i].SetActive(true);
                languageIndex = i;
            }
            else {
                lsBorder[i].SetActive(false);
            }
        }
    }
    public override void Hide()
    {
        base.Hide();
    }
    public override void ShowUp(string content = "", bool isYesNo = true, bool isStatus = false)
    {
        base.ShowUp(content, isYesNo, isStatus);
    }
}
