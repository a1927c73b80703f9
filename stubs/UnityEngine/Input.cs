// Stand-in for UnityEngine.Input (Unity 4 API): the mouse the Host presses and releases; only button 0 exists.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool held, down, up;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
    }
}
