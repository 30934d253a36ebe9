using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level on the stage map: its number, its stars and the button that selects it.
/// </summary>
public class LevelNode : MonoBehaviour
{
    public UIButtonSimple SelectHandler;
    public UIRate rating;
    [SerializeField]
    private Text txtLevel;

    public int Zone { get; set; }
    public int Level { get; set; }

    public void SetUp(int zone, int level, bool isBossMode)
    {
        Zone = zone;
        Level = level;
        txtLevel.text = level.ToString();
    }
}
