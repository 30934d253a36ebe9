/*
 * Converts screen positions into coordinates of a fixed reference resolution centred on the middle
 * of the screen, using a width ratio taken once in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour
{
    [SerializeField]
    private Camera touchCamera;

    public static TouchController Instance { get; set; }

    private float screenRatio { get; set; }

    #region Protected methods

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        screenRatio = Constants.ScreenResolution.x / Screen.width;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Example: a reference width of 720 on a 1440 x 2560 screen gives ratio 0.5, so the screen
    /// point (1440, 0) becomes (720, -1280) * 0.5 = (360, -640).
    /// </summary>
    public Vector2 ScreenPosToPixel(Vector2 screenPos)
    {
        screenPos -= new Vector2(Screen.width, Screen.height) / 2f;

        return screenPos * screenRatio;
    }

    #endregion


}
