// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity 4 API): a part of a GameObject; Behaviour adds `enabled`.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public Collider collider { get { return gameObject.collider; } }
        public Animation animation { get { return gameObject.animation; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Camera camera { get { return gameObject.camera; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (this is MonoBehaviour b && gameObject != null) b.Sync(gameObject.live); }
        }
    }
}
