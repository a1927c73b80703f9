// Stand-in for tk2d's tk2dBaseSprite: keeps sprite id, collection, colour and scale; art is blank, so it draws nothing and measures a nominal size.
using System.Collections.Generic;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	const float nominalSize = 64f;
	static List<string> blankNames = new List<string>();

	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public int GetSpriteIdByName(string name)
	{
		return Collection != null ? Collection.GetSpriteIdByName(name) : tk2dSpriteCollectionData.IdOf(blankNames, name);
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData collection, int id)
	{
		Collection = collection;
		spriteId = id;
	}

	protected virtual Vector2 size { get { return new Vector2(nominalSize, nominalSize); } }

	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(size.x * scale.x, size.y * scale.y, 0f));
	}
}
