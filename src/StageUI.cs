/*
 * Stage map screen. Start builds one node per campaign level, links each node to the level-info
 * popup, and draws a dashed line through the nodes. Show slides the content so the current level
 * comes into view. Back or Escape leaves boss mode first, then leaves the screen.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StageUI : BaseScreenUI
{
    [SerializeField] private ScrollRect stageScroll;
    [SerializeField] private LineRenderer dashLine;

    public LevelNode[] levelNodes;
    public LevelNode[] bossNode;

    [SerializeField]
    public BossModeUI bossModeUI;
    [SerializeField]
    public GameObject levelPanel;

    [SerializeField] private LevelInfoPopup levelInfo;
    [SerializeField] private RectTransform bg;
    [SerializeField] private Transform contentTrans;
    private void Start()
    {
        // Sets the horizontal texture scale to the inverse of the line width, so a width of 0.5
        // gives a scale of 2.
        dashLine.material.SetTextureScale("_MainTex", new Vector2(1f / dashLine.startWidth, 1f));
        Vector3[] dashLinePos = new Vector3[levelNodes.Length];
        for (int i = 0; i < levelNodes.Length; i++)
        {
            levelNodes[i].SetUp(1, i + 1, false);
            LevelNode lv = levelNodes[i];
            // Copying the node into lv gives each listener its own node. Capturing i instead would
            // make every listener see the loop's final value.
            levelNodes[i].SelectHandler.onPress.AddListener(() => OnLevelSelect(lv.Zone, lv.Level));
            dashLine.positionCount = i + 1;
            dashLinePos[i] = levelNodes[i].transform.localPosition;

        }
        dashLine.SetPositions(dashLinePos);

      
        // The coroutine sets the scroll to 0 at the end of the frame, which is after the
        // assignment from CurrentLevel below has run.
        StartCoroutine("CoResetRects");
        for (int i = 0; i < levelNodes.Length; i++)
            levelNodes[i].rating.SetUp(DataController.Instance.Data.LevelRating[i]);
        stageScroll.verticalNormalizedPosition = DataController.Instance.Data.CurrentLevel;
    }

    public override void Show(UnityEngine.Events.UnityAction callback = null)
    { 
        // The caller's callback is not forwarded; GotoLevel is passed to the base as the callback
        // instead.
        base.Show(GotoLevel);
    }

    public void GotoLevel()
    {
        
        // Picks the content's Y from the current level's band and moves there over 2 s: level 3
        // goes to 1260, level 8 to 192, level 12 to -440, and level 17 or more to -1120.
        if(DataController.Instance.Data.CurrentLevel < 6)
        {
            contentTrans.DOLocalMoveY(1260, 2).SetEase(Ease.OutQuad);
        }
       else if (DataController.Instance.Data.CurrentLevel < 10)
        {
            contentTrans.DOLocalMoveY(192, 2).SetEase(Ease.OutQuad);
        }
        else if (DataController.Instance.Data.CurrentLevel < 17)
        {
            contentTrans.DOLocalMoveY(-440, 2).SetEase(Ease.OutQuad);
        }
        else 
        {

            contentTrans.DOLocalMoveY(-1120, 2).SetEase(Ease.OutQuad);
        }
    }

    private IEnumerator CoResetRects()
    {
        yield return new WaitForEndOfFrame();


        stageScroll.verticalNormalizedPosition = 0;
    }

    private void OnLevelSelect(int zone, int level, bool isBossMode = false)
    {
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
        levelInfo.SetUp(zone, level, isBossMode);
        levelInfo.ShowUp(string.Empty, true, false);
        Global.Instance.Type = GameType.Campaign;
    }

    public void OnButtonBack()
    {
        Debug.Log(levelPanel.activeSelf);
        // With the level panel showing, Back returns to the main menu. In boss mode, it restores
        // the level panel and hides boss mode instead.
        if (levelPanel.activeSelf == true)
            HomeUI.Instance.SwitchScreen(HomeScreenID.MainMenu);
        else
        {
            levelPanel.SetActive(true);
            bossModeUI.Hide();
        }
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }


    public void OnBossSelect()
    {
        levelPanel.SetActive(false);
        bossModeUI.ShowUp(string.Empty, true, false);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }

    public void OnEndlessSelect()
    {
        Global.Instance.Type = GameType.Endless;
        levelInfo.SetUp(1, 1, isEndlessMode: true);
        levelInfo.ShowUp(string.Empty, true, false);
        SoundController.Instance.PlaySingle(UISfxController.Instance.SfxClickSound);
    }
    public void Update()
    {
        // On Android the back button also reports as Escape, so both routes go through
        // OnButtonBack.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnButtonBack();
    }
}
