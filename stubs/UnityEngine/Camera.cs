// Stand-in for UnityEngine.Camera (Unity 4 API): maps a screen point to the world point camera position + screen point, looking along +z.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.scene.ToArray())
                    if (g.tag == "MainCamera" && g.live && g.camera is Camera c && c.enabled) return c;
                return null;
            }
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position + new Vector3(p.x, p.y, 0)); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + p; }
    }
}
