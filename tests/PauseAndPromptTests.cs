/*
 * Plays the pause menu, the monster handbook, achievement counters and the rate and Facebook
 * prompts through the game's own buttons and grid cells. Menus are detected as active clones of
 * their prefabs. Monsters are met by digging a way to the nearest hidden one and pressing its
 * cell. Prompt tests end a restored run and read back gameCounts and the menus that were shown.
 * They always put network reachability back to offline, since it is shared by every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Pause, the monster handbook, achievements and the rate and Facebook prompts, through the example's scenes and the game's own buttons and cells.
public class PauseAndPromptTests
{
    /// <summary>
    /// Menus are found by Unity's Instantiate naming, the prefab name followed by "(Clone)".
    /// </summary>
    static bool ShownMenu(string name) { return Host.Objects.Any(g => g.active && g.name == name + "(Clone)"); }

    static monster Nearest(System.Func<monster, bool> test)
    {
        // First throws if no hidden monster passes the test, which fails the calling test.
        return dungeonManager.use.allMobs.Where(m => m != null && !m.parentTile.opened && test(m))
            .OrderBy(m => System.Math.Abs(m.parentTile.row - playerManager.use.currentTile.row) + System.Math.Abs(m.parentTile.column - playerManager.use.currentTile.column)).First();
    }

    static void Meet(monster m)
    {
        Assert.True(Play.OpenWayTo(m.parentTile));
        Play.PressCell(m.parentTile);
    }

    [Fact]
    public void PauseResumeAskAndQuitToTheMainMenuKeepingTheRun()
    {
        Play.NewRun("paladin", 11);
        cellTile cell = Play.FindCell(c => !c.opened && c.passible && !c.blocked && c._contains == cellTile.CONTAINS.nothing);

        Player.Press("pauseMenu", 1f);
        Assert.True(dungeonManager.isGamePaused && gameState.Instance.isGamePaused);
        Assert.NotNull(Player.Find("returnToGame"));
        // A cell pressed while the game is paused stays closed.
        Play.PressCell(cell);
        Assert.False(cell.opened);

        Player.Press("returnToGame", 1f);
        Assert.False(dungeonManager.isGamePaused || gameState.Instance.isGamePaused);
        Assert.Null(Player.Find("returnToGame"));
        Play.PressCell(cell);
        Assert.True(cell.opened);

        Player.Press("pauseMenu", 1f);
        Player.Press("exitNotify", 1f);
        Assert.True(ShownMenu("notify_wantToQuit"));
        Player.Press("closeMenu", 1f);
        Assert.False(ShownMenu("notify_wantToQuit"));
        // Closing the quit notice also removes its closeMenu listener, and the game stays on level
        // 2.
        Assert.False(Messenger.eventTable.ContainsKey("closeMenu"));
        Assert.Equal(2, Application.loadedLevel);

        Player.Press("exitNotify", 1f);
        Player.Press("exitGame", 4f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(mainMenu.use.buttonContinue.active);
        Assert.Equal(1, PlayerPrefs.GetInt("continueGame"));
        // The save written on quitting starts with the hero and dungeon 1, so Continue can restore
        // this run.
        Assert.StartsWith("paladin_1_", PlayerPrefs.GetString("saveData_vars"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheHandbookShowsEachMonsterKindOnceAndRemembersIt()
    {
        Play.NewRun("paladin", 11);
        // A kind with at least two monsters is chosen so that a second meeting can show the
        // handbook is not opened again.
        monster first = Nearest(m => dungeonManager.use.allMobs.Count(o => o != null && o.monsterName == m.monsterName) > 1);

        Meet(first);
        Assert.True(Shown<notifyMenu_monsterBook>());
        Assert.Contains(Host.Objects, g => g.active && g.GetComponent<tk2dTextMesh>() != null && g.GetComponent<tk2dTextMesh>().text == res.monstersDescriptionsText_ENG[first.descID][0]);
        // _monsterDescription holds underscore-separated flags, and the slot at numDescID becomes
        // "1" once the kind has been met.
        Assert.Equal("1", PlayerPrefs.GetString("_monsterDescription").Split('_')[first.numDescID]);
        Play.CloseMenus();
        Assert.False(Shown<notifyMenu_monsterBook>());

        Meet(Nearest(m => m.monsterName == first.monsterName));
        Assert.False(Shown<notifyMenu_monsterBook>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AKindMetInAnEarlierSessionShowsNoHandbook()
    {
        // All 17 flags are already "1", as if every kind had been met in an earlier session.
        NewRun("paladin", 11, prefs: () => PlayerPrefs.SetString("_monsterDescription", "1_1_1_1_1_1_1_1_1_1_1_1_1_1_1_1_1"));

        Meet(Nearest(m => true));

        Assert.False(Shown<notifyMenu_monsterBook>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AchieveStateKeepsTheCountersAndTheBestProgressOfEachId()
    {
        Play.NewRun("paladin", 11);
        // A fresh run starts with these group progress values, compared to three decimals.
        Assert.Equal(4f, achieveState.Instance.progress["grp.Adventurer"], 3);
        Assert.Equal(28f, achieveState.Instance.progress["grp.Tank"], 3);

        cellTile goldCell = Play.FindCell(c => c._contains == cellTile.CONTAINS.coin);
        Assert.True(Play.OpenWayTo(goldCell));
        Play.PressCell(goldCell);
        // Pressing the cell's container picks the gold up, and the total coin counter follows the
        // run's coins.
        Player.Press(goldCell.container, 2f);
        int coins = achieveState.Instance.coinTOTAL;
        Assert.True(coins > 0);
        Assert.Equal(gameState.Instance.coins, coins);
        RunEndTests.FightUntil(() => gameState.Instance.hp < 70);
        Assert.True(gameState.Instance.hp < 70);
        // Losing hearts below 70 leaves the Tank progress unchanged.
        Assert.Equal(28f, achieveState.Instance.progress["grp.Tank"], 3);

        Player.Press("pauseMenu", 1f);
        Player.Press("exitNotify", 1f);
        Player.Press("exitGame", 4f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(coins, achieveState.Instance.coinTOTAL);
        Assert.Equal(28f, achieveState.Instance.progress["grp.Tank"], 3);
        Assert.Empty(Host.errors);
    }

    // The end of a run counts a played game (rateManager.gameCounts); the prompts depend on the count, the network and the player's answers.
    static void EndARun(bool online, System.Action prefs)
    {
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        // gameVersion is saved ahead of the boot together with the caller's prefs, so the restored
        // profile starts with gameCounts already set.
        Play.Continue("brewer_3_0_none_1_1_0", "", () => { PlayerPrefs.SetFloat("gameVersion", 1.5f); prefs(); });
        // The condition never holds, so fighting goes on until the run ends and the game returns
        // to level 1.
        RunEndTests.FightUntil(() => false);
        Host.RunSeconds(6f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void TheRatePromptComesAfterEnoughGamesWhenOnline()
    {
        try
        {
            EndARun(true, () => PlayerPrefs.SetInt("gameCounts", 29));
            Assert.True(ShownMenu("notify_rate_app"));
            // The rate prompt is shown at the 30th game and gameCounts is set to -1.
            Assert.Equal(-1, PlayerPrefs.GetInt("gameCounts"));
            Assert.Empty(Host.errors);
        }
        finally { Application.internetReachability = NetworkReachability.NotReachable; }
    }

    [Fact]
    public void OfflineNoPromptIsShownAndTheGamesStillCount()
    {
        EndARun(false, () => PlayerPrefs.SetInt("gameCounts", 29));
        Assert.False(ShownMenu("notify_rate_app") || ShownMenu("notify_loginFacebook"));
        // Offline, no prompt is shown, yet the count still goes from 29 to 30.
        Assert.Equal(30, PlayerPrefs.GetInt("gameCounts"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void APlayerWhoDeclinedIsNotAskedAgain()
    {
        try
        {
            EndARun(true, () => { PlayerPrefs.SetInt("gameCounts", 29); PlayerPrefs.SetInt("dontAskRate", 1); PlayerPrefs.SetInt("dontAskMeAgainFacebook", 1); });
            Assert.False(ShownMenu("notify_rate_app") || ShownMenu("notify_loginFacebook"));
            // With both questions declined nothing is shown, though the count is still reset to
            // -1.
            Assert.Equal(-1, PlayerPrefs.GetInt("gameCounts"));
            Assert.Empty(Host.errors);
        }
        finally { Application.internetReachability = NetworkReachability.NotReachable; }
    }

    [Fact]
    public void TheFacebookPromptComesAfterFiveGamesWhenOnline()
    {
        try
        {
            EndARun(true, () => PlayerPrefs.SetInt("gameCounts", 4));
            Assert.True(ShownMenu("notify_loginFacebook"));
            Assert.False(ShownMenu("notify_rate_app"));
            // The fifth game brings only the Facebook prompt, and the count is kept at 5.
            Assert.Equal(5, PlayerPrefs.GetInt("gameCounts"));
            Assert.Empty(Host.errors);
        }
        finally { Application.internetReachability = NetworkReachability.NotReachable; }
    }
}
