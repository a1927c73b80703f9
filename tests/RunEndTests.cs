/*
 * Exercises the ways a run reaches an exit or an end: the exit refused and then opened by the key,
 * a revival stone, a paladin's resurrection, and death returning to the menu. Kill and FightUntil
 * drive combat by pressing cells and monsters with simulated waits. Both stop once the loaded
 * level is no longer 2, the level a started run plays in, because the board's objects are gone
 * after the menu loads. Kill digs toward one chosen monster; FightUntil keeps attacking whichever
 * monster is nearest the hero.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Key and exit, death and the end of a run, through the example's scenes and the game's own buttons and cells.
public class RunEndTests
{
    /// <summary>
    /// Manhattan distance on the grid, used to rank cells and monsters; for example, row 1 column 2
    /// to row 3 column 5 gives 2 + 3 = 5.
    /// </summary>
    static int Distance(cellTile a, cellTile b) { return System.Math.Abs(a.row - b.row) + System.Math.Abs(a.column - b.column); }

    // Digs toward the monster's cell, fighting whatever blocks the way, then fights it until it dies (or the hero falls).
    static bool Kill(monster target, int presses = 120)
    {
        // A destroyed monster compares equal to null, so the loop ends as soon as the target dies;
        // the level check ends it when the hero's death leaves the dungeon.
        for (int i = 0; i < presses && target != null && Application.loadedLevel == 2; i++)
        {
            // Closes any menu left by a reveal or a strike, so the next press reaches the board.
            Play.CloseMenus();
            // Once the target's cell is open it is struck directly, with a second for the exchange
            // of blows to play out.
            if (target.parentTile.opened) { Player.Press(target.gameObject, 1f); continue; }
            // Otherwise the closed, passable, unblocked cell nearest the target is opened; among
            // equal distances the stable OrderBy keeps list order.
            cellTile next = dungeonGenerator.use.cellTilesList.Where(c => !c.opened && !c.blocked && c.passible)
                .OrderBy(c => Distance(c, target.parentTile)).FirstOrDefault();
            if (next != null) { Play.PressCell(next); continue; }
            // With no cell left to open, the way is blocked by monsters, so the one nearest the
            // target is struck instead.
            monster near = dungeonManager.use.activeMobs.Values.OrderBy(m => Distance(m.parentTile, target.parentTile)).FirstOrDefault();
            if (near == null) return false;
            Player.Press(near.gameObject, 1f);
        }
        Play.CloseMenus();
        // The result is true only if the target died; running out of presses or the hero dying
        // first gives false.
        return target == null;
    }

    // Fights the monster nearest to the hero until the condition holds or the run has ended; returns the monsters killed meanwhile.
    public static int FightUntil(System.Func<bool> done, int presses = 40)
    {
        int killed = 0;
        // done is checked before every press, so a condition that already holds leads to no
        // fighting.
        for (int i = 0; i < presses && Application.loadedLevel == 2 && !done(); i++)
        {
            Play.CloseMenus();
            monster m = dungeonManager.use.allMobs.Where(x => x != null).OrderBy(x => Distance(x.parentTile, playerManager.use.currentTile)).First();
            // A closed cell is pressed only when OpenWayTo allows it; otherwise the press is
            // skipped and the loop tries again.
            if (m.parentTile.opened) Player.Press(m.gameObject, 1f);
            else if (Play.OpenWayTo(m.parentTile)) Play.PressCell(m.parentTile);
            // Counts every null entry in allMobs, so monsters destroyed before this call are
            // counted too; the count stops updating once the level changes.
            if (Application.loadedLevel == 2) killed = dungeonManager.use.allMobs.Count(x => x == null);
        }
        return killed;
    }

    [Fact]
    public void TheExitWithoutTheKeySaysSo()
    {
        Play.NewRun("paladin", 11);
        GameObject exitObj = Host.Objects.First(g => g.GetComponent<exit>() != null);

        Player.Press(exitObj, 0.5f);

        Assert.Contains(Host.Objects, g => g.active && g.GetComponent<tk2dTextMesh>() != null && g.GetComponent<tk2dTextMesh>().text == "You need the key");
        Host.RunSeconds(3f);
        Assert.Equal(1, gameState.Instance.tempDungeonNum);
        // The first exit found is still the one captured earlier, so the level was not replaced.
        Assert.Equal(exitObj, Host.Objects.First(g => g.GetComponent<exit>() != null));
        Assert.False(dungeonManager.use.haveMasterKey);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheKeyCarriedToTheExitOpensTheNextDungeon()
    {
        Play.NewRun("paladin", 11);
        GameObject exitObj = Host.Objects.First(g => g.GetComponent<exit>() != null);
        tk2dSprite keyIcon = guiController.use._masterKeyStruct.selfSprite;
        Assert.NotEqual(keyIcon.GetSpriteIdByName("masterKeyNormal"), keyIcon.spriteId);

        Assert.True(Kill(dungeonManager.use.allMobs.Find(m => m.hasKey)));
        GameObject key = dungeonManager.use.key.keyObj;
        Assert.True(key.active && key.transform.position.x > -9000);

        // The three seconds let the key move onto the exit, where it is hidden and the key icon
        // switches to its normal sprite.
        Player.Press(key, 3f);
        Assert.True(dungeonManager.use.haveMasterKey);
        Assert.False(key.active);
        Assert.Equal(exitObj.transform.position.x, key.transform.position.x, 1);
        Assert.Equal(exitObj.transform.position.y, key.transform.position.y, 1);
        Assert.Equal(keyIcon.GetSpriteIdByName("masterKeyNormal"), keyIcon.spriteId);

        // Six seconds cover the load of the next level, after which the old exit is destroyed and
        // the key flag starts false again.
        Player.Press(exitObj, 6f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(2, gameState.Instance.tempDungeonNum);
        Assert.Equal("Dungeon\n-2-", Text("dungeonNumText"));
        Assert.True(exitObj == null);
        Assert.Equal(30, dungeonGenerator.use.cellTilesList.Count);
        Assert.False(dungeonManager.use.haveMasterKey);
        Assert.StartsWith("paladin_2_", PlayerPrefs.GetString("saveData_vars"));
        Assert.Equal(1, PlayerPrefs.GetInt("continueGame"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ARevivalStoneSavesTheHeroAtZeroHearts()
    {
        Continue("brewer_3_0_none_1_1_0", "Revival Stone_");
        Assert.Equal(btn_baseLoot.STATE.filled, gameState.Instance.inventory_loot[0].state);

        // ressurectTime reaching 1 marks the stone's use, after which the hero stays in the
        // dungeon at 1 heart and the slot turns opened.
        FightUntil(() => achieveState.Instance.ressurectTime == 1);

        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, gameState.Instance.hp);
        Assert.Equal(btn_baseLoot.STATE.opened, gameState.Instance.inventory_loot[0].state);
        Assert.False(gameState.Instance.hScript.perished);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AResurrectedPaladinPerishesAtTheNextDeath()
    {
        Continue("paladin_3_0_none_1_1_0");

        FightUntil(() => gameState.Instance.ressurected);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, gameState.Instance.hp);
        Assert.False(gameState.Instance.hScript.perished);

        // A condition that never holds fights until the run ends or 40 presses pass; the six
        // seconds let the menu level load.
        FightUntil(() => false);
        Host.RunSeconds(6f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WithoutRescueTheRunEndsAndTheMenuShowsTheRecordedProgress()
    {
        Continue("brewer_3_0_none_1_9_0");

        int killed = FightUntil(() => false);
        Host.RunSeconds(6f);
        Assert.True(killed > 0);

        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("3", Text("dungeonNumText"));
        // The expected count is 7 plus the kills made here, so the continued save is taken to
        // start from 7 kills.
        Assert.Equal((7 + killed).ToString(), Text("monstersKilledText"));
        Assert.Equal(3, PlayerPrefs.GetInt("dungeonLevel"));
        Assert.Equal(7 + killed, PlayerPrefs.GetInt("monstersKilledNum"));
        Assert.Equal(0, PlayerPrefs.GetInt("continueGame"));
        Assert.False(mainMenu.use.buttonContinue.active);
        Assert.Equal(3, gameState.Instance.lastDungeon);
        Assert.Equal("statue_brewer", gameState.Instance.heroStatue.spriteID);
        Assert.Equal(0, rateManager.use.gameCounts);
        Assert.Equal(0, PlayerPrefs.GetInt("gameCounts"));
        Assert.Empty(Host.errors);
    }
}
