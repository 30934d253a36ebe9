/*
 * The lucky-wheel demo: labels by language, spins paid by free spins then coins, the prize of the
 * slice the wheel stops on, and the totals kept across starts.
 */
using System;
using ObraNor;
using UnityEngine;
using Xunit;

public class LuckyWheelTests : GameTest
{
    /// <summary>
    /// Reads the wheel's z angle in degrees and rounds it to the nearest 45° step, so eight slices
    /// are indexed 0 to 7; the % 8 folds a full turn back to slice 0, e.g. 350° gives 7.78, rounds
    /// to 8, and becomes 0.
    /// </summary>
    private static int SliceOnTop()
    {
        float angle = LuckyWheel.Instance.wheelToRotate.eulerAngles.z;
        return Mathf.RoundToInt(angle / 45f) % 8;
    }

    [Fact]
    public void LabelsComeFromTheChosenLanguageOrTheEnglishDefaults()
    {
        // The finally clears the variable so later tests start without a language choice.
        try
        {
            Environment.SetEnvironmentVariable("WHEEL_LANGUAGE", "1");
            Start("LuckyWheel");
            Assert.Contains("SpinLabel: GIRAR", Screen());
            Assert.Contains("FreeSpinLabel: GIRO GRATIS", Screen());

            // A value with no matching language must fall back to the English labels.
            Environment.SetEnvironmentVariable("WHEEL_LANGUAGE", "9");
            Restart("LuckyWheel");
            Assert.Contains("SpinLabel: START", Screen());
            Assert.Contains("FreeSpinLabel: FREE SPIN", Screen());
        }
        finally
        {
            Environment.SetEnvironmentVariable("WHEEL_LANGUAGE", null);
        }
    }

    [Fact]
    public void ASpinUsesAFreeSpinFirstThenCoinsAndStopsOnTheSlicePaid()
    {
        Start("LuckyWheel");
        Assert.Contains("FreeSpinCount: x5", Screen());
        Assert.Contains("Coins: 1,000", Screen());

        // With free spins left, the spin takes one free spin (x5 to x4) and leaves the coins at
        // 1,000.
        Tap("LuckyWheel.onClickSpinNow");
        Assert.Contains("FreeSpinCount: x4", Screen());
        Assert.Contains("Coins: 1,000", Screen());
        // Waits so the wheel has settled before its angle picks the expected prize.
        Wait(5);
        int prize = Configs.Instance.prizes[SliceOnTop()].rewardQuantity;
        Assert.Contains("Prize: " + Configs.GetValueFormated(prize), Screen());

        Tap("UIManager.OnClaim");
        Wait(2);
        Assert.Contains("Coins: " + Configs.GetValueFormated(1000 + prize), Screen());
        Assert.True(UIManager.Instance.spinButton.interactable);
        NoErrors();
    }

    [Fact]
    public void WithoutFreeSpinsCoinsPayOrTheAskPopupShowsAndTotalsAreKept()
    {
        // No free spins and 50 coins, which is below the 100-coin price shown later, so the spin
        // can't be paid.
        PlayerPrefs.SetInt(LuckyWheel.SPINS_COUNT, 0);
        PlayerPrefs.SetInt(LuckyWheel.COINS_COUNT, 50);
        Start("LuckyWheel");
        Tap("LuckyWheel.onClickSpinNow");
        Assert.Contains("AskMessage", Screen());
        Assert.Contains("Coins: 50", Screen());

        Host.Reset();
        // 150 coins pay the 100-coin price, leaving the 50 checked next.
        PlayerPrefs.SetInt(LuckyWheel.COINS_COUNT, 150);
        Start("LuckyWheel");
        Tap("LuckyWheel.onClickSpinNow");
        Assert.Contains("Coins: 50", Screen());
        Wait(5);
        Tap("UIManager.OnClaim");
        Wait(2);
        string coins = "Coins: " + Configs.GetValueFormated(50 + Configs.Instance.prizes[SliceOnTop()].rewardQuantity);
        Assert.Contains(coins, Screen());

        // A fresh start must show the same coin total, so it must be kept across starts, not only
        // in memory.
        Restart("LuckyWheel");
        Assert.Contains(coins, Screen());
        Assert.Contains("SpinPrice: x100", Screen());
        NoErrors();
    }
}
