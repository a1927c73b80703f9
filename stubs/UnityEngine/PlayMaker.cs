// Stand-in for the PlayMaker namespace: two src files have `using HutongGames.PlayMaker.Actions;` but use nothing from it.
namespace HutongGames.PlayMaker.Actions
{
    internal static class Placeholder { }
}
