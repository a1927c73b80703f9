/*
 * Checks the random event shown at the start of a dungeon. Runs are continued from a saved string,
 * and the event is drawn either by the start itself or by calling dungeonManager.RandomEvent
 * directly after setting Random.seed. Message finds the text of a shown notify menu, and each test
 * compares that text with the hearts, mood, attack, poison or inventory it changed. The last test
 * covers a run that ended at a dungeon, checking that continuing into that dungeon later shows the
 * fallen hero's message and statue. Each test closes the menus at the end and checks that the game
 * is unpaused again.
 */
using UnityEngine;
using Xunit;
using static Play;

// The level start events, met on a saved run continued at dungeon 2 (button g_continue) on a seeded Random.
public class LevelEventTests
{
    /// <summary>
    /// Returns the text of the active messageText object whose root is the named menu, or null if
    /// there is none. The menu must be shown, because its root transform is read.
    /// </summary>
    static string Message(string menu)
    {
        GameObject r = Player.Find(menu);
        foreach (GameObject g in Host.Objects)
            if (g.active && g.name == "messageText" && g.transform.root == r.transform) return g.GetComponent<tk2dTextMesh>().text;
        return null;
    }

    [Fact]
    public void ABadMealAtTheStartOfDungeonTwoCostsHeartsAndMood()
    {
        // The seed makes the start of dungeon 2 draw the bad meal.
        Continue("paladin_2_0_none_70_1_0", seed: 9);

        Assert.Equal(2, gameState.Instance.tempDungeonNum);
        Assert.Equal("You ate something that doesn't really agree with your stomach. Health dropped by 1", Message("notifyMenu_message(Clone)"));
        // The bad meal costs 1 heart (70 to 69) and 1 mood (to -1).
        Assert.Equal(69, gameState.Instance.hp);
        Assert.Equal(-1, gameState.Instance.moodVal);
        Play.CloseMenus();
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void DungeonOneStartsWithoutAnEvent()
    {
        Play.NewRun("paladin", 3);
        Random.seed = 14; // the draw that gives dungeon 2 its bad meal
        dungeonManager.use.RandomEvent();
        Host.RunSeconds(1f);

        // RandomEvent in dungeon 1 changes nothing: the hearts stay at 70 and no message is shown.
        Assert.Equal(70, gameState.Instance.hp);
        Assert.Null(Player.Find("notifyMenu_message(Clone)"));
        Assert.Empty(Host.errors);
    }

    // Each other event through dungeonManager.RandomEvent (what GameStartHandler calls) with a Random.seed that draws it.
    [Theory]
    [InlineData(35, "goblins")]
    [InlineData(146, "mushroom")]
    [InlineData(2175, "sleep")]
    [InlineData(10760, "artifact")]
    public void EachEventKindTakesItsEffect(int drawSeed, string kind)
    {
        // The four Helmets fill the loot slots, so the goblins have something to steal.
        Continue("paladin_2_0_none_70_1_0", "Helmet_Helmet_Helmet_Helmet_");
        // Closes whatever the start of dungeon 2 showed, so only the event drawn below is on
        // screen.
        Play.CloseMenus();
        int hp = gameState.Instance.hp, at = dungeonManager.use.swordAmount, mood = gameState.Instance.moodVal;
        Random.seed = drawSeed;
        dungeonManager.use.RandomEvent();
        Host.RunSeconds(1f);

        switch (kind)
        {
            case "goblins":
                Assert.Contains("goblins stole Helmet from you!", Message("notifyMenu_messageWithSprite(Clone)"));
                Assert.NotNull(Player.Find("event_goblins(Clone)"));
                // The goblins take one of the four Helmets, leaving 3 slots with an item.
                Assert.Equal(3, gameState.Instance.inventory_loot.FindAll(s => s._item != null).Count);
                break;
            case "mushroom":
                Assert.Contains("You are poisoned.", Message("notifyMenu_message(Clone)"));
                Assert.True(gameState.Instance.hScript.isPoisoned);
                break;
            case "sleep":
                Assert.Equal("Yawn! You slept like a log. Health increased by 1", Message("notifyMenu_message(Clone)"));
                Assert.Equal(hp + 1, gameState.Instance.hp);
                Assert.Equal(mood + 1, gameState.Instance.moodVal);
                break;
            case "artifact":
                Assert.Equal("You have found an ancient artifact! You feel stronger already!", Message("notifyMenu_message(Clone)"));
                Assert.Equal(at + 1, dungeonManager.use.swordAmount);
                break;
        }
        Play.CloseMenus();
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheLevelWhereTheLastHeroFellTellsSoAndHoldsItsStatue()
    {
        Continue("paladin_2_0_none_70_1_0");
        // After the game over, 5 seconds take the game back to level 1, the main menu.
        dungeonManager.use.GameOver(); // the hero falls in dungeon 2
        Host.RunSeconds(5f);
        Assert.Equal(1, Application.loadedLevel);

        // A new run, left through the pause menu while the saved run stands at dungeon 2 again.
        Player.Press("toChooseHeroMenu");
        Player.Press("startGame", 6f);
        Assert.Equal(1, gameState.Instance.tempDungeonNum);
        // Dungeon 1 of the new run shows no fallen-hero message.
        Assert.Null(Player.Find("notifyMenu_messageWithSprite(Clone)"));
        // Restores the save to the same run as before, so that leaving the run through pause,
        // exitNotify and exitGame keeps it for g_continue.
        PlayerPrefs.SetString("saveData_vars", "paladin_2_0_none_70_1_0");
        Player.Press("pauseMenu");
        Player.Press("exitNotify");
        Player.Press("exitGame", 5f);
        Player.Press("g_continue", 6f);

        Assert.Equal(2, gameState.Instance.tempDungeonNum);
        Assert.Equal("You've died here last time. Find the fallen hero.", Message("notifyMenu_messageWithSprite(Clone)"));
        // Once the message has been shown, lastDungeon is back to 0, and a cell of the dungeon
        // holds the statue.
        Assert.Equal(0, gameState.Instance.lastDungeon);
        Assert.NotNull(Play.FindCell(c => c.container != null && c.container.GetComponent<script_statue>() != null));
        Play.CloseMenus();
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }
}
