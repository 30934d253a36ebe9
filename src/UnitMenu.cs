using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UnitMenu : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}
}
