/*
 * Boss unit with a fixed base health scaled by game mode, a health bar kept in step with damage,
 * and an item drop every seven seconds while alive. On death it may request a rating prompt in
 * campaign. In boss mode it rolls a gold drop against a per-boss, per-mode rate table whose index
 * advances after each success and is saved through BossModeUI. In endless mode gold drops with a
 * fixed 10% chance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Boss7 : BaseUnit
{
	public List<BulletPattern> Weapons { get; set; }
	int currentWeapon;
	public string[] WeaponNames;
	int numWeapons = 3;
	private GameMode mode;

	[SerializeField] Image FillHealthBar;

	bool isDrop = false;

	private int rate;
	private int numberOfRate ;

	private Camera camera1;

	public override void SetUp(BaseUnitData data)
	{
		// The main camera is found by tag and the target is UnitController's SamplePlayer.
		camera1 = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		if (UnitController.Instance != null)
		{
			Target = UnitController.Instance.SamplePlayer.transform;
		}
		else
		{
			Target = UnitController.Instance.SamplePlayer.transform;
		}

		Weapons = new List<BulletPattern>();
		Data = data;
		Data.HP = 200;
		Data.CurrentHP = Data.HP;
		// Mode scales the maximum HP: Normal 1.5x gives 300, Hard 2x gives 400, and other modes
		// keep 200.
		switch (Global.Instance.Mode)
		{
			case GameMode.Normal:
				Data.HP = Data.HP * 1.5f;
				break;
			case GameMode.Hard:
				Data.HP = Data.HP * 2f;
				break;
			default:
				break;
		}

		FillHealthBar.fillAmount = 1;

		Global.Instance.isBoss = true;
	}

	protected override void Update()
	{
		base.Update();

		// isDrop stays true while a StartDrop coroutine waits, so only one drop timer runs at a
		// time, giving one roll every 7 seconds.
		if (!isDrop)
		{
			StartCoroutine(StartDrop());
		}
	}

	IEnumerator StartDrop()
	{
		isDrop = true;
		yield return new WaitForSeconds(7);
		CheckDropItem(transform);
		isDrop = false;
	}

	public void CheckDropItem(Transform t)
	{
		// Integer Random.Range returns 0 to 99. Values 0–94 (95%) give a common ship item and
		// 95–99 (5%) a rare one.
		float value = Random.Range(0, 100);

		if (value < 95)
		{
			ItemShip item = ObjectPool.Spawn<ItemShip>("ItemShip", UnitController.Instance.SpawnField);

			item.Value = Random.Range(0, 3);//0 -> 2
			item.transform.position = t.position;
			item.Activate();

		}
		else if (value < 100)
		{
			// The rare item needs more than three aircraft owned and aircraft 3 or 4 above level
			// 1; otherwise that roll drops nothing.
			if (DataController.Instance.Player.PlayerAircrafts.Count > 3 && (DataController.Instance.Player.PlayerAircraftLevels[3] > 1 || DataController.Instance.Player.PlayerAircraftLevels[4] > 1))
			{
				ItemShip item = ObjectPool.Spawn<ItemShip>("ItemShip", UnitController.Instance.SpawnField);

				item.Value = Random.Range(3, 5);//3 -> 4
				item.transform.position = t.position;
				item.Activate();
			}
		}
	}

	public override void OnHit(float damage, BaseUnit attacker = null)
	{
		base.OnHit(damage, attacker);

		// Fill is the current-to-maximum HP ratio, e.g. 150 of 300 gives 0.5.
		FillHealthBar.fillAmount = Data.CurrentHP / Data.HP;
	}

	public override void SelfDestroy()
	{
		if(Global.Instance.Type == GameType.Campaign)
		{
			if (Global.Instance.Level == DataController.Instance.Data.CurrentLevel)
			{
				// A stored 0, which is also what GetInt returns for a missing key, requests the
				// rating prompt; any other value is incremented instead.
				if (PlayerPrefs.GetInt("IsDoneRating") == 0)
				{
					GameController.Instance.isRating = true;
				}
				else
				{
					int index = PlayerPrefs.GetInt("IsDoneRating") + 1;
					PlayerPrefs.SetInt("IsDoneRating", index);
				}
			}
		}
		
		// Base destruction runs first; the reward rolls below still spawn gold at this transform's
		// position.
		base.SelfDestroy();
		if (Global.Instance.Type == GameType.Boss)
		{
            // BossNumber is 1-based, hence the - 1. rate is the drop chance in percent from the
            // mode's table at its currentIndex, and -1 marks an index past the table so no roll
            // can succeed.
            switch (Global.Instance.Mode)
            {
                case GameMode.Easy:
                    int index = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].easy.currentIndex;
                    rate = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].easy.RateOfReward[index];
                    numberOfRate = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].easy.RateOfReward.Length;
                    if (index > numberOfRate - 1)
                    {
                        rate = -1;
                    }
                    break;
                case GameMode.Normal:
                    int index2 = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].normal.currentIndex;
                    rate = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].normal.RateOfReward[index2];
                    numberOfRate = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].normal.RateOfReward.Length;
                    if (index2 > numberOfRate - 1)
                    {
                        rate = -1;
                    }
                    break;
                case GameMode.Hard:
                    int index3 = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].hard.currentIndex;
                    rate = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].hard.RateOfReward[index3];
                    numberOfRate = BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].hard.RateOfReward.Length;
                    if (index3 > numberOfRate - 1)
                    {
                        rate = -1;
                    }
                    break;
                default:
                    break;

            }
            BossModeUI.instance.SaveJson();
            // Integer roll 0–99, so reward < rate gives exactly rate percent, e.g. rate 30
            // succeeds on 0–29.
            float reward = Random.Range(0, 100);
            Debug.Log("Rate : " + rate);
            //if reward gold
            if (reward < rate)
            {
                ItemUpgrade item = ObjectPool.Spawn<ItemUpgrade>("Gold", UnitController.Instance.SpawnField);

                item.Value = 1;
                item.transform.position = transform.position;
                item.Activate();
                // After a drop the mode's currentIndex moves to the next rate and stops at the
                // last entry, so later kills use the next configured chance.
                switch (Global.Instance.Mode)
                {
                    case GameMode.Easy:
                        if (BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].easy.currentIndex < numberOfRate - 1)
                        {
                            BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].easy.currentIndex++;
                        }
                        break;
                    case GameMode.Normal:
                        if (BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].normal.currentIndex < numberOfRate - 1)
                        {
                            BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].normal.currentIndex++;
                        }
                        break;
                    case GameMode.Hard:
                        if (BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].hard.currentIndex < numberOfRate - 1)
                        {
                            BossModeUI.instance.data.BossRewardList[Global.Instance.BossNumber - 1].hard.currentIndex++;
                        }
                        break;
                    default:
                        break;

                }
                BossModeUI.instance.SaveJson();
            }
        }
		else if(Global.Instance.Type == GameType.Endless)
        {
			// Endless mode: gold on rolls 0–9, a 10% chance.
			float reward = Random.Range(0, 100);
			if (reward < 10)
			{
				ItemUpgrade item = ObjectPool.Spawn<ItemUpgrade>("Gold", UnitController.Instance.SpawnField);
				item.Value = 1;
				item.transform.position = transform.position;
				item.Activate();

			}
		}
		
	}
}
