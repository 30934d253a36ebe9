/*
 * Pages a row of five screens sideways under one RectTransform, with index 2 in the centre at
 * start. Swipes and snapping pick an index and pass it to the bottom bar. MoveScreen tweens the
 * row to an index and, if a move is already running, keeps only the latest request.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuUI : BaseScreenUI, IEndDragHandler, IBeginDragHandler, IDragHandler
{
    public static MainMenuUI Instance { get; set; }
    
    [SerializeField] private ScrollRect screenScroll;
    [SerializeField] private RectTransform screens;
    [SerializeField] private HomeBottomBar homeBottomBar;

    private float startDragTime;
    private float startPosX;
    private int currentIndex = 2;

    private float minSwipeTime = 0.5f;
    private float minSwipeDistance = 80;
    private float screenViewSize = 850f;
    private float screenSize = 850f;
    public  bool isMove = true;
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        homeBottomBar.SwitchScreen(currentIndex);
    }

    public void MoveScreen(int index)
    {
        currentIndex = index;
        // While a tween runs, only currentIndex changes. The completion callback compares it with
        // this call's index and moves again if they differ, so the last request wins.
        if (isMove)
        {
            isMove = false;
            // The target x is 850 × (2 − index): index 2 sits at 0, index 4 at −1700 and index 0
            // at +1700.
            screens.DOLocalMoveX(screenSize * (2 - index), 1).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                isMove = true;
                if (currentIndex != index)
                    MoveScreen(currentIndex);
            });
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        startDragTime = Time.realtimeSinceStartup;
        startPosX = data.position.x;
    }

    /// <summary>
    /// The body is empty, but implementing IDragHandler is what makes this object receive the begin
    /// and end drag events.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData data)
    {
        // A flick takes at most 0.5 s and covers at least 80 px. A left flick steps forward and a
        // right flick steps back, kept within 0..4.
        if (Time.realtimeSinceStartup - startDragTime <= minSwipeTime)
        {


            if (Mathf.Abs(data.position.x - startPosX) >= minSwipeDistance)
            {
                if (data.position.x < startPosX)
                {
                    if (currentIndex < 4)
                        currentIndex++;
                }
                else
                {
                    if (currentIndex > 0)
                        currentIndex--;
                }
            }
            else
                currentIndex = 2 - Mathf.CeilToInt(screens.localPosition.x / screenSize - 0.5f);
        }
        else
        {
            // Otherwise the row snaps to the nearest screen. At x = −1000, −1000/850 − 0.5 ≈ −1.68
            // rounds up to −1, which gives index 3.
            currentIndex = 2 - Mathf.CeilToInt(screens.localPosition.x / screenSize - 0.5f);
        }

        homeBottomBar.SwitchScreen(currentIndex);
    }
}
