/*
 * Toggles a menu panel. Showing activates it and fades and scales it in with an overshoot. Hiding
 * fades and shrinks it, and deactivates the object only when the 0.2 s scale finishes.
 */
using UnityEngine;
using DG.Tweening;

public class SettingsMenu : MonoBehaviour
{
    //Menu
    [SerializeField] private CanvasGroup canvas;

    private bool isShown { get; set; }

    public void OnToggleMenu()
    {
        if (isShown)
        {
            isShown = false;
            canvas.DOFade(0, 0.1f).SetDelay(0.1f);

            canvas.transform.DOScale(0.1f, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
            {
                canvas.gameObject.SetActive(false);
            });

        }
        else
        {
            isShown = true;
            canvas.DOKill();
            canvas.transform.DOKill();
            canvas.gameObject.SetActive(true);
            canvas.DOFade(1, 0.1f);
            canvas.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
        }
    }
}
