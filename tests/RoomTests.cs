using UnityEngine;
using Xunit;

// The special rooms, each placed with the generator's own methods on a seeded run (or met where a seeded level holds it)
// and driven through the cells and the room's buttons.
public class RoomTests
{
    // A seeded run with the given profile coins; returns the first closed, empty, pressable cell at the open frontier.
    static cellTile Run(int seed = 3, int coins = 0)
    {
        // coins is written after the boot, so GetPrefs must reload it into gameState.
        Play.NewRun("paladin", seed, () => { PlayerPrefs.SetInt("coins", coins); gameState.Instance.GetPrefs(); });
        return Play.FindCell(c => !c.opened && !c.filled && c.passible && !c.blocked);
    }

    // The text of the object named child inside the active menu named root (menus rename their inner parts).
    static string Text(string root, string child)
    {
        GameObject r = Player.Find(root);
        foreach (GameObject g in Host.Objects)
            if (g.active && g.name == child && g.GetComponent<tk2dTextMesh>() != null && g.transform.root == r.transform) return g.GetComponent<tk2dTextMesh>().text;
        return null;
    }

    // Places a shop in the cell and enters it (the first press reveals it, the second opens its menu).
    static void Shop(cellTile c) { dungeonGenerator.use.AddShop(c); Play.PressCell(c); Play.PressCell(c); }
    static int Hp { get { return gameState.Instance.hp; } }
    static int Coins { get { return gameState.Instance.coins; } }
    static int At { get { return dungeonManager.use.swordAmount; } }

    [Fact]
    public void ShopSellsHeartsAndAttackForCoinsUntilTheyRunOut()
    {
        cellTile c = Run(3, 450);
        Shop(c);
        Assert.Equal("150", Text("menu_weaponUpgrade(Clone)", "price"));
        int at = At, total = achieveState.Instance.coinTOTAL;

        // The hearts cost 150 (450 to 300) and add 10 (70 to 80).
        Player.Press("buyHP");
        Assert.Equal(300, Coins);
        Assert.Equal(80, Hp);
        // Attack costs the remaining 300.
        Player.Press("buyAT");
        Assert.Equal(0, Coins);
        Assert.Equal(at + 1, At);
        // With no coins left, buying hearts changes nothing.
        Player.Press("buyHP");
        Assert.Equal(0, Coins);
        Assert.Equal(80, Hp);

        Player.Press("menuExitShop");
        // Spending does not lower the lifetime coin total.
        Assert.Equal(total, achieveState.Instance.coinTOTAL);
        Assert.Null(Player.Find("menu_weaponUpgrade(Clone)"));
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ASecondShopChargesOnce()
    {
        cellTile c = Run(3, 450);
        Shop(c);
        Player.Press("menuExitShop");
        // OpenWayTo runs as the predicate, so it digs toward each cell tried until one can be
        // reached.
        cellTile d = Play.FindCell(x => !x.opened && !x.filled && Play.OpenWayTo(x));
        Shop(d);

        Player.Press("buyHP");
        // The second shop still takes 150 only once.
        Assert.Equal(300, Coins);
        Assert.Equal(80, Hp);
        Assert.Empty(Host.errors);
    }

    // Coins picked up, spent at a shop and picked up again while the coin informer still counts: it settles on the lower sum and leaves.
    [Fact]
    public void TheCoinInformerLeavesWhenTheShopSpendsWhileItCounts()
    {
        cellTile s = Run(3, 450);
        dungeonGenerator.use.AddShop(s);
        Play.PressCell(s);
        cellTile g1 = Gold(), g2 = Gold();

        // The short waits keep the coin informer counting while the shop spends.
        Play.PressCell(g1, 0.1f);
        Play.PressCell(s, 0.1f);
        Player.Press("buyHP", 0.25f);
        Player.Press("menuExitShop", 0.25f);
        Play.PressCell(g2, 5f);
        // 450 - 150 + the 4 coins of both piles gives 304.
        Assert.Equal(304, Coins);
        Assert.Empty(guiController.use.curInformerStack);
        Assert.Null(Play.Shown<currencyController>());
        Assert.Empty(Host.errors);
    }

    // A gold coin revealed at the frontier.
    static cellTile Gold()
    {
        cellTile g = Play.FindCell(c => !c.opened && !c.filled && Play.OpenWayTo(c));
        g.AddGold();
        Play.PressCell(g);
        return g;
    }

    [Fact]
    public void TheFallenHerosStatueHandsOverItsHeartsAndCoinsThenVanishes()
    {
        // A run lost on purpose leaves the fallen hero behind for the next run's statue.
        Run(1);
        dungeonManager.use.GameOver();
        Host.RunSeconds(5);
        Player.Press("toChooseHeroMenu");
        Player.Press("startGame", 6f);
        cellTile c = Play.FindCell(x => !x.opened && !x.filled && x.passible && !x.blocked);
        c.AddPlayerStatue();
        Play.PressCell(c);
        Play.PressCell(c);

        Assert.Equal("3", Text("notify_statue(Clone)", "goldText"));
        Assert.Equal("2", Text("notify_statue(Clone)", "heartText"));
        // The statue's 2 hearts take the hero from 70 to 72, and its 3 gold go into a purse that
        // held none.
        Assert.Equal(72, Hp);
        Assert.Equal(3, Coins);
        Assert.Equal(1, gameState.Instance.moodVal);
        Player.Press("closeMenu");
        // Unity's == treats a destroyed object as null, and Assert.Null would not.
        Assert.True(c.container == null);
        Assert.False(Messenger.eventTable.ContainsKey("closeMenu"));
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    // Random.seed before the press decides the pot's content: 4 gold, 2 a monster in ambush.
    [Theory]
    [InlineData(4, cellTile.CONTAINS.coin)]
    [InlineData(2, cellTile.CONTAINS.monster)]
    public void ABrokenPotLeavesWhatItHeld(int potSeed, cellTile.CONTAINS content)
    {
        cellTile c = Run(3);
        dungeonGenerator.use.AddPot(c);
        Play.PressCell(c);
        GameObject pot = c.container;
        // The seed is set between the reveal and the break, so only the break's rolls depend on
        // it.
        Random.seed = potSeed;
        Play.PressCell(c);

        Assert.True(pot == null);
        Assert.Equal(content, c._contains);
        // An ambush monster is registered in activeMobs under its cell's id.
        if (content == cellTile.CONTAINS.monster) Assert.True(dungeonManager.use.activeMobs.ContainsKey(c.id));
        else Assert.NotNull(c.container.GetComponent<gold>());
        Assert.Empty(Host.errors);
    }

    // Dungeon 20 has placed its ranged units; seed 46 makes a pot roll a ranged kind: it rolls again and still lies in ambush.
    [Fact]
    public void APotAmbushWithNoRangedUnitLeftRollsAgain()
    {
        Play.Continue("paladin_20_0_none_10_1_0");
        // Menus that open on the continued level would otherwise take the presses below.
        Play.CloseMenus();
        cellTile c = Play.FindCell(x => !x.opened && !x.filled && Play.OpenWayTo(x));
        dungeonGenerator.use.AddPot(c);
        Play.PressCell(c);
        Random.seed = 46;
        Play.PressCell(c);

        Assert.Equal(cellTile.CONTAINS.monster, c._contains);
        Assert.True(dungeonManager.use.activeMobs.ContainsKey(c.id));
        Assert.Empty(Host.errors);
    }

    // The slot machine turns every 0.15 s; pressed at once it stops on coins, 0.3 s later on a trap.
    [Theory]
    [InlineData(0f, 70, 5)]
    [InlineData(0.3f, 68, 0)]
    public void TheSlotMachineStopsOnWhatItShowsAndIsGone(float wait, int hp, int coins)
    {
        cellTile c = Run(3);
        c.AddSlt();
        Play.PressCell(c);
        Host.RunSeconds(wait);
        Play.PressCell(c);

        // Pressing at once yields 5 coins with hearts kept at 70; pressing 0.3 s later hits a trap
        // that takes 2 hearts.
        Assert.Equal(hp, Hp);
        Assert.Equal(coins, Coins);
        Assert.Equal(cellTile.CONTAINS.nothing, c._contains);
        Assert.True(c.container == null);
        Assert.Empty(Host.errors);
    }

    // Random.seed before AddSpirit picks the kind: 1 shield, 5 fire, 0 healer ... as AddSpirit's own Random.Range(0, 3) falls.
    static cellTile SpiritRun(int kindSeed, out cellTile monsterCell)
    {
        cellTile c = Run(3);
        // The seed must come before AddSpirit, since that is where the kind is rolled.
        Random.seed = kindSeed;
        c.AddSpirit();
        Play.PressCell(c);
        // This is looked up after the spirit is revealed.
        monsterCell = Play.FindCell(x => !x.opened && x._contains == cellTile.CONTAINS.monster && x.passible && !x.blocked);
        return c;
    }

    [Fact]
    public void TheFireSpiritWaitsForEnemiesThenBurnsAQuarterOfTheirHearts()
    {
        cellTile m;
        cellTile c = SpiritRun(5, out m);
        Assert.NotNull(c.container.GetComponent<spirit_fire>());
        // With no monster revealed, the fire spirit only tells the player to find enemies and
        // stays.
        Play.PressCell(c);
        Assert.Contains("Find enemies", Text("notifyMenu_message(Clone)", "messageText"));
        Play.CloseMenus();

        Play.PressCell(m);
        Play.CloseMenus();
        monster mob = m.container.GetComponent<monster>();
        // The first press on m reveals the monster; the burn below takes it from 5 to 3.
        Assert.Equal(5, mob.hp);
        Play.PressCell(c);
        Assert.Equal(3, mob.hp);
        Assert.True(c.container == null);
        Assert.Equal(cellTile.CONTAINS.nothing, c._contains);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheHealerSpiritGivesHearts()
    {
        cellTile m;
        cellTile c = SpiritRun(0, out m);
        Assert.NotNull(c.container.GetComponent<spirit_healer>());
        Play.PressCell(c);
        // 70 hearts plus the healer's 11.
        Assert.Equal(81, Hp);
        Assert.True(c.container == null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheShieldSpiritTakesTheMonstersStrikes()
    {
        cellTile m;
        cellTile c = SpiritRun(1, out m);
        spirit_shield shield = c.container.GetComponent<spirit_shield>();
        Assert.NotNull(shield);
        Play.PressCell(c);
        Assert.Contains("protect you from 3 attacks", Text("notifyMenu_message(Clone)", "messageText"));
        Play.CloseMenus();

        Play.PressCell(m);
        Play.CloseMenus();
        // The second press on m attacks. The monster's strike hits the shield (3 to 2 lives) and
        // the hero keeps 70.
        Play.PressCell(m);
        Assert.Equal(2, shield.lives);
        Assert.Equal("2", shield.transform.Find("num").GetComponent<tk2dTextMesh>().text);
        Assert.Equal(70, Hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RescuingThreeVillagersCompletesThePeasantQuest()
    {
        // Seed 5 generates the quest: villagers in cells 0, 2 and 19; cell 0 lies behind the monster in cell 1.
        Run(5);
        // The spacing in this string is matched exactly as the text holds it.
        Assert.Equal("Rescue       x3", Text("questMessage(Clone)", "messageText"));
        Play.CloseMenus();
        var cells = dungeonGenerator.use.cellTilesList;
        int coins = Coins, at = At;
        foreach (int id in new[] { 2, 19 })
        {
            Assert.True(Play.OpenWayTo(cells[id]));
            Play.PressCell(cells[id]);
            // The first press reveals the villager and the second rescues it, with 2 s to let it
            // finish.
            Play.PressCell(cells[id], 2f);
        }
        Assert.Equal(2, dungeonManager.use.pesantSaved);

        monster guard = cells[1].container.GetComponent<monster>();
        // The guard is struck at most ten times, or until it perishes, to clear the way to cell 0.
        for (int i = 0; i < 10 && !guard.isPerished; i++) { Play.PressCell(cells[1]); Play.CloseMenus(); }
        Play.PressCell(cells[0]);
        Play.PressCell(cells[0], 2f);

        Assert.Equal(3, dungeonManager.use.pesantSaved);
        Assert.Equal("Quest completed!", Text("questEnd(Clone)", "messageText"));
        // Finishing the quest gives 3 coins and 1 attack.
        Assert.Equal(coins + 3, Coins);
        Assert.Equal(at + 1, At);
        Play.CloseMenus();
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    // A spell book at the frontier; Random.seed before it opens decides its door (1: challenge door, 2 and 5: greedy door).
    static spellBook LockedBook(int doorSeed, int coins, out cellTile c)
    {
        c = Run(3, coins);
        dungeonGenerator.use.AddSpellBooks(c);
        // The seed sits between placing the book and revealing it, so the reveal's rolls depend on
        // it.
        Random.seed = doorSeed;
        Play.PressCell(c);
        return c.container.GetComponent<spellBook>();
    }

    // Seed 1 draws "healthy" (70 hearts meet 50), seed 11 draws "oneShot" (not met yet).
    [Theory]
    [InlineData(1, "I will open the door only to a healthy hero.", true)]
    [InlineData(11, "I will open the door if you kill a monster in one strike.", false)]
    public void TheChallengeDoorOpensOnlyOnceItsChallengeIsMet(int doorSeed, string challenge, bool met)
    {
        cellTile c;
        spellBook book = LockedBook(doorSeed, 0, out c);
        Assert.True(book.locked);
        Play.PressCell(c);
        Assert.Equal(challenge, Text("menu_challengeDoor(Clone)", "info"));

        Player.Press("menuExit");
        // The door unlocks on leaving the menu only if its challenge is met.
        Assert.Equal(!met, book.locked);
        Play.PressCell(c);
        // Opening the book puts its spell in the first spell slot.
        Assert.Equal(met, gameState.Instance.inventory_spells[0]._item != null);
        Assert.Empty(Host.errors);
    }

    // Seed 2 draws a toll of 50 coins, seed 8 a toll of 1 heart; a hero who cannot pay finds no buy button.
    [Theory]
    [InlineData(2, 100, "50", true, 70, 50)]
    [InlineData(8, 100, "1", true, 69, 100)]
    [InlineData(2, 20, "50", false, 70, 20)]
    public void TheGreedyDoorKeepsItsBookUntilTheTollIsPaid(int doorSeed, int coins, string fee, bool affordable, int hpAfter, int coinsAfter)
    {
        cellTile c;
        spellBook book = LockedBook(doorSeed, coins, out c);
        Play.PressCell(c);
        Assert.Equal(fee, Text("menu_greedyDoor(Clone)", "feeText"));
        Player.Press("menuExit");
        Assert.True(book.locked);

        Play.PressCell(c);
        // Press returns false when no buyEntrance button is shown, as when the hero cannot pay.
        bool paid = Player.Press("buyEntrance");
        Assert.Equal(affordable, paid);
        // The heart toll takes 70 to 69 and the coin toll takes 100 to 50.
        Assert.Equal(hpAfter, Hp);
        Assert.Equal(coinsAfter, Coins);
        Assert.Equal(!paid, book.locked);
        if (!paid) Player.Press("menuExit");
        Play.PressCell(c);
        Assert.Equal(paid, gameState.Instance.inventory_spells[0]._item != null);
        Assert.Empty(Host.errors);
    }

    // Pay and cancel tapped together: the first to land wins, and the toll is taken only for a door that opens.
    [Theory]
    [InlineData("buyEntrance", "menuExit", 50, false)]
    [InlineData("menuExit", "buyEntrance", 100, true)]
    public void PayAndCancelTappedTogetherChargeOnlyForAnOpenedDoor(string first, string second, int coinsAfter, bool locked)
    {
        cellTile c;
        spellBook book = LockedBook(2, 100, out c);
        Play.PressCell(c);
        // A wait of 0 s lets the second press land in the same moment as the first.
        Player.Press(first, 0f);
        Player.Press(second);
        Assert.Equal(coinsAfter, Coins);
        Assert.Equal(locked, book.locked);
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheMonsterPitLeadsToTheArenaWhoseEightKillsOpenTheRewardChest()
    {
        // Seed 92 generates the arena; its monster pit lies in cell 2, behind the heart in cell 3.
        Run(92);
        var cells = dungeonGenerator.use.cellTilesList;
        Play.PressCell(cells[3]);
        Play.PressCell(cells[2]);
        Play.PressCell(cells[2]);
        // Leaving the pit's menu must not enter the arena.
        Player.Press("menuExit");
        Assert.Null(Player.Find("arenaEntrance"));
        Assert.False(dungeonManager.use.isArena);
        Play.PressCell(cells[2]);
        Player.Press("arenaEntrance");
        Assert.True(dungeonManager.use.isArena);
        // The arena is viewed with the camera at x = -794.
        Assert.Equal(-794f, Camera.main.transform.position.x);

        // The loop is capped at 100 presses so a stuck fight cannot hang the test.
        for (int i = 0; i < 100 && dungeonManager.use.arenaKilled < 8; i++)
        {
            cellTile a = dungeonGenerator.use.arenaList.Find(x => x.container != null && x.container.GetComponent<monster>() != null && !x.container.GetComponent<monster>().isPerished);
            Play.PressCell(a);
            Play.CloseMenus();
        }
        Assert.Equal(8, dungeonManager.use.arenaKilled);
        Host.RunSeconds(2f);
        int hp = Hp, at = At;
        // A wait of 0 s lets the informer be watched from the moment it appears.
        Play.PressCell(dungeonGenerator.use.arenaList.Find(x => x.container != null && x.container.GetComponent<rewardChest>() != null), 0f);
        float right = float.MinValue; // the coin informer slides in from the left of the arena's view (camera at -794) and back
        Host.RunUntil(() => { if (Play.Shown<currencyController>() != null) right = System.Math.Max(right, Play.Shown<currencyController>().transform.position.x); return false; }, 2f);
        // The informer's furthest point is 25 units right of the camera.
        Assert.Equal(-769f, right, 1);
        Assert.Equal("5", Text("menu_arenaFinished(Clone)", "coinText"));
        Assert.Equal(5, Coins);
        Assert.Equal(hp + 1, Hp);
        Assert.Equal(at + 1, At);

        Player.Press("quitArena");
        Assert.False(Messenger.eventTable.ContainsKey("quitArena"));
        Assert.False(dungeonManager.use.isArena);
        Assert.Equal(0f, Camera.main.transform.position.x);
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    // A second pit placed on that level stays put when the arena is entered through the first.
    [Fact]
    public void OnlyThePressedMonsterPitLeadsToTheArena()
    {
        Run(92);
        var cells = dungeonGenerator.use.cellTilesList;
        Play.PressCell(cells[3]);
        cellTile d = Play.FindCell(x => !x.opened && !x.filled && Play.OpenWayTo(x));
        dungeonGenerator.use.AddMonsterPit(d);
        Play.PressCell(d);
        Play.PressCell(cells[2]);
        Play.PressCell(cells[2]);
        Player.Press("arenaEntrance");

        Assert.True(dungeonManager.use.isArena);
        // Only the pressed pit is cleared; the pit in d keeps its monsterPit.
        Assert.True(cells[2].container == null);
        Assert.NotNull(d.container.GetComponent<monsterPit>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheAnvilPaysForEachHitOnTheMarkUntilAMiss()
    {
        cellTile c = Run(3);
        c.AddAnvil();
        Play.PressCell(c);
        Play.PressCell(c);
        anvil_miniGame game = anvil_miniGame.use;
        Transform cursor = game.transform.Find("cursor"), bar = game.transform.Find("progress");
        Vector3 away = new Vector3(320, 100, 0);

        // Pressing while the cursor is within 5 units of the bar's centre counts as a hit. The
        // wait is up to 20 s.
        Assert.True(Host.RunUntil(() => Mathf.Abs(cursor.position.x - bar.position.x) < 5, 20));
        Host.Press(away);
        Host.RunSeconds(1f);
        Assert.Equal("chain: 1", Text("miniGame_anvil(Clone)", "chainText"));
        Assert.Equal(2, Coins);

        // A cursor more than the bar's width from its centre makes the next press a miss.
        Assert.True(Host.RunUntil(() => Mathf.Abs(cursor.position.x - bar.position.x) > bar.GetComponent<tk2dSlicedSprite>().dimensions.x, 20));
        Host.Press(away);
        Host.RunSeconds(1f);
        Assert.True(game == null);
        Assert.Equal("You've earned 2 coins", Text("notifyMenu_message(Clone)", "messageText"));
        // The best chain is saved in the profile.
        Assert.Equal(1, PlayerPrefs.GetInt("blackSmith_maxChain", 0));
        Play.CloseMenus();
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }
}
