using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded video and, once it is watched, hands the reward to the screen that asked for
/// it, chosen by Global.WatchVideoAdsIndex: 1 wheel spin, 2 try ship, 3 double gold, 4 revive.
/// </summary>
public class AdManager : UnitySingletonPersistent<AdManager>
{
    public static FirebaseManager firebase = new FirebaseManager();

    private const string RewardedPlacement = "rewardedVideo";

    public void Show()
    {
        Advertisement.Show(RewardedPlacement, new ShowOptions() { resultCallback = OnAdResult });
    }

    private void OnAdResult(ShowResult result)
    {
        if (result != ShowResult.Finished)
        {
            return;
        }
        switch (Global.Instance.WatchVideoAdsIndex)
        {
            case 1:
                WheelSpinController.Instance.isSpineWatch = true;
                break;
            case 2:
                LevelInfoPopup.Instance.isWatchToAds = true;
                break;
            case 3:
                ResultUI.isWatchAds = true;
                break;
            case 4:
                PlayerAircraft.isRelife = true;
                break;
        }
    }
}
