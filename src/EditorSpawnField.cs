/*
 * Runs the grid-based spawn field of a wave editor. While the mouse is over the field, Update
 * snaps a pointer to the nearest tile cell, and OnPointerClick acts on that cell. In add mode a
 * click places, replaces or removes a unit. In edit mode a click selects units, one at a time or
 * several in batch edit. Placed units live in a dictionary keyed by their rounded local position,
 * one per cell. WavePatternEditor supplies the current unit and the batch flag and receives
 * selections, UIController converts between pixel and world space, and ObjectPool supplies
 * pointers, units and labels. SetUp must run before the field is used, since snapping and
 * placement divide by the tile size.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EditorSpawnField : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler
{
	public Transform GameField;
	public Camera GameCamera;
	[SerializeField] private Image pointer;
	[SerializeField] private Transform viewport;
	[SerializeField] private RectTransform spawnField;

	/// <summary>
	/// Set in Awake; EditorUnit reaches the field through this to convert path points and place
	/// move-point labels.
	/// </summary>
	public static EditorSpawnField Instance { get; set; }

	private bool isMouseEnter;

	private Vector2 mousePosPixel { get; set; }

	private int tileSize { get; set; }
	private int directionX { get; set; }
	private int directionY { get; set; }
	private Color pointerColor { get; set; }
	private int width { get; set; }
	private int height { get; set; }

	/// <summary>
	/// Keys come from GetKeyFromVector on a unit's local position, so each cell holds at most one
	/// unit.
	/// </summary>
	private Dictionary<string, EditorUnit> listUnits = new Dictionary<string, EditorUnit>();

	private List<Text> listMovePoints = new List<Text>();

	/// <summary>
	/// Tint for cells whose world position lies above the camera's top edge; colorIn is used
	/// otherwise.
	/// </summary>
	private Color colorOut = new Color(1, 0.5f, 0, 0.7f);
	private Color colorIn = new Color(1, 1, 1, 0.7f);

	[SerializeField] private Text txtEditState;
	[SerializeField] private Image editIcon;
	public bool IsEditOn { get; set; }

	// Multipick support
	private Dictionary<string, Image> editPointers = new Dictionary<string, Image>();
	/// <summary>
	/// Kept in step with editPointers: each selected cell has one pooled highlight image under the
	/// same key.
	/// </summary>
	public List<EditorUnit> SelectedUnits = new List<EditorUnit>();

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	private void Start()
	{
		// OnEditToggled flips the flag, so the field actually starts in add mode with any
		// selection reset.
		IsEditOn = true;
		OnEditToggled();
	}

	/// <summary>
	/// Sizes the pointer to one tile and the field to width by height tiles, e.g. tileSize 32,
	/// width 9, height 12 gives a 288 by 384 field.
	/// </summary>
	public void SetUp(int tileSize, int width, int height)
	{
		this.tileSize = tileSize;
		this.width = width;
		this.height = height;
		pointer.rectTransform.sizeDelta = new Vector2(tileSize, tileSize);
		spawnField.sizeDelta = new Vector2(width, height) * tileSize;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		isMouseEnter = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		isMouseEnter = false;
	}

	// Update is called once per frame
	private void Update()
	{
		if (isMouseEnter)
		{
			mousePosPixel = UIController.ScreenPosToPixel(Input.mousePosition);

			// Makes the mouse position relative to the field's centre by removing both the field
			// and viewport offsets.
			mousePosPixel -= (Vector2) (spawnField.localPosition + viewport.localPosition);
			// Outside the field the pointer keeps its last cell, and the click handler repeats
			// this test on the same stored position.
			if (Mathf.Abs(mousePosPixel.x) >= spawnField.sizeDelta.x / 2f || Mathf.Abs(mousePosPixel.y) >= spawnField.sizeDelta.y / 2f)
			{
				return;
			}

			// An odd dimension centres cells on multiples of tileSize; an even one shifts them
			// half a tile toward the mouse's side. With tileSize 32 and even width, x=45 snaps to
			// 32+16=48 and x=-10 to 0-16=-16; with odd width, x=45 snaps to 32.
			directionX = width % 2 > 0 ? 0 : mousePosPixel.x > 0 ? 1 : -1;
			directionY = height % 2 > 0 ? 0 : mousePosPixel.y > 0 ? 1 : -1;
			pointer.transform.localPosition = new Vector2(tileSize * (int) (mousePosPixel.x / tileSize) + directionX * tileSize / 2, tileSize * (int) (mousePosPixel.y / tileSize) +
				directionY * tileSize / 2);
			// Adds half the field height because pixel-to-world conversion here measures from the
			// field's bottom edge rather than its centre.
			if (IsOutOfScreen(UIController.Instance.PixelToWorldPos((Vector2) pointer.transform.localPosition + new Vector2(0, spawnField.sizeDelta.y / 2))))
			{
				pointer.color = colorOut;
				pointerColor = colorOut;
			}
			else
			{
				pointer.color = colorIn;
				pointerColor = colorIn;
			}
		}

		// In batch edit, T selects every placed unit not yet selected; the editor is notified only
		// if the selection was empty before.
		if (Input.GetKeyDown(KeyCode.T) && WavePatternEditor.Instance.IsBatchEdit)
		{
			foreach (KeyValuePair<string, EditorUnit> item in listUnits)
			{
				string key = item.Key;
				if (!SelectedUnits.Contains(listUnits[key]))
				{
					Image image = ObjectPool.Spawn<Image>("EditPointer", pointer.transform.parent);
					Debug.Log(item.Key);
					// Rebuilds the highlight position from the rounded key, which matches the
					// cell's snapped position.
					image.transform.localPosition = GetVectorFromKey(key);
					SelectedUnits.Add(listUnits[key]);
					if (SelectedUnits.Count == 1)
					{
						WavePatternEditor.Instance.OnEditUnitSelected(listUnits[key]);
					}

					editPointers.Add(key, image);
				}
			}
		}

		if (Input.GetKeyUp(KeyCode.A))
		{
		}
	}

	/// <summary>
	/// Inverse of SpawnPosToWorld: world position to field-centred pixels.
	/// </summary>
	public Vector2 WorldToSpawnPos(Vector2 worldPos)
	{
		return UIController.Instance.WorldToPixelPos(worldPos) - new Vector2(0, spawnField.sizeDelta.y / 2f);
	}

	/// <summary>
	/// Uses the mouse position stored by the last Update rather than eventData.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (isMouseEnter)
		{
			if (Mathf.Abs(mousePosPixel.x) >= spawnField.sizeDelta.x / 2f || Mathf.Abs(mousePosPixel.y) >= spawnField.sizeDelta.y / 2f)
			{
				return;
			}

			Vector2 v = new Vector2(pointer.transform.localPosition.x, pointer.transform.localPosition.y);
			string key = GetKeyFromVector(v);
			Debug.Log(IsEditOn);
			if (IsEditOn)
			{
				Debug.Log(listUnits.ContainsKey(key));
				if (listUnits.ContainsKey(key))
				{
					// Batch edit toggles the clicked unit in and out of the selection.
					if (WavePatternEditor.Instance.IsBatchEdit)
					{
						if (SelectedUnits.Contains(listUnits[key]))
						{
							editPointers[key].Recycle();
							editPointers.Remove(key);
							SelectedUnits.Remove(listUnits[key]);
						}
						else
						{
							Image image = ObjectPool.Spawn<Image>("EditPointer", pointer.transform.parent);
							image.transform.localPosition = v;
							SelectedUnits.Add(listUnits[key]);
							// Only the first selected unit is sent to the editor.
							if (SelectedUnits.Count == 1)
							{
								WavePatternEditor.Instance.OnEditUnitSelected(listUnits[key]);
							}

							editPointers.Add(key, image);
						}
					}
					else
					{
						// Without batch edit, any previous selection is dropped and only the
						// clicked unit stays selected.
						foreach (Image image in editPointers.Values)
						{
							image.Recycle();
						}

						editPointers.Clear();
						SelectedUnits.Clear();
						Image editPointer = ObjectPool.Spawn<Image>("EditPointer", pointer.transform.parent);
						editPointer.transform.localPosition = v;
						SelectedUnits.Add(listUnits[key]);
						WavePatternEditor.Instance.OnEditUnitSelected(listUnits[key]);
						editPointers.Add(key, editPointer);
					}
				}
			}
			else
			{
				// Empty cell: spawn a new unit. Same SpawnName as the current editor unit: remove
				// it. Any other unit: fall through and overwrite it with the current unit.
				if (!listUnits.ContainsKey(key))
				{
					EditorUnit unit = ObjectPool.Spawn<EditorUnit>("EditorTileUnit", spawnField);
					unit.transform.localPosition = v;
					listUnits.Add(key, unit);
				}
				else if (listUnits[key].Data.SpawnName.Equals(WavePatternEditor.Instance.CurrentEditorUnit.Data.SpawnName))
				{
					listUnits[key].Recycle();
					listUnits.Remove(key);
					return;
				}

				// Axis values count half tiles: v.x=48 with tileSize 32 gives 2*48/32=3, which
				// SpawnTileUnit and ResetMotions turn back into 3*32/2=48.
				listUnits[key].SetUp(WavePatternEditor.Instance.CurrentEditorUnit.Avatar.sprite, WavePatternEditor.Instance.CurrentEditorUnit.Data,
					UIController.Instance.PixelToWorldPos(v + new Vector2(0, spawnField.sizeDelta.y / 2f)), 2 * (int) v.x / tileSize, 2 * (int) v.y / tileSize, pointerColor);
			}
		}
	}

	/// <summary>
	/// Places a unit loaded from XML and writes its world position back into xmlData before any
	/// checks. A null editorData discards the unit. An occupied cell ends with both the old and new
	/// units recycled, leaving it empty.
	/// </summary>
	public void SpawnTileUnit(XMLUnit xmlData, EditorCollectionUnit editorData)
	{
		EditorUnit unit = ObjectPool.Spawn<EditorUnit>("EditorTileUnit", spawnField);
		Vector2 v = new Vector2(xmlData.AxisX * tileSize / 2, xmlData.AxisY * tileSize / 2);
		Vector2 spriteWorldPos = UIController.Instance.PixelToWorldPos(v + new Vector2(0, spawnField.sizeDelta.y / 2));
		unit.transform.localPosition = v;
		xmlData.X = spriteWorldPos.x;
		xmlData.Y = spriteWorldPos.y;
		if (editorData == null)
		{
			unit.Recycle();
			return;
		}

		if (listUnits.ContainsKey(GetKeyFromVector(v)))
		{
			listUnits[GetKeyFromVector(v)].Recycle();
			listUnits.Remove(GetKeyFromVector(v));
			unit.Recycle();
		}
		else
		{
			unit.SetUp(editorData, xmlData, IsOutOfScreen(spriteWorldPos) ? colorOut : colorIn);
			listUnits.Add(GetKeyFromVector(v), unit);
		}
	}

	public void SpawnMovePoint(Vector2 worldPos, string id)
	{
		Text movePoint = ObjectPool.Spawn<Text>("EditorMovePoint", spawnField);
		movePoint.text = id;
		Vector2 pixelPos = UIController.Instance.WorldToPixelPos(worldPos) - new Vector2(0, spawnField.sizeDelta.y / 2f);
		movePoint.transform.localPosition = pixelPos;
		listMovePoints.Add(movePoint);
	}

	public Vector2 SpawnPosToWorld(Vector2 pixelPos)
	{
		pixelPos += new Vector2(0, spawnField.sizeDelta.y / 2f);
		return UIController.Instance.PixelToWorldPos(pixelPos);
	}

	/// <summary>
	/// Iterates over a key snapshot, recycles all units, then clears the move-point labels; the
	/// selection lists are left untouched.
	/// </summary>
	public void ClearMap()
	{
		foreach (string s in listUnits.Keys.ToArray())
		{
			listUnits[s].Recycle();
		}

		listUnits.Clear();
		ClearMovePoints();
	}

	public void ClearMovePoints()
	{
		for (int i = 0; i < listMovePoints.Count; i++)
		{
			listMovePoints[i].Recycle();
		}

		listMovePoints.Clear();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	/// <summary>
	/// Checks only the top edge: a unit counts as off screen when its world y exceeds
	/// Constants.CameraSize.
	/// </summary>
	private bool IsOutOfScreen(Vector2 worldPos)
	{
		return worldPos.y > Constants.CameraSize;
	}

	public EditorUnit[] GetUnits()
	{
		return listUnits.Values.ToArray();
	}

	/// <summary>
	/// Leaving edit mode for add mode clears selections and returns every unit to its cell.
	/// </summary>
	public void OnEditToggled()
	{
		IsEditOn = !IsEditOn;
		txtEditState.text = "Mode\n" + (IsEditOn ? "<color=#EE7700>EDIT</color>" : "<color=#00FF00>ADD</color>");
		editIcon.color = IsEditOn ? Color.white : new Color(1, 1, 1, 0.4f);
		if (!IsEditOn)
		{
			ResetMotions();
		}
	}

	/// <summary>
	/// Cancels pending invokes and selection highlights, then completes each unit's tweens before
	/// snapping it back to its axis cell, so a finished tween cannot move it afterwards.
	/// </summary>
	public void ResetMotions()
	{
		if (SelectedUnits.Count > 0)
		{
			for (int i = 0; i < SelectedUnits.Count; i++)
			{
				SelectedUnits[i].CancelInvoke();
			}
		}

		SelectedUnits.Clear();
		foreach (Image image in editPointers.Values)
		{
			image.Recycle();
		}

		editPointers.Clear();
		ClearMovePoints();
		foreach (EditorUnit u in listUnits.Values)
		{
			u.transform.DOKill(true);
			u.CancelInvoke();
			u.transform.localPosition = new Vector2(u.AxisX * tileSize / 2, u.AxisY * tileSize / 2);
			u.StopFire();
			foreach (BulletPattern weapon in u.Weapons.Values)
			{
				weapon.StopFire();
			}
		}
	}

	/// <summary>
	/// Rounds to the nearest integer so float drift does not create separate keys: (47.9999, -16.2)
	/// becomes "48,-16".
	/// </summary>
	private string GetKeyFromVector(Vector2 v)
	{
		return Mathf.FloorToInt(v.x + 0.5f) + "," + Mathf.FloorToInt(v.y + 0.5f);
	}

	private Vector2 GetVectorFromKey(string s)
	{
		string[] arr = s.Split(',');
		return new Vector2(float.Parse(arr[0]), float.Parse(arr[1]));
	}
}
