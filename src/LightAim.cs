/*
 * Exposes an array of UI images set in the inspector; Start and LightAnim have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightAim : MonoBehaviour
{
	public Image[] lsLightImg;

	void Start () {
	}

	public void LightAnim(){
	}
}
