// Stand-in for tk2d's tk2dSpriteAnimation: a library of blank clips; each new clip name gets the next free id.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public List<string> clipNames = new List<string>();

	public int GetClipIdByName(string name) { return tk2dSpriteCollectionData.IdOf(clipNames, name); }
}
