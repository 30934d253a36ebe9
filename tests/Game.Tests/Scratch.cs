using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch : GameTest
{
    private readonly ITestOutputHelper o;
    public Scratch(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void BossDrops()
    {
        Start();
        Tap("CampaignScreen.OnButtonStage");
        Wait(1);
        Tap("StageUI.OnBossSelect");
        Tap("BossModeUI.OnBossButton", 0);
        Tap("BossModeUI.OnModeButton", 0);
        Tap("BossModeUI.OnFight");
        Wait(1);
        for (int i = 0; i < 60; i++)
        {
            Wait(0.5f);
            var drops = UnityEngine.Object.FindObjectsOfType<ItemShip>().Where(d => d.IsActive).Select(d => d.Value + "@" + d.transform.position.y);
            var boss = UnityEngine.Object.FindObjectOfType<Boss7>();
            o.WriteLine(i + " boss " + (boss == null ? "-" : boss.Data.CurrentHP.ToString()) + " drops " + string.Join(",", drops));
        }
    }
}
