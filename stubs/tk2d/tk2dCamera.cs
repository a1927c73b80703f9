// Stand-in for tk2d's tk2dCamera: marks a camera object; the scripts reach its Camera through the `camera` shortcut.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}
