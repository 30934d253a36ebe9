using UnityEngine;
using UnityEngine.UI;

namespace ObraNor
{
    /// <summary>
    /// The wheel screen's buttons, texts and popups. After a spin it shows the prize; the claim
    /// button counts the prize into the coins, and when the counters end the wheel is reset.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance { get; set; }

        public Button spinButton;
        public Text coinsText;
        public Text prizeText;
        [SerializeField]
        private GameObject winPanel;
        [SerializeField]
        private GameObject[] popups;

        /// <summary>
        /// Enables or disables the spin button.
        /// </summary>
        public bool SetBtnz
        {
            set { spinButton.interactable = value; }
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            LuckyWheel.Instance.Refresh();
        }

        public void ShowReward()
        {
            prizeText.text = Configs.GetValueFormated(LuckyWheel.Instance.SelectedRewardQ);
            winPanel.SetActive(true);
        }

        public void OnClaim()
        {
            LuckyWheel.Instance.CollectReward();
        }

        public void ShowPopup(EReward popup)
        {
            popups[(int)popup].SetActive(true);
        }

        /// <summary>
        /// Runs when each prize counter ends; the first call closes the win panel and resets the wheel.
        /// </summary>
        public void CloseWin()
        {
            if (winPanel.activeSelf)
            {
                winPanel.SetActive(false);
                LuckyWheel.Instance.ResetWheel();
            }
        }
    }
}
