/*
 * Holds inspector-set aircraft and ship item sprite arrays behind a static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AircraftAssetController : MonoBehaviour
{
	public PlayerAircraft[] PlayerAircrafts;
	public Sprite[] ShipItemAvatars;

	public static AircraftAssetController Instance { get; set; }

	void Awake()
	{
		Instance = this;
	}
}
