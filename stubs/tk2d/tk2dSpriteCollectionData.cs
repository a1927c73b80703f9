// Stand-in for tk2d's tk2dSpriteCollectionData: a blank sprite collection; each new sprite name gets the next free id.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();

	public int GetSpriteIdByName(string name) { return IdOf(spriteNames, name); }

	public static int IdOf(List<string> names, string name)
	{
		int i = names.IndexOf(name);
		if (i < 0) { names.Add(name); i = names.Count - 1; }
		return i;
	}
}
