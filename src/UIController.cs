using UnityEngine;

/// <summary>
/// Converts between canvas pixels (centred on the screen, reference resolution) and world units.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance { get; set; }

    /// <summary>
    /// World size of the screen.
    /// </summary>
    public static Vector2 ScreenSize
    {
        get { return new Vector2(Constants.CameraSize * 2f * Screen.width / Screen.height, Constants.CameraSize * 2f); }
    }

    private static float worldPerPixel
    {
        get { return Constants.CameraSize * 2f / Constants.ScreenResolution.y; }
    }

    private void Awake()
    {
        Instance = this;
    }

    public static Vector2 ScreenPosToPixel(Vector2 screenPos)
    {
        return TouchController.Instance.ScreenPosToPixel(screenPos);
    }

    public Vector2 PixelToWorldPos(Vector2 pixelPos)
    {
        return pixelPos * worldPerPixel;
    }

    public Vector2 WorldToPixelPos(Vector2 worldPos)
    {
        return worldPos / worldPerPixel;
    }
}
