// Stand-in for UnityEngine.TextAnchor (Unity 4 API): the anchors src and the tk2d stand-in use.
namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter, LowerLeft }
}
