/*
 * Represents one placed unit in the editor preview. It holds its own copy of the unit data, an
 * avatar, and one child BulletPattern per weapon, each child named after its weapon so it can be
 * found by name. Both SetUp overloads end in the first, which rebuilds the weapons from the data;
 * the XML overload builds that data first. PreviewMove and PreviewFire animate and fire the unit,
 * using EditorSpawnField.Instance for squad paths and move labels. A weapon created only for a
 * fire preview is tracked in tempChild, and StopFire destroys it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EditorUnit : MonoBehaviour
{
	public Image Avatar;
	public DOTweenPath MovePath;
	/// <summary>
	/// Keys are weapon names and match the names of the child objects that hold each pattern.
	/// </summary>
	public Dictionary<string, BulletPattern> Weapons = new Dictionary<string, BulletPattern>();
	private BulletPattern currentWeapon { get; set; }

	/// <summary>
	/// Position recorded at the start of PreviewMove; the default squad case returns the unit here
	/// after the path finishes.
	/// </summary>
	private Vector2 squadPos { get; set; }

	public BaseUnitData Data { get; set; }
	public Vector2 WorldPos { get; set; }
	public int AxisX { get; set; }
	public int AxisY { get; set; }

	private GameObject tempChild;

	/// <summary>
	/// Destroys all existing weapon children first, then stores a fresh copy of the data with its
	/// own weapon list, so later edits do not change the caller's object.
	/// </summary>
	public void SetUp(Sprite avatarSprite, BaseUnitData data, Vector2 worldPos, int axisX, int axisY, Color avaColor)
	{
		foreach (BulletPattern old in Weapons.Values)
		{
			Destroy(old.gameObject);
		}
		Weapons.Clear();
		Avatar.color = avaColor;
		Avatar.sprite = avatarSprite;
		Avatar.SetNativeSize();
		Data = new BaseUnitData
		{
			SpawnName = data.SpawnName,
			MovePattern = data.MovePattern,
			BulletPattern = data.BulletPattern,
			BulletID = data.BulletID,
			FireRate = data.FireRate,
			FireDelay = data.FireDelay,
			SquadState = data.SquadState,
			BulletSpeed = data.BulletSpeed,
			HP = data.HP,
			Point = data.Point,
			MoveDelay = data.MoveDelay,
			MoveSpeed = data.MoveSpeed,
			Weapons = new List<string>(data.Weapons),
			FollowType = data.FollowType,
			MoveDuration = data.MoveDuration
		};
		if (data.Weapons != null)
			for (int i = 0; i < data.Weapons.Count; i++)
			{
				// Empty names are skipped; names must be unique, because Dictionary.Add throws on
				// a repeated key.
				if (string.IsNullOrEmpty(data.Weapons[i]))
				{
					continue;
				}

				BulletPattern b = AddBulletPattern(data.Weapons[i]);
				Weapons.Add(data.Weapons[i], b);
			}

		WorldPos = worldPos;
		AxisX = axisX;
		AxisY = axisY;
	}

	/// <summary>
	/// Splits the comma-separated weapon list and drops empty entries, so "a,,b," yields a and b;
	/// the integer SquadState is cast to the enum.
	/// </summary>
	public void SetUp(EditorCollectionUnit editorData, XMLUnit xmlData, Color avaColor)
	{
		string[] names = xmlData.Weapons.Split(',');
		List<string> weapons = new List<string>();
		for (int i = 0; i < names.Length; i++)
		{
			if (!string.IsNullOrEmpty(names[i]))
			{
				weapons.Add(names[i]);
			}
		}

		SetUp(editorData.Avatar.sprite, new BaseUnitData
		{
			SpawnName = xmlData.SpawnName,
			MovePattern = xmlData.MovePattern,
			BulletPattern = xmlData.BulletPattern,
			BulletID = xmlData.BulletID,
			FireRate = xmlData.FireRate,
			FireDelay = xmlData.FireDelay,
			BulletSpeed = xmlData.BulletSpeed,
			HP = xmlData.HP,
			Point = xmlData.Point,
			MoveDelay = xmlData.MoveDelay,
			MoveSpeed = xmlData.MoveSpeed,
			Weapons = weapons,
			SquadState = (SquadState) xmlData.SquadState,
			FollowType = xmlData.FollowType,
			MoveDuration = xmlData.MoveDuration
		}, new Vector2(xmlData.X, xmlData.Y), xmlData.AxisX, xmlData.AxisY, avaColor);
	}

	/// <summary>
	/// Ignores empty or already listed names and reuses a pattern created by PreviewFire; clearing
	/// tempChild keeps StopFire from destroying the weapon that was just kept.
	/// </summary>
	public void AddWeapon(string w)
	{
		if (string.IsNullOrEmpty(w) || Data.Weapons.Contains(w))
		{
			return;
		}

		BulletPattern b = Weapons.ContainsKey(w) ? Weapons[w] : AddBulletPattern(w);
		b.BulletID = Data.BulletID;
		b.BulletSpeed = Data.BulletSpeed;
		b.Cooldown = Data.FireRate;
		b.FireRate = Data.FireRate;
		Weapons[w] = b;
		Data.Weapons.Add(w);
		tempChild = null;
	}

	/// <summary>
	/// Creates a child at the unit's origin, named after the weapon, and copies settings from the
	/// BulletPatterns resource of that name.
	/// </summary>
	private BulletPattern AddBulletPattern(string name)
	{
		GameObject o = new GameObject();
		o.transform.SetParent(transform);
		o.transform.localPosition = Vector2.zero;
		o.transform.localScale = Vector2.one;
		o.name = name;
		BulletPattern bulletPattern = o.AddComponent<BulletPattern>();
		Utility.CopyComponent(Resources.Load<BulletPattern>("BulletPatterns/" + name), bulletPattern);
		bulletPattern.IsEditorMode = true;
		return bulletPattern;
	}

	public void RemoveWeapon(string w)
	{
		if (string.IsNullOrEmpty(w) || !Weapons.ContainsKey(w))
		{
			return;
		}

		Weapons.Remove(w);
		Data.Weapons.Remove(w);
		if (transform.Find(w) != null)
		{
			Destroy(transform.Find(w).gameObject);
		}
	}

	/// <summary>
	/// Does nothing without MovePath. It completes running tweens, copies the given path's settings
	/// into MovePath and flattens waypoints to z=0. Squad In follows the path in field space; Out
	/// drops "stay" units off the screen bottom or runs the path; any other state runs the path and
	/// then returns to squadPos at MoveSpeed.
	/// </summary>
	public void PreviewMove(DOTweenPath path)
	{
		if (MovePath != null)
		{
			squadPos = new Vector3(transform.position.x, transform.position.y, 0);
			transform.position = new Vector3(transform.position.x, transform.position.y, 0);
			transform.DOKill(true);
			Utility.CopyComponent(path, MovePath);
			Vector3[] ps = MovePath.wps.ToArray();
			for (int i = 0; i < ps.Length; i++)
			{
				ps[i] = new Vector3(ps[i].x, ps[i].y, 0);
			}

			if (Data.SquadState == SquadState.In)
			{
				MoveWithSquadPath(ps, null);
			}
			else if (Data.SquadState == SquadState.Out)
			{
				if (Data.MovePattern.Equals("stay"))
				{
					// Target is one unit below the screen's bottom edge; with speed-based tweening
					// for "stay", duration 1 acts as a speed.
					ps = new[] {transform.position, new Vector3(transform.position.x, -UIController.ScreenSize.y / 2f - 1, transform.position.z)};
					MovePath.duration = 1f;
					MovePath.pathType = PathType.Linear;
					MovePath.easeType = Ease.Linear;
					MovePath.loops = 0;
				}
				else
				{
					if (!MovePath.relative)
					{
						transform.position = new Vector3(ps[0].x, ps[0].y, 0);
					}
				}

				transform.DOPath(ps, MovePath.duration, MovePath.pathType)
					.SetEase(MovePath.easeType)
					.SetRelative(MovePath.relative)
					.SetSpeedBased(Data.MovePattern.Equals("stay"))
					.SetLoops(MovePath.loops)
					.SetDelay(Data.MoveDelay);
			}
			else
			{
				transform.DOPath(ps, MovePath.duration, MovePath.pathType)
					.SetEase(MovePath.easeType)
					.SetRelative(MovePath.relative)
					.SetLoops(MovePath.loops)
					.SetDelay(Data.MoveDelay)
					.OnComplete(() => { transform.DOMove(squadPos, Data.MoveSpeed).SetSpeedBased(); });
			}
		}
	}

	/// <summary>
	/// Converts waypoints to field pixels and shifts every point after the first down by the gap
	/// between the last waypoint and the unit. For example, a last point at y=200 with the unit at
	/// y=120 shifts them 80. It labels each point, then ends the path exactly on the unit and
	/// starts the unit at the first point.
	/// </summary>
	private void MoveWithSquadPath(Vector3[] pathPoints, TweenCallback callback)
	{
		Vector2 dif = EditorSpawnField.Instance.WorldToSpawnPos(pathPoints[pathPoints.Length - 1]) - (Vector2) transform.localPosition;
		for (int i = 0; i < pathPoints.Length; i++)
		{
			pathPoints[i] = EditorSpawnField.Instance.WorldToSpawnPos(pathPoints[i]) - (i == 0 ? Vector2.zero : new Vector2(0, dif.y));
			EditorSpawnField.Instance.SpawnMovePoint(EditorSpawnField.Instance.SpawnPosToWorld(pathPoints[i]), i.ToString());
		}

		pathPoints[pathPoints.Length - 1] = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		transform.localPosition = pathPoints[0];
		transform.DOLocalPath(pathPoints, MovePath.duration, MovePath.pathType)
			.SetEase(MovePath.easeType)
			.SetRelative(MovePath.relative)
			.SetLoops(MovePath.loops)
			.SetDelay(Data.MoveDelay)
			.OnComplete(callback);
	}

	/// <summary>
	/// Stops any previous preview, registers a temporary copy of w if the unit lacks this weapon,
	/// applies the unit's bullet settings, and fires after FireDelay.
	/// </summary>
	public void PreviewFire(string weaponID, BulletPattern w)
	{
		StopFire();
		if (!Weapons.ContainsKey(weaponID))
		{
			tempChild = new GameObject();
			tempChild.transform.SetParent(transform);
			tempChild.transform.localPosition = Vector2.zero;
			tempChild.transform.localScale = Vector2.one;
			tempChild.name = weaponID;
			currentWeapon = tempChild.AddComponent<BulletPattern>();
			Utility.CopyComponent(w, currentWeapon);
			currentWeapon.IsEditorMode = true;
			Weapons.Add(weaponID, currentWeapon);
		}

		currentWeapon = Weapons[weaponID];
		currentWeapon.BulletID = Data.BulletID;
		currentWeapon.BulletSpeed = Data.BulletSpeed;
		currentWeapon.FireRate = Data.FireRate;
		currentWeapon.Cooldown = 4;
		currentWeapon.Fire(Data.FireDelay);
	}

	/// <summary>
	/// Removes and destroys only the temporary preview weapon; weapons added through SetUp or
	/// AddWeapon stay.
	/// </summary>
	public void StopFire()
	{
		CancelInvoke();
		if (tempChild != null)
		{
			Weapons.Remove(tempChild.name);
		}

		Destroy(tempChild);
	}
}
