using UnityEngine;

// Starts a run as the player does it: main menu, choose hero (browsing with selectHero_right), startGame, on a seeded Random.
public static class Play
{
    public static readonly string[] heroes = { "paladin", "vampire", "brewer", "assassin", "alchemist" };

    public static void Menu(int seed = 1)
    {
        Host.Reset();
        Random.seed = seed;
        PlayerPrefs.SetInt("firstTime", 0);
        PlayerPrefs.SetInt("dungeonLevel", 60);
        Player.Boot();
    }

    public static void NewRun(string hero = "paladin", int seed = 1)
    {
        Menu(seed);
        Player.Press("toChooseHeroMenu");
        for (int i = 0; heroes[i] != hero; i++) Player.Press("selectHero_right", 1f);
        Player.Press("startGame", 6f);
    }
}
