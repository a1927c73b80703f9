/*
 * Static values kept across scenes: a hero object name, a profile and a dungeon level starting at
 * 1.
 */
using UnityEngine;

public static class staticLoader{
	public static string heroObj;
	public static profile _gameProfile;
	
	public static int dungeonLevelNum = 1;
}
