/*
 * Static tables keyed by name and shared across scenes: prefabs, sounds, loot items, monster
 * texts, and achievement and hero picture entries.
 */
using UnityEngine;
using System.Collections.Generic;

//tables of loaded resources, filled by gameState.LoadRes and resManager
public class res {
	public static Dictionary<string, GameObject> menus = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> heroes = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> enemies = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> enemiesUnique = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> fxs = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> tempObjects = new Dictionary<string, GameObject>();
	/// <summary>
	/// gates and lootBag index this with [], which throws KeyNotFoundException when a clip is
	/// missing.
	/// </summary>
	public static Dictionary<string, AudioClip> music = new Dictionary<string, AudioClip>();
	/// <summary>
	/// resManager replaces this whole dictionary when it is empty; lootBag needs at least one
	/// loot-type entry in it.
	/// </summary>
	public static Dictionary<string, item_loot> items_loot = new Dictionary<string, item_loot>();
	public static Dictionary<string, string[]> monstersDescriptionsText_ENG = new Dictionary<string, string[]>();
	public static Dictionary<string, miniAchievement> ma_description = new Dictionary<string, miniAchievement>();
	public static Dictionary<string, heroFacebookContainer> facebookHero_dict = new Dictionary<string, heroFacebookContainer>();
}
