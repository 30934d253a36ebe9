/*
 * Turns the player's accumulated VIP points into a VIP level, grants the gift for each newly
 * reached level and sets the static VipReward bonuses. Awake parses the level costs from a JSON
 * TextAsset. CheckVippoint walks those costs and calls RecvListGift for new levels; RecvListGift
 * calls ListPrize to fill lsVipReward and overwrite VipReward, then hands each item to HomeUI.
 * Per-level progress is kept in listVipPointProcess and saved with PlayerPrefsX next to the player
 * data. Start re-applies the stored level's bonuses without granting its gift again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VipController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; CheckVippoint reads data through it.
    /// </summary>
    public static VipController instance;

    /// <summary>
    /// Progress per level. A completed level holds its full pointVip cost, and the current level
    /// holds the points spent on it so far. CheckVippoint fills the array and saves it under the
    /// VipPointProcess key.
    /// </summary>
    public float[] listVipPointProcess;

    [SerializeField]
    private Text vipTxt;

    public TextAsset meta;
    public VipDatas data;

    public VIPPopup vipPopup;
    [SerializeField]
    private GiftReceivePopup vipRewardPopup;

    public  List<MissonItemReward> lsVipReward;
    /// <summary>
    /// Gold summed over all gifts in one CheckVippoint call. It is reset when that call starts and
    /// shown as a single number in the popup, while other items are listed by name.
    /// </summary>
    private int totelCoin;

    /// <summary>
    /// Runs before any Start, so data and lsVipReward already exist when Start or other objects
    /// call into this controller.
    /// </summary>
    private void Awake()
    {
        instance = this;
        lsVipReward = new List<MissonItemReward>();
        data = JsonUtility.FromJson<VipDatas>(meta.text);
        // One progress slot for each level entry in the JSON.
        listVipPointProcess = new float[data.vips.Count];

        if(PlayerPrefsX.GetFloatArray("VipPointProcess").Length == 0)
        { 
            listVipPointProcess = new float[data.vips.Count];
            PlayerPrefsX.SetFloatArray("VipPointProcess", listVipPointProcess);
        }
        else {
            listVipPointProcess = PlayerPrefsX.GetFloatArray("VipPointProcess");
        }
    }

    /// <summary>
    /// Fills lsVipReward for the stored level only to apply that level's VipReward bonuses; nothing
    /// is granted here. At level 0 the default case leaves the bonuses at their static initial
    /// values.
    /// </summary>
    private void Start() {
        ListPrize(DataController.Instance.Player.VIP);
        vipTxt.text = "VIP " + DataController.Instance.Player.VIP;
    }

    public void ShowPopup()
    {
        vipPopup.ShowUp(string.Empty, true, false);
    }

    /// <summary>
    /// Grants the gift of one level and returns the text of its non-gold items. For level 3 it adds
    /// 30000 to totelCoin and returns "1 Shield ". Because it calls ListPrize, it also overwrites
    /// VipReward with that level's bonuses, so the level passed last decides them.
    /// </summary>
    public string RecvListGift(int index)
    {
        ListPrize(index);

        string str = string.Empty;
        for (int i = 0; i < lsVipReward.Count; i++)
        {
            if (lsVipReward[i].name == "Gold")
            {
                totelCoin += lsVipReward[i].number;
            }
            else
            {
                str +=  lsVipReward[i].number + " "+ lsVipReward[i].name + " ";
            }
            // Every item, gold included, is granted through HomeUI.CheckRewardType; gold differs
            // only in how it is shown.
            HomeUI.Instance.CheckRewardType(lsVipReward[i]);
        }
        return str;
    }

    /// <summary>
    /// Recomputes the level from the total points, treating each pointVip as the cost of that level
    /// on top of the previous ones. Example with costs 100, 200 and 400 and 350 points: level 1
    /// takes 100 leaving 250, level 2 takes 200 leaving 50, and 50 &lt; 400 stops the walk at VIP 2
    /// with progress 100, 200, 50.
    /// </summary>
    public void CheckVippoint() {

        float tempPoint = DataController.Instance.Player.vipPoint;
        int Vip = 0;
        string s = " Congratulations you up to ";
        string mss = string.Empty;

        bool isShowPopup = false;
        Debug.Log(tempPoint);

        totelCoin = 0;
        // Checks at most ten levels and indexes data.vips directly, so the JSON needs ten entries
        // unless the points run out and the loop breaks first.
        for (int i = 0; i < 10; i++)
        {
            if (tempPoint >= data.vips[i].pointVip)
            {
                Vip++;
                // Only levels above the stored VIP grant gifts, in ascending order. Going from VIP
                // 1 to 3 grants the gifts of levels 2 and 3 once each; levels already held are
                // only counted.
                if(Vip > DataController.Instance.Player.VIP)
                {
                    isShowPopup = true;
                    mss += RecvListGift(Vip);
                    Debug.Log(s);
                }

                // Leftover points carry over to the next level's check.
                tempPoint -= data.vips[i].pointVip;
                listVipPointProcess[i] = instance.data.vips[i].pointVip;
            }
            else
            {
                // The unfinished level stores its partial points; slots after it keep the values
                // they had.
                listVipPointProcess[i] = tempPoint;

                break;
            }
        }

        // Going from VIP 1 to 3 adds gold 15000 + 30000, which gives "Vip 3: 45000 2 Rocket 1
        // Shield " after the greeting.
        s = s + "\nVip " + Vip + ": " + totelCoin + " "+ mss; 

        // The popup appears only when at least one new level was reached in this call.
        if (isShowPopup)
        {
            vipRewardPopup.ShowUp(s, false, true);
            isShowPopup = false;
        }

        // The stored level is overwritten with the computed one, whether or not it rose.
        DataController.Instance.Player.VIP = Vip;
        vipTxt.text = "VIP " + DataController.Instance.Player.VIP;

        // Progress and player data are saved together after the level is settled.
        PlayerPrefsX.SetFloatArray("VipPointProcess", listVipPointProcess);
        DataController.Instance.SaveLocal();

    }

    /// <summary>
    /// Clears lsVipReward and fills it with the one-time gift of the given level, then writes that
    /// level's bonus set into VipReward. Each case repeats the lower levels' bonuses with its own
    /// values because the statics are overwritten, not added to. A field a case leaves out keeps
    /// the value last written to it. Indexes outside 1 to 10 only clear the list.
    /// </summary>
    public void ListPrize(int index)
    {
        lsVipReward.Clear();
        switch (index)
        {
            case 1:
                // Level 1 changes only powerMaxTime; the other bonuses keep their current values.
                VipReward.powerMaxTime = 1.5f;

                lsVipReward.Add(new MissonItemReward("Gold", 9000));

                break;

            case 2:
                lsVipReward.Add(new MissonItemReward("Gold", 15000));
                lsVipReward.Add(new MissonItemReward("Rocket", 2));

                VipReward.powerMaxTime = 1.5f;
                VipReward.inscreamRocketPower = 0.05f;
                VipReward.reduceLuckySpineTime = 2.5f;

                break;

            case 3:
                lsVipReward.Add(new MissonItemReward("Gold", 30000));
                lsVipReward.Add(new MissonItemReward("Shield", 1));

                VipReward.powerMaxTime = 1.5f;
                VipReward.inscreamRocketPower = 0.05f;
                VipReward.reduceLuckySpineTime = 2.5f;
                // From level 3 upward, reLifeTimeMax equals the level number and replaces the
                // initial value of 2.
                VipReward.reLifeTimeMax = 3;
                VipReward.startWithBulletlevel = 2;
                VipReward.numberFreeShipOnStart = 3;
                VipReward.recvLuckySpin = 1;
                break;

            case 4:
                lsVipReward.Add(new MissonItemReward("Gold", 30000));
                lsVipReward.Add(new MissonItemReward("Life", 5));
              
                VipReward.powerMaxTime = 1.5f;
                VipReward.inscreamRocketPower = 0.05f;
                VipReward.reduceLuckySpineTime = 2.5f;
                VipReward.reLifeTimeMax = 4;
                VipReward.startWithBulletlevel = 2;
                VipReward.numberFreeShipOnStart = 3;
                VipReward.recvLuckySpin = 1;
                VipReward.diamondForKillBoss = 1;
                VipReward.goldForkillBoss = 1000;
                VipReward.inscreamAllShipPower = 0.05f;
                break;
            case 5:
                lsVipReward.Add(new MissonItemReward("Gold", 80000));
                lsVipReward.Add(new MissonItemReward("Diamond", 5));
                lsVipReward.Add(new MissonItemReward("Rocket", 3));
                lsVipReward.Add(new MissonItemReward("MaxPower", 5));

                VipReward.powerMaxTime = 1.5f;
                VipReward.inscreamRocketPower = 0.05f;
                VipReward.reduceLuckySpineTime = 5f;
                VipReward.reLifeTimeMax = 5;
                VipReward.startWithBulletlevel = 2;
                VipReward.numberFreeShipOnStart = 3;
                VipReward.recvLuckySpin = 1;
                VipReward.diamondForKillBoss = 1;
                VipReward.goldForkillBoss = 1000;
                VipReward.inscreamAllShipPower = 0.05f;
                VipReward.isStartWithMaxPower = true;
                VipReward.inscreamTimeToUseMaxPower = 2f;
                // From level 5 on, prizeOfLuckyLoop drops from its initial 5000 to 2000.
                VipReward.prizeOfLuckyLoop = 2000;
                break;
            case 6:
                lsVipReward.Add(new MissonItemReward("Gold", 150000));
                lsVipReward.Add(new MissonItemReward("Diamond", 10));

                VipReward.powerMaxTime = 1.5f;
                VipReward.inscreamRocketPower = 0.1f;
                VipReward.reduceLuckySpineTime = 5f;
                VipReward.reLifeTimeMax = 6;
                VipReward.startWithBulletlevel = 2;
                VipReward.numberFreeShipOnStart = 4;
                VipReward.recvLuckySpin = 1;
                VipReward.diamondForKillBoss = 1;
                VipReward.goldForkillBoss = 1000;
                VipReward.inscreamAllShipPower = 0.05f;
                VipReward.isStartWithMaxPower = true;
                VipReward.inscreamTimeToUseMaxPower = 2f;
                VipReward.prizeOfLuckyLoop = 2000;
                VipReward.goldForEachLevel = 0.1f;
                VipReward.diamondForAchievement = 1;
                break;
            case 7:
                lsVipReward.Add(new MissonItemReward("Gold", 250000));
                lsVipReward.Add(new MissonItemReward("Diamond", 30));
                lsVipReward.Add(new MissonItemReward("Shield", 10));

                VipReward.powerMaxTime = 1.5f;
                VipReward.inscreamRocketPower = 0.1f;
                VipReward.reduceLuckySpineTime = 5f;
                VipReward.reLifeTimeMax = 7;
                VipReward.startWithBulletlevel = 3;
                VipReward.numberFreeShipOnStart = 5;
                VipReward.recvLuckySpin = 1;
                VipReward.diamondForKillBoss = 1;
                VipReward.goldForkillBoss = 1000;
                VipReward.inscreamAllShipPower = 0.1f;
                VipReward.isStartWithMaxPower = true;
                VipReward.inscreamTimeToUseMaxPower = 2f;
                VipReward.prizeOfLuckyLoop = 2000;
                VipReward.goldForEachLevel = 0.1f;
                VipReward.diamondForAchievement = 1;
                VipReward.freeRocketOnStart = 1;
                break;
            case 8:
                lsVipReward.Add(new MissonItemReward("Gold", 300000));
                lsVipReward.Add(new MissonItemReward("Diamond", 60));
                lsVipReward.Add(new MissonItemReward("Life", 10));

                // From level 8, powerMaxTime rises from 1.5 to 4.5.
                VipReward.powerMaxTime = 4.5f;
                VipReward.inscreamRocketPower = 0.15f;
                VipReward.reduceLuckySpineTime = 5f;
                VipReward.reLifeTimeMax = 8;
                VipReward.startWithBulletlevel = 3;
                VipReward.numberFreeShipOnStart = 6;
                VipReward.recvLuckySpin = 1;
                VipReward.diamondForKillBoss = 1;
                VipReward.goldForkillBoss = 1000;
                VipReward.inscreamAllShipPower = 0.1f;
                VipReward.isStartWithMaxPower = true;
                VipReward.inscreamTimeToUseMaxPower = 2f;
                VipReward.prizeOfLuckyLoop = 2000;
                VipReward.goldForEachLevel = 0.1f;
                VipReward.diamondForAchievement = 1;
                VipReward.freeRocketOnStart = 1;
                VipReward.freeShieldOnStart = 1;
                break;
            case 9:
                lsVipReward.Add(new MissonItemReward("Gold", 1000000));
                lsVipReward.Add(new MissonItemReward("Diamond", 120));


                VipReward.powerMaxTime = 4.5f;
                VipReward.inscreamRocketPower = 0.15f;
                VipReward.reduceLuckySpineTime = 7.5f;
                VipReward.reLifeTimeMax = 9;
                VipReward.startWithBulletlevel = 3;
                VipReward.numberFreeShipOnStart = 6;
                VipReward.recvLuckySpin = 1;
                VipReward.diamondForKillBoss = 1;
                VipReward.goldForkillBoss = 1000;
                VipReward.inscreamAllShipPower = 0.1f;
                VipReward.isStartWithMaxPower = true;
                VipReward.inscreamTimeToUseMaxPower = 2f;
                VipReward.prizeOfLuckyLoop = 2000;
                VipReward.goldForEachLevel = 0.15f;
                VipReward.diamondForAchievement = 1;
                VipReward.freeRocketOnStart = 1;
                VipReward.freeShieldOnStart = 1;
                VipReward.inscreamSpeedOfAllShip = 0.2f;
                VipReward.freeMaxPowerOnStart = 1;
                VipReward.inscreamPrizeForDailyMisson = 2;
                break;
            case 10:
                lsVipReward.Add(new MissonItemReward("Gold", 1500000));
                lsVipReward.Add(new MissonItemReward("Diamond", 200));
                lsVipReward.Add(new MissonItemReward("Rocket", 10));

                VipReward.powerMaxTime = 4.5f;
                VipReward.inscreamRocketPower = 0.15f;
                VipReward.reduceLuckySpineTime = 7.5f;
                VipReward.reLifeTimeMax = 10;
                VipReward.startWithBulletlevel = 4;
                VipReward.numberFreeShipOnStart = 6;
                VipReward.recvLuckySpin = 1;
                VipReward.diamondForKillBoss = 1;
                VipReward.goldForkillBoss = 1000;
                VipReward.inscreamAllShipPower = 0.15f;
                VipReward.isStartWithMaxPower = true;
                VipReward.inscreamTimeToUseMaxPower = 2f;
                VipReward.prizeOfLuckyLoop = 2000;
                VipReward.goldForEachLevel = 0.15f;
                VipReward.diamondForAchievement = 1;
                VipReward.freeRocketOnStart = 1;
                VipReward.freeShieldOnStart = 1;
                VipReward.inscreamSpeedOfAllShip = 0.2f;
                VipReward.freeMaxPowerOnStart = 1;
                VipReward.inscreamPrizeForDailyMisson = 2;
                VipReward.freeLifeOnStart = 1;
                break;
            default:
                break;
        }
    }
}

/// <summary>
/// Static bonus values shared by all objects. Their initial values hold until ListPrize first runs,
/// and each ListPrize call replaces the fields its level sets. VipController.Start re-applies them
/// from the stored level.
/// </summary>
public class VipReward
{
    public static float powerMaxTime;
    public static float inscreamRocketPower;
    /// <summary>
    /// Levels 3 to 10 overwrite this with their own level number.
    /// </summary>
    public static int reLifeTimeMax = 2;
    public static int startWithBulletlevel = 1;
    public static float timeSpinReduce;
    /// <summary>
    /// Levels 5 to 10 set this to 2000.
    /// </summary>
    public static int prizeOfLuckyLoop = 5000;
    public static int inscreamPrizeForDailyMisson = 2;
    // Vip 3
    public static int numberFreeShipOnStart;
    public static int recvLuckySpin;
    public static float reduceLuckySpineTime;

    // for vip 4
    public static int diamondForKillBoss;
    public static int goldForkillBoss;
    public static float inscreamAllShipPower;

    // Vip 5
    public static bool isStartWithMaxPower;
    public static float inscreamTimeToUseMaxPower;

    // VIP 6
    public static float goldForEachLevel;
    public static int diamondForAchievement;
    public static int freeRocketOnStart;
    public static int freeShieldOnStart;
    public static int freeMaxPowerOnStart;
    public static int freeLifeOnStart;
    public static float inscreamSpeedOfAllShip;
}
