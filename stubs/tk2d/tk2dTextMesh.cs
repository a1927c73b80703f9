// Stand-in for tk2d's tk2dTextMesh: keeps text and its settings; Commit() is the render: with console rendering on it prints "[object name] text" when the text changed.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	public bool useGradient;
	public int maxChars = 16;
	public Vector3 scale = Vector3.one;
	public TextAnchor anchor = TextAnchor.LowerLeft;
	public tk2dFontData font;
	string shown;

	public void Commit()
	{
		if (!Host.ConsoleRender || text == shown) return;
		shown = text;
		System.Console.WriteLine("[" + name + "] " + text);
	}
}
