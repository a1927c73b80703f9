// Starts the game on the stand-ins: `dotnet run --project example -- NAME...` presses each named button or object in turn.
// PlayerPrefs are kept in playerprefs.txt in the working folder, so a saved run survives a restart.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        const string prefs = "playerprefs.txt";
        Host.ConsoleRender = true;
        Player.Boot(prefs);
        foreach (string name in args)
        {
            if (Host.quit) break;
            Console.WriteLine("> " + name);
            if (!Player.Press(name)) Console.WriteLine("nothing to press: " + name);
        }
        Host.SavePrefs(prefs);
    }
}
