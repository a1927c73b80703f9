// Stand-in for tk2d's tk2dFontData: a blank font that text meshes refer to.
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
}
