using UnityEngine;

public static class Constants
{
    /// <summary>
    /// Half the world height the game camera shows.
    /// </summary>
    public const float CameraSize = 6.4f;

    /// <summary>
    /// Reference canvas size in pixels.
    /// </summary>
    public static readonly Vector2 ScreenResolution = new Vector2(720, 1280);

    public static class LevelData
    {
        public const string Path = "Levels/";
    }
}
