using UnityEngine;

/// <summary>
/// The tabs under the main menu: each tab scrolls MainMenuUI to its page and marks itself.
/// </summary>
public class HomeBottomBar : MonoBehaviour
{
    public static HomeBottomBar Instance { get; set; }

    [SerializeField]
    private GameObject[] tabMarks;

    /// <summary>
    /// Width of one page in canvas pixels.
    /// </summary>
    public float widthSize { get; set; }

    private void Awake()
    {
        Instance = this;
        widthSize = Constants.ScreenResolution.y * Screen.width / Screen.height;
    }

    public void SwitchScreen(int index)
    {
        MainMenuUI.Instance.MoveScreen(index);
        for (int i = 0; i < tabMarks.Length; i++)
        {
            tabMarks[i].SetActive(i == index);
        }
    }
}
