// Stand-in for UnityEngine.Debug (Unity 4 API): Log writes to standard output.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }
}
