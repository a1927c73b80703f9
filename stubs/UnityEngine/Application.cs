// Stand-in for UnityEngine.Application (Unity 4 API): level loading through the Host's scene builders, OpenURL prints, Quit; platform and reachability are host settings.
namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

        public static int loadedLevel { get { return Host.loadedLevel; } }

        // The load happens at the end of the current frame; an asynchronous one a frame later, so new objects start before it.
        public static void LoadLevel(int index) { Host.pendingLevel = index; Host.loadFrame = Host.frame; }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            LoadLevel(index);
            Host.loadFrame++;
            return Host.pendingOp = new AsyncOperation();
        }
        public static void OpenURL(string url) { System.Console.WriteLine("OpenURL: " + url); }
        public static void Quit()
        {
            foreach (GameObject g in Host.scene.ToArray())
                foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b && b.on) Host.Send(b, "OnApplicationQuit");
            Host.quit = true;
        }
    }
}
