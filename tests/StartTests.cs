/*
 * Checks the boot into the menu with progress read from PlayerPrefs, a new run that opens dungeon
 * one as a paladin, and the contents of a generated level.
 */
using UnityEngine;
using Xunit;
using static Play;

// Boot, a new run and the generated level: from level 0 through the example's scenes and the game's own buttons.
public class StartTests
{
    [Fact]
    public void BootGreetsAndShowsTheRecordedProgress()
    {
        Host.Reset();
        // The prefs are written after Host.Reset and before Boot, so the menu reads 4 and 23 when
        // it starts.
        PlayerPrefs.SetInt("dungeonLevel", 4);
        PlayerPrefs.SetInt("monstersKilledNum", 23);
        Player.Boot();

        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("Welcome back", Text("welcomText"));
        Assert.Equal("4", Text("dungeonNumText"));
        Assert.Equal("23", Text("monstersKilledText"));
        Assert.Equal(res.music["titleMusic"], soundManager.Instance._audioSorce.clip);
        Assert.True(soundManager.Instance._audioSorce.isPlaying);
        Assert.False(mainMenu.use.buttonContinue.active);
        // Boot fills the shared resource lists that menus, enemies and loot are taken from.
        Assert.True(res.menus.Count > 0 && res.enemies.Count > 0 && res.items_loot.Count > 0);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void StartGameOpensDungeonOneWithTheChosenHeroOnAGeneratedGrid()
    {
        // With no arguments the run uses its default hero, checked here to be a paladin with 70
        // hearts.
        Play.NewRun();

        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(gameState.HEROTYPE_ENUM.paladin, gameState.Instance.heroType);
        Assert.Equal(70, gameState.Instance.hp);
        Assert.Equal("70", Text("heartText"));
        Assert.Equal(1, gameState.Instance.tempDungeonNum);
        Assert.NotNull(playerManager.use.heroObj.GetComponent<paladin>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AGeneratedLevelHasTheGridTheExitAndMonstersWithOneKeyHolder()
    {
        Play.NewRun("paladin", 11);

        Assert.Equal(30, dungeonGenerator.use.cellTilesList.Count);
        Assert.Contains(Host.Objects, o => o.GetComponent<exit>() != null);
        int mobs = dungeonManager.use.allMobs.Count;
        // Seed 11 gives 30 cells, between 7 and 10 monsters inclusive, and exactly one monster
        // holding the key.
        Assert.InRange(mobs, 7, 10);
        Assert.Single(dungeonManager.use.allMobs.FindAll(m => m.hasKey));
        Assert.Empty(Host.errors);
    }
}
