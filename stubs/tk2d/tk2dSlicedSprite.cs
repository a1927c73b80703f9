// Stand-in for tk2d's tk2dSlicedSprite: a blank sprite that keeps its dimensions, which are also its size.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50f, 50f);

	protected override Vector2 size { get { return dimensions; } }
}
