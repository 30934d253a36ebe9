/*
 * Moves the player ship by dragging while the game is playing and unpaused, and after a win plays
 * a fly-off animation that ends by opening the result screen. Each frame, Update reads the pointer
 * through TouchCamera and moves the ship by the pointer's movement since the last frame. Any step
 * that would leave the area of half-height h and half-width w around the origin is rejected.
 */
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening;

public class PlayerMovementController : MonoBehaviour
{
    private bool isTouch;
    private bool isTouching;
    private Vector3 pos, lastPos, nextPos;
    private float h, w;
    public Camera TouchCamera;

    #region Unity events

    #endregion

    #region Protected methods

    void Start()
    {
        // Clears pause each time this component starts, for example after the Game scene reloads.
        Global.Instance.isPause = false;

        //Set bound
        h = Constants.CameraSize;
        // w is h scaled by the main camera's aspect ratio.
        w = Camera.main.aspect * h;
    }

    void Update()
    {
        TouchMove();
    }

    #endregion

    #region Internal methods

    void TouchMove()
    {       
           
        if (GameController.Instance.State == GameState.IsPlaying)
        {           
            if (!Global.Instance.isPause)
            {
                if (Input.GetMouseButtonDown(0))
                {

                    pos = TouchCamera.ScreenToWorldPoint(Input.mousePosition);
                    // In centre-touch mode a drag starts only when the press lands within 2 units
                    // of the ship on both axes; the ship then jumps to 1 unit above the finger.
                    if (Global.Instance.isTouchCentre)
                    {
                        if (transform.position.x - 2 < pos.x && pos.x < transform.position.x + 2)
                        {
                            if (transform.position.y - 2 < pos.y && pos.y < transform.position.y + 2)
                            {
                                transform.position = new Vector2(pos.x, pos.y + 1);
                                isTouch = true;
                            }
                        }
                    }
                    else
                    {
                        isTouch = true;
                    }
                }
                else if (Input.GetMouseButton(0))
                {
                    pos = TouchCamera.ScreenToWorldPoint(Input.mousePosition);
                    if (isTouch)
                    {
                        // Moves by the finger's change since the previous frame rather than to the
                        // finger, so the offset from the press stays. A step that would cross a
                        // bound is dropped whole, not clamped.
                        nextPos = transform.position + (pos - lastPos);
                        if ((nextPos.x >= -w && nextPos.x <= w) &&
                            (nextPos.y >= -h && nextPos.y <= h))
                        {
                            transform.position = nextPos;
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    isTouch = false;
                }


                // Stored after every frame, including the press frame, so the first hold frame
                // measures movement from the press point.
                lastPos = pos;
            }
        }
        else if (GameController.Instance.State == GameState.Win && !end)
        {
            end = true;
            Invoke(nameof(EndAnimation), 1);
        }
    }
    /// <summary>
    /// Set once the win animation has been scheduled.
    /// </summary>
    bool end;

    void IsInCenter()
    {
    }

    /// <summary>
    /// SetSpeedBased makes the second argument a speed. The ship eases down 3 units at speed 5,
    /// then flies up at speed 13 to 2 units above half of UIController.ScreenSize.y, and only then
    /// opens the result screen.
    /// </summary>
    void EndAnimation()
    {
        transform.DOMoveY(transform.position.y - 3, 5).SetEase(Ease.InQuad).SetSpeedBased().OnComplete(() =>
        {
            transform.DOMoveY(UIController.ScreenSize.y / 2 + 2, 13).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
            {

                #region show result
                GameController.Instance.ShowResult();
                #endregion
            });
        });
    }
    #endregion
}
