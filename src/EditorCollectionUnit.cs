/*
 * Represents one spawnable unit in the wave editor's list. SetUp stores the spawn name in new unit
 * data and shows the sprite at native size along with the name. A click makes this entry
 * WavePatternEditor's current unit and shows the selection mark.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Unit item in editor.
/// </summary>
public class EditorCollectionUnit : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler
{
    public BaseUnitData Data
    {
        get;
        set;
    }
    public Image Avatar;
    public Text TxtName;
    [SerializeField]
    private GameObject selected;

    public void SetUp(Sprite avatarSprite, string spawnName)
    {
        Data = new BaseUnitData();
        Avatar.sprite = avatarSprite;
        Avatar.SetNativeSize();
        Data.SpawnName = spawnName;
        TxtName.text = spawnName;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnSelected()
    {
        WavePatternEditor.Instance.SetCurrentUnit(this);
        selected.SetActive(true);
    }

    public void OnDeselected()
    {
        // This only hides the mark and leaves the editor's current unit as it is.
        selected.SetActive(false);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnSelected();
    }
}
