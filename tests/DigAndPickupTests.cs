using System.Linq;
using UnityEngine;
using Xunit;

// Digging, picking up and traps: pressing the grid's cells of dungeon 1 through the game's own click handling.
public class DigAndPickupTests
{
    /// <summary>
    /// A closed, diggable cell that holds nothing, so pressing it only opens it.
    /// </summary>
    static cellTile ClosedFreeCell() { return Play.FindCell(c => !c.opened && c.passible && !c.blocked && c._contains == cellTile.CONTAINS.nothing && c.container == null); }

    // A revealed monster (handbook closed) and the step it takes when the hero digs.
    [Fact]
    public void DiggingAFrontierCellOpensItShowsItsContentLiftsTheFogAndMonstersStep()
    {
        Play.NewRun("paladin", 1);
        // The first monster for which Play.OpenWayTo succeeds; pressing its tile then reveals it.
        monster m = dungeonManager.use.allMobs.First(x => Play.OpenWayTo(x.parentTile));
        Play.PressCell(m.parentTile);
        Play.CloseMenus();
        Assert.True(dungeonManager.use.activeMobs.ContainsValue(m));
        // A closed cell that isn't passible; pressing it must leave it closed.
        cellTile far = Play.FindCell(c => !c.opened && !c.passible);
        // A diggable cell whose content is neither a monster nor a trap, so opening it shows the
        // content without a fight or damage.
        cellTile c0 = Play.FindCell(c => !c.opened && c.passible && !c.blocked && c.container != null && c._contains != cellTile.CONTAINS.monster && c._contains != cellTile.CONTAINS.trap);
        // A non-passible cell at Manhattan distance 1 from c0; digging c0 must make it passible.
        cellTile beyond = dungeonGenerator.use.cellTilesList.First(n => !n.passible && System.Math.Abs(n.row - c0.row) + System.Math.Abs(n.column - c0.column) == 1);
        // The counters are read before the dig, so each of them must rise by exactly 1.
        int steps = m.stepsMade, opened = gameState.Instance.cellsOpened;
        Assert.False(c0.container.active);

        Play.PressCell(far);
        Assert.False(far.opened);
        Play.PressCell(c0);

        Assert.True(c0.opened);
        Assert.True(c0.container.active);
        Assert.False(c0.incognitaSprite.gameObject.active);
        Assert.True(beyond.passible);
        Assert.Equal(opened + 1, gameState.Instance.cellsOpened);
        Assert.Equal(steps + 1, m.stepsMade);
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// Puts content into a free closed cell, then opens it; the test fails here if the press leaves
    /// the cell closed.
    /// </summary>
    static cellTile OpenWith(System.Action<cellTile> place)
    {
        cellTile c = ClosedFreeCell();
        place(c);
        Play.PressCell(c);
        Assert.True(c.opened);
        return c;
    }

    [Fact]
    public void HeartsSwordsGoldAntidoteAndBannerAreTakenByPressingTheirOpenedCell()
    {
        Play.NewRun("paladin", 4);
        int hp = gameState.Instance.hp, at = dungeonManager.use.swordAmount, coins = gameState.Instance.coins;
        int bottles = gameState.Instance.antidotBottles, mood = gameState.Instance.moodVal;
        var cells = new[] { OpenWith(c => c.AddHeart()), OpenWith(c => c.AddSword()), OpenWith(c => c.AddGold()), OpenWith(c => c.AddAntidot()), OpenWith(c => c.AddBanner()) };
        // Opening a cell takes nothing: the hearts stay the same until each cell is pressed a
        // second time.
        Assert.Equal(hp, gameState.Instance.hp);

        // The second press takes the content, with 2 s for the pickup.
        foreach (cellTile c in cells) Play.PressCell(c, 2f);

        Assert.Equal(hp + 1, gameState.Instance.hp);
        Assert.Equal(at + 1, dungeonManager.use.swordAmount);
        // One gold cell adds 2 coins.
        Assert.Equal(coins + 2, gameState.Instance.coins);
        Assert.Equal(bottles + 1, gameState.Instance.antidotBottles);
        Assert.Equal(mood + 1, gameState.Instance.moodVal);
        Assert.All(cells, c => Assert.Equal(cellTile.CONTAINS.nothing, c._contains));
        Assert.All(cells, c => Assert.True(c.container == null));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AWeaponIsEquippedAndASecondOneSwapsWithIt()
    {
        Play.NewRun("paladin", 1);
        cellTile c = OpenWith(x => x.AddWeapon());
        Play.PressCell(c, 2f);
        item_loot first = gameState.Instance._itemWeapon;
        Assert.NotNull(first);
        Assert.True(c.container == null);

        cellTile d = OpenWith(x => x.AddWeapon());
        // Read before the press, because the swap puts the old weapon into this same container.
        item_loot second = d.container.GetComponent<weapon_script>()._item;
        Play.PressCell(d, 2f);

        Assert.Same(second, gameState.Instance._itemWeapon);
        // The swap: the new weapon is equipped and the old one now lies in the cell.
        Assert.Same(first, d.container.GetComponent<weapon_script>()._item);
        // The weapon button shows the equipped weapon, compared by sprite id.
        Assert.Equal(second.sprID, Player.Find("inv_weapon").GetComponent<btn_weaponLoot>()._item.sprID);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ASpellBookPutsItsScrollIntoTheSpellSlots()
    {
        Play.NewRun("paladin", 2);
        cellTile c = OpenWith(x => x.AddSpellBook());
        spellBook book = c.container.GetComponent<spellBook>();
        Assert.False(book.locked);
        Play.PressCell(c, 2f);

        btn_spellLoot slot = gameState.Instance.inventory_spells[0];
        Assert.Equal(btn_baseLoot.STATE.filled, slot.state);
        Assert.Equal(item.LOOT_TYPE.scroll, slot._item.loot_type);
        Assert.Same(book._item, slot._item);
        Assert.Equal(cellTile.CONTAINS.nothing, c._contains);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ALootBagPutsItsLootIntoALootSlotWithItsPassiveEffect()
    {
        Play.NewRun("paladin", 1);
        int at = dungeonManager.use.swordAmount;
        cellTile c = ClosedFreeCell();
        c.AddLootBag();
        // The bag's loot is set by hand so that the slot can be checked by name.
        c.container.GetComponent<lootBag>()._item = res.items_loot["Gauntlets"];
        // The first press opens the cell and the second takes the bag.
        Play.PressCell(c);
        Play.PressCell(c, 2f);

        inv_loot slot = gameState.Instance.inventory_loot[0];
        Assert.Equal(btn_baseLoot.STATE.filled, slot.state);
        Assert.Equal("Gauntlets", slot._item.nameID);
        // Gauntlets give +1 attack while they sit in a slot.
        Assert.Equal(at + 1, dungeonManager.use.swordAmount);
        Assert.Equal(cellTile.CONTAINS.nothing, c._contains);
        Assert.Empty(Host.errors);
    }

    // The generator's tougher block (toughBlock, 4 presses) shows a growing crack until it opens.
    [Fact]
    public void AToughBlockCracksUnderEachPressUntilItOpens()
    {
        Play.NewRun("paladin", 1);
        cellTile c = ClosedFreeCell();
        // A tough block takes four presses: the first three show crack_1, crack_2 and crack_3, and
        // the fourth opens it.
        c.toughBlock();
        foreach (string crack in new[] { "crack_1", "crack_2", "crack_3" })
        {
            Play.PressCell(c);
            Assert.False(c.opened);
            Assert.True(c.crackSprite.gameObject.active);
            // Both ids come from the same sprite's GetSpriteIdByName, so the check holds whatever
            // collection is set.
            Assert.Equal(c.crackSprite.GetSpriteIdByName(crack), c.crackSprite.spriteId);
        }
        Play.PressCell(c);

        Assert.True(c.opened);
        Assert.False(c.crackSprite.gameObject.active);
        Assert.Empty(Host.errors);
    }

    // A trap poisons 40% of the time (seeded: seed 1 does, seed 2 does not).
    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void ATrapHurtsMaybePoisonsLowersTheMoodAndIsSpent(int seed, bool poisoned)
    {
        // The seed fixes the 40% poison roll: seed 1 poisons, seed 2 does not.
        Play.NewRun("paladin", seed);
        int hp = gameState.Instance.hp, mood = gameState.Instance.moodVal;
        cellTile c = OpenWith(x => x.AddTrap());
        // Gives the trap time to go off after its cell opens.
        Host.RunSeconds(1f);

        Assert.Equal(poisoned, gameState.Instance.hScript.isPoisoned);
        Assert.Equal(hp - 1, gameState.Instance.hp);
        Assert.Equal(mood - 1, gameState.Instance.moodVal);
        Assert.Equal(1, gameState.Instance.trapsFallen);
        Assert.Equal(cellTile.CONTAINS.nothing, c._contains);
        // A spent trap must not leave the game paused.
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }
}
