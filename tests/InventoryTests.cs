/*
 * Drives the inventory through the game's own presses. Loot and scrolls go into the slots through
 * guiController.AddLootToInventory, then a slot is pressed to open its menu, and use_rune,
 * salvage_rune or a target cell are pressed from there. Cast bundles the casting route, and the
 * theories run every scroll kind through it, checking each kind's effect on a revealed monster or
 * on the run. The slot state moves between filled and opened, and the game-paused flag must return
 * to false once a menu closes, so most tests assert both after the presses.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The inventory's slots, their menu (use_rune casts each scroll kind, salvage_rune sells, a press beside the menu cancels), the antidote and mood buttons.
public class InventoryTests
{
    /// <summary>
    /// Spell and Loot index the live slot lists in gameState, so a slot's state, item and amount
    /// are read after each press.
    /// </summary>
    static btn_spellLoot Spell(int i) { return gameState.Instance.inventory_spells[i]; }
    static inv_loot Loot(int i) { return gameState.Instance.inventory_loot[i]; }

    // Presses the filled slot, then use_rune, then (for a targeted scroll) the target's cell.
    static void Cast(btn_baseLoot slot, cellTile target)
    {
        Player.Press(slot.gameObject, 1f);
        // Press returns false when no object of that name is shown, so the assertion fails if the
        // slot's menu did not open.
        Assert.True(Player.Press("use_rune", 1f));
        if (target != null) Play.PressCell(target, 2f);
        // The extra second lets the cast's effect finish before the caller's assertions.
        Host.RunSeconds(1f);
    }

    [Fact]
    public void LootFillsTheFourLootSlotsWithItsPassiveEffectsAndAFifthBagStays()
    {
        Play.NewRun("paladin", 1);
        int at = dungeonManager.use.swordAmount, initiative = dungeonManager.use.initiativeChance, mood = gameState.Instance.moodVal;
        // Adding the four pieces fills all four loot slots. Their effects show as +1 attack, +10
        // initiative and +1 mood in total.
        foreach (string name in new[] { "Gauntlets", "Boots", "Helmet", "Armor" }) guiController.use.AddLootToInventory(res.items_loot[name]);

        Assert.All(gameState.Instance.inventory_loot, s => Assert.Equal(btn_baseLoot.STATE.filled, s.state));
        Assert.Equal(at + 1, dungeonManager.use.swordAmount);
        Assert.Equal(initiative + 10, dungeonManager.use.initiativeChance);
        Assert.Equal(mood + 1, gameState.Instance.moodVal);

        // The bag needs a cell that holds nothing and can be reached. It is opened and then
        // pressed to take.
        cellTile c = Play.FindCell(x => !x.opened && x.passible && !x.blocked && x._contains == cellTile.CONTAINS.nothing);
        c.AddLootBag();
        Play.PressCell(c);
        Play.PressCell(c, 2f);
        // With every loot slot full, the bag is not taken. It stays in the cell, and its container
        // still exists.
        Assert.Equal(cellTile.CONTAINS.lootBag, c._contains);
        Assert.True(c.container != null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ScrollsOfOneKindStackInASpellSlotAndAnotherKindTakesTheNext()
    {
        Play.NewRun("paladin", 1);
        foreach (string name in new[] { "Fireball", "Fireball", "Curse" }) guiController.use.AddLootToInventory(res.items_loot[name]);

        Assert.Equal("Fireball", Spell(0)._item.nameID);
        // Two Fireballs share slot 0 with an amount of 2. Curse, a different kind, takes slot 1,
        // and slot 2 stays empty (opened).
        Assert.Equal(2, Spell(0).amount);
        Assert.Equal("Curse", Spell(1)._item.nameID);
        Assert.Equal(btn_baseLoot.STATE.opened, Spell(2).state);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AFilledSlotOpensItsMenuAndAPressBesideItCancels()
    {
        Play.NewRun("paladin", 1);
        guiController.use.AddLootToInventory(res.items_loot["Fireball"]);
        Player.Press(Spell(0).gameObject, 1f);
        Assert.NotNull(Player.Find("use_rune"));
        Assert.NotNull(Player.Find("salvage_rune"));
        // An open slot menu pauses the game.
        Assert.True(dungeonManager.isGamePaused);

        // The menu's click watch skips the first release it sees (fClick), so the second press beside it cancels.
        for (int i = 0; i < 2; i++) { Host.Press(new Vector3(600, 940, 0)); Host.RunSeconds(1f); }

        // After cancelling, the menu is gone, the game is unpaused, and the scroll is still in its
        // slot.
        Assert.Null(Player.Find("salvage_rune"));
        Assert.False(dungeonManager.isGamePaused);
        Assert.Equal(btn_baseLoot.STATE.filled, Spell(0).state);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SalvagingLootSellsItForGoldAndTakesItsEffectAway()
    {
        Play.NewRun("paladin", 1);
        int at = dungeonManager.use.swordAmount, coins = gameState.Instance.coins;
        guiController.use.AddLootToInventory(res.items_loot["Gauntlets"]);
        Player.Press(Loot(0).gameObject, 1f);
        Assert.True(Player.Press("salvage_rune", 1f));
        // salvageBtn_hearts is the button pressed for loot too. Here it pays 20 coins, empties the
        // slot and removes the Gauntlets' +1 attack.
        Assert.True(Player.Press("salvageBtn_hearts", 2f));

        Assert.Equal(coins + 20, gameState.Instance.coins);
        Assert.Equal(btn_baseLoot.STATE.opened, Loot(0).state);
        Assert.Equal(at, dungeonManager.use.swordAmount);
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheSalvageMenusCancelReturnsToTheSlotsMenu()
    {
        Play.NewRun("paladin", 1);
        guiController.use.AddLootToInventory(res.items_loot["Gauntlets"]);
        Player.Press(Loot(0).gameObject, 1f);
        Assert.True(Player.Press("salvage_rune", 1f));
        // menuExit closes only the salvage menu. The slot's own menu with salvage_rune stays, and
        // the item is still there.
        Assert.True(Player.Press("menuExit", 2f));

        Assert.Null(Player.Find("menu_salvage(Clone)"));
        Assert.NotNull(Player.Find("salvage_rune"));
        Assert.Equal(btn_baseLoot.STATE.filled, Loot(0).state);
        Assert.Empty(Host.errors);
    }

    // A loot bag holds any loot of loot.xml; each must be one the game acts on: in its slot (guiController.AddLoot), each dungeon (the ring) or in fights.
    [Fact]
    public void EveryLootABagCanHoldHasAnEffect()
    {
        // Play.Menu boots the game to the main menu so that res.items_loot is loaded; no run is
        // needed.
        Play.Menu();
        // Any loot item whose type is not one of these eight fails the test.
        var acted = new[] { item_loot.TYPE.attack_type, item_loot.TYPE.armor_type, item_loot.TYPE.agil_type, item_loot.TYPE.hmask_type, item_loot.TYPE.ringHealth_type, item_loot.TYPE.shield_type, item_loot.TYPE.spikes_type, item_loot.TYPE.res_stone };
        Assert.All(res.items_loot.Values.Where(i => i.loot_type == item.LOOT_TYPE.loot), i => Assert.Contains(i.type, acted));
    }

    [Fact]
    public void SalvagingAScrollSellsItForHearts()
    {
        Play.NewRun("paladin", 1);
        int hp = gameState.Instance.hp;
        guiController.use.AddLootToInventory(res.items_loot["Fireball"]);
        Player.Press(Spell(0).gameObject, 1f);
        Assert.True(Player.Press("salvage_rune", 1f));
        Assert.True(Player.Press("salvageBtn_hearts", 2f));

        // Salvaging a scroll pays 1 heart and empties the spell slot.
        Assert.Equal(hp + 1, gameState.Instance.hp);
        Assert.Equal(btn_baseLoot.STATE.opened, Spell(0).state);
        Assert.Empty(Host.errors);
    }

    // The seven targeted scrolls, each cast on the revealed goblin's cell.
    [Theory]
    [InlineData("Fireball")]
    [InlineData("Ice Prison")]
    [InlineData("Thunder")]
    [InlineData("Teleport")]
    [InlineData("Polymorph")]
    [InlineData("Poison")]
    [InlineData("Curse")]
    public void ATargetedScrollIsCastOnTheChosenMonster(string scroll)
    {
        // Revealed is a Play helper, and the cell is stored before the cast because Teleport and
        // Polymorph change or remove the monster.
        monster m = Revealed();
        cellTile c = m.parentTile;
        guiController.use.AddLootToInventory(res.items_loot[scroll]);
        Cast(Spell(0), c);

        // After every cast, the slot is empty, no rune is still being used, and the game is
        // unpaused.
        Assert.Equal(btn_baseLoot.STATE.opened, Spell(0).state);
        Assert.False(runes.use.isUsingRune);
        Assert.False(dungeonManager.isGamePaused);
        switch (scroll)
        {
            case "Fireball": Assert.Equal(1, m.hp); break;
            // Ice Prison freezes the monster and frees every cell it was blocking.
            case "Ice Prison": Assert.True(m.isFreezed); Assert.Empty(m.blockedArea.Where(x => x.blocked)); break;
            case "Thunder": Assert.Equal(2, m.hp); break;
            // Teleport moves the monster and leaves its old cell empty.
            case "Teleport": Assert.NotSame(c, m.parentTile); Assert.Equal(cellTile.CONTAINS.nothing, c._contains); break;
            // Polymorph destroys the monster, and a sheep takes its place in activeMobs under the
            // same cell id.
            case "Polymorph": Assert.True(m == null); Assert.Equal(monster.MONSTERNAME.sheep, dungeonManager.use.activeMobs[c.id].monsterName); break;
            case "Poison":
                // Poison acts over turns. Three presses on unopened cells that hold neither a
                // monster nor a trap pass the turns, which leaves the goblin at 1 hp.
                for (int i = 0; i < 3; i++) Play.PressCell(Play.FindCell(x => !x.opened && x.passible && !x.blocked && x._contains != cellTile.CONTAINS.monster && x._contains != cellTile.CONTAINS.trap));
                Assert.Equal(1, m.hp);
                break;
            case "Curse": Assert.Equal(1, m.attackDebufs); break;
        }
        Assert.Empty(Host.errors);
    }

    [Theory]
    [InlineData("Angel Boots")]
    [InlineData("First Strike")]
    [InlineData("Power")]
    [InlineData("Invisibility")]
    public void AnUntargetedScrollIsCastAtOnce(string scroll)
    {
        monster m = Revealed();
        // Attack is stored before the cast so that Power can be checked as doubling it.
        int at = dungeonManager.use.swordAmount;
        guiController.use.AddLootToInventory(res.items_loot[scroll]);
        Cast(Spell(0), null);

        Assert.Equal(btn_baseLoot.STATE.opened, Spell(0).state);
        switch (scroll)
        {
            // Angel Boots moves the hero to dungeon 2, which takes 5 more seconds.
            case "Angel Boots": Host.RunSeconds(5f); Assert.Equal(2, gameState.Instance.tempDungeonNum); break;
            case "First Strike": Assert.True(gameState.Instance.hScript.isFirstStrike); break;
            case "Power": Assert.Equal(2 * at, dungeonManager.use.swordAmount); break;
            // Invisibility marks the monster as unable to see the hero and leaves no cell blocked
            // anywhere.
            case "Invisibility": Assert.True(m.heroInvisible); Assert.Empty(dungeonGenerator.use.cellTilesList.Where(x => x.blocked)); break;
        }
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheAntidoteButtonCuresPoisonWithABottleAndSaysSoWithout()
    {
        Play.NewRun("paladin", 1);
        GameObject button = guiController.use.antidotPotions.gameObject;
        Player.Press(button, 1f);
        // With no bottle, pressing the button only shows the message. CloseMenus dismisses it
        // before the second press.
        Assert.True(Shown("You don't have antidot!"));
        Play.CloseMenus();

        // Setting the button's val to 1 gives one bottle. Using it cures the poison and brings
        // gameState.antidotBottles to 0.
        guiController.use.antidotPotions.val = 1;
        gameState.Instance.hScript.isPoisoned = true;
        Player.Press(button, 1f);

        Assert.False(gameState.Instance.hScript.isPoisoned);
        Assert.Equal(0, gameState.Instance.antidotBottles);
        Assert.True(Shown("Cured!"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheMoodButtonExplainsTheMood()
    {
        Play.NewRun("paladin", 1);
        // Mood 2 reads as Good and sets the double-hit chance to 8%, shown both in the message and
        // in critChance.
        gameState.Instance.moodButton.moodVal = 2;
        Player.Press("inv_mood", 1f);

        Assert.True(Shown("Current mood: Good\n Chance to double hit: 8%"));
        Assert.Equal(8, dungeonManager.use.critChance);
        Assert.Empty(Host.errors);
    }
}
