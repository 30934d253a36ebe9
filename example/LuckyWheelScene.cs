/*
 * The lucky-wheel demo scene: Configs with eight prizes, sprites, speed curve and label languages
 * (WHEEL_LANGUAGE picks one, 0 by default: an index out of range shows the built-in English),
 * the wheel with its slices and rim lights, and UIManager with its buttons, texts and popups.
 */
using System;
using ObraNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers the builder under the name "LuckyWheel", so loading that scene, for example when
    /// the host is given it on the command line, runs BuildLuckyWheel.
    /// </summary>
    static partial void RegisterLuckyWheel()
    {
        SceneManager.RegisterScene("LuckyWheel", BuildLuckyWheel);
    }

    private static void BuildLuckyWheel()
    {
        Transform canvas = Build.Obj("Canvas").transform;
        GameObject winPanel = Build.Obj("WinPanel", canvas, false);
        GameObject askPopup = Build.Obj("SpinAskPopup", canvas, false);
        Build.Text("AskMessage", askPopup.transform, "Not enough coins for a spin");
        // The close button runs OnAnimEnd of an AnimExit added to the popup itself.
        Build.Button("AskClose", askPopup.transform, Build.Add<AnimExit>(askPopup).OnAnimEnd, "OK");

        // UIManager.Instance is looked up when the button is clicked, so it is fine that UIManager
        // is built further down.
        GameObject claimButton = Build.Button("ClaimButton", winPanel.transform, () => UIManager.Instance.OnClaim());
        // The labels are in the order of each Lang's strings (SPIN, NEXT FREE SPIN IN, YOU WIN!,
        // CLAIM), and the two mesh labels follow as FREE SPIN and SPIN FOR.
        Text[] labels =
        {
            Build.Text("SpinLabel", canvas), Build.Text("NextFreeSpinLabel", canvas),
            Build.Text("WinLabel", winPanel.transform), Build.Text("ClaimLabel", claimButton.transform)
        };
        // Index 0 holds the free-spin count and index 1 the paid-spin price, both added under
        // these objects at the end.
        GameObject[] freePaidSpins = { Build.Obj("FreeSpins"), Build.Obj("PaidSpins") };
        TextMesh[] meshLabels =
        {
            Build.Add<TextMesh>("FreeSpinLabel", freePaidSpins[0].transform),
            Build.Add<TextMesh>("SpinForLabel", freePaidSpins[1].transform)
        };
        RewardItem[] prizes = new RewardItem[8];
        // Prize i gets amounts[i], so Prize0 is 50 and Prize7 is 1000.
        int[] amounts = { 50, 100, 150, 200, 300, 500, 750, 1000 };
        for (int i = 0; i < prizes.Length; i++)
        {
            prizes[i] = new RewardItem() { rewardQuantity = amounts[i], rewardSprite = Build.Sprite("Prize" + i) };
        }
        // WHEEL_LANGUAGE=1 selects the second Lang (Spanish), and an unset variable gives 0. A
        // value that is not an integer makes int.Parse throw, and the scene is not built.
        Build.Add<Configs>(Build.Obj("Configs"),
            ("sfx", new[] { Build.Clip("Tick"), Build.Clip("Win") }),
            ("speedMultiplier", 3), ("duration", 4), ("spinTurnCost", 100),
            ("chunkSp", new[] { Build.Sprite("Chunk0"), Build.Sprite("Chunk1"), Build.Sprite("Chunk2"), Build.Sprite("Chunk3") }),
            ("dotSp", new[] { Build.Sprite("DotOff"), Build.Sprite("DotOn") }),
            ("animationCurve", AnimationCurve.EaseInOut(0, 0, 1, 1)),
            ("langId", int.Parse(Environment.GetEnvironmentVariable("WHEEL_LANGUAGE") ?? "0")),
            ("langs", new[]
            {
                new Lang() { stringList = new[] { "SPIN", "NEXT FREE SPIN IN", "YOU WIN!", "CLAIM", "FREE SPIN", "SPIN FOR" } },
                new Lang() { stringList = new[] { "GIRAR", "PRÓXIMO GIRO GRATIS EN", "¡GANASTE!", "COBRAR", "GIRO GRATIS", "GIRAR POR" } }
            }),
            ("prizes", prizes), ("langLabels", labels), ("txtMeshLabels", meshLabels));

        // The SPIN label's own object becomes the spin button.
        Button spinButton = Build.Add<Button>(labels[0].gameObject);
        Build.Add<UIManager>(Build.Obj("UIManager"),
            ("spinButton", spinButton), ("coinsText", Build.Text("Coins", canvas)),
            ("prizeText", Build.Text("Prize", winPanel.transform)), ("winPanel", winPanel), ("popups", new[] { askPopup }));

        Transform wheel = Build.Obj("Wheel").transform;
        Transform slices = Build.Obj("Slices", wheel).transform;
        // One WheelSlice is made per prize, eight in all, under Slices, which is passed as
        // wheelPartsParent.
        for (int i = 0; i < prizes.Length; i++)
        {
            GameObject slice = Build.Obj("Slice" + i, slices);
            Build.Add<WheelSlice>(slice,
                ("bg", Build.Add<SpriteRenderer>("Bg", slice.transform)), ("icon", Build.Add<SpriteRenderer>("Icon", slice.transform)),
                ("quantityText", Build.Add<TextMesh>("Quantity", slice.transform)));
        }
        Transform lights = Build.Obj("Lights").transform;
        // 24 lights for eight slices gives three lights per slice.
        for (int i = 0; i < 24; i++)
        {
            GameObject light = Build.Obj("Light" + i, lights);
            Build.Add<DotLight>(light, ("spRend", light.AddComponent<SpriteRenderer>()));
        }
        // Slices are children of the wheel that rotates, so they turn with it, while Lights is a
        // separate root and stays in place.
        Build.Add<LuckyWheel>(Build.Obj("LuckyWheel"),
            ("wheelToRotate", wheel), ("wheelPartsParent", slices), ("lightsParent", lights),
            ("spinPrice", Build.Add<TextMesh>("SpinPrice", freePaidSpins[1].transform)),
            ("freeSpinCount", Build.Add<TextMesh>("FreeSpinCount", freePaidSpins[0].transform)),
            ("freePaidSpins", freePaidSpins));
    }
}
