/*
 * Loads bullet patterns and bullet prefabs from Resources and indexes them by asset name for
 * lookup through the static Instance set in Awake. LoadBulletData fills every collection, so it
 * must run before any lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BulletPatternsController : MonoBehaviour
{
	public List<BulletPattern> ListBulletPatterns = new List<BulletPattern>();
	public Dictionary<string, BulletPattern> BulletPatterns = new Dictionary<string, BulletPattern>();
	public Dictionary<string, BaseBullet> Bullets = new Dictionary<string, BaseBullet>();

	public static BulletPatternsController Instance { get; set; }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Dictionaries are never cleared here, so a second call throws on the first repeated name.
	/// </summary>
	public void LoadBulletData()
	{
		var patterns = Resources.LoadAll<BulletPattern>("BulletPatterns/");
		for (int i = 0; i < patterns.Length; i++)
		{
			// Each pattern is stored twice: keyed by name in the dictionary and in load order in
			// the list.
			BulletPatterns.Add(patterns[i].name, patterns[i]);
			ListBulletPatterns.Add(patterns[i]);
		}
		var bullets = Resources.LoadAll<BaseBullet>("Bullets/");
		for (int i = 0; i < bullets.Length; i++)
		{
			// Bullets with the same asset name in Bullets/ would make Add throw.
			Bullets.Add(bullets[i].name, bullets[i]);
		}
	}
}

[Serializable]
public class RandomNuber
{
	public int[] delay;
	public int[] rate;
	public int[] speed;
}
