using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The fight and the rules it rests on: initiative order, crit and miss, blocking, poison counting.
public class FightTests
{
    [Fact]
    public void PressingAMonsterFightsRoundsUntilItDiesFreesItsCellAndCounts()
    {
        monster m = Revealed();
        cellTile c = m.parentTile;
        int hp = gameState.Instance.hp, mobHp = m.hp, killed = gameState.Instance.monstersKilledNum;

        Play.PressCell(c, 2f);
        // One round: the monster loses swordAmount hearts and the hero loses attRate.
        Assert.Equal(mobHp - dungeonManager.use.swordAmount, m.hp);
        Assert.Equal(hp - m.attRate, gameState.Instance.hp);
        // Up to ten more rounds; m compares equal to null once the monster's object is destroyed.
        for (int i = 0; i < 10 && m != null; i++) Play.PressCell(c, 2f);

        Assert.True(m == null);
        Assert.Equal(cellTile.CONTAINS.nothing, c._contains);
        Assert.True(c.canPass);
        Assert.False(dungeonManager.use.activeMobs.ContainsKey(c.id));
        Assert.Equal(1, dungeonManager.use.killedEnemies);
        Assert.Equal(killed + 1, gameState.Instance.monstersKilledNum);
        // The monster's blocked area is released when it dies.
        Assert.Empty(dungeonGenerator.use.cellTilesList.Where(x => x.blocked));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AKeyHolderDropsTheKey()
    {
        monster m = Revealed(x => x.hasKey = true);
        // An attack of 10 makes one press kill it, as the next assert requires.
        dungeonManager.use.baseAt = 10;
        Vector3 at = m.transform.position;
        Play.PressCell(m.parentTile, 2f);

        Assert.True(m == null);
        Vector3 key = dungeonManager.use.key.selfTransform.position;
        Assert.Equal(at.x, key.x);
        // The key drops at the monster's x, from 0 to 60 units above it.
        Assert.InRange(key.y, at.y, at.y + 60);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void KillingTheLastMonsterShowsDungeonClearedWithItsReward()
    {
        monster m = Revealed();
        // Counts every other monster as already killed, so this death clears the dungeon.
        dungeonManager.use.killedEnemies = dungeonManager.use.allMobs.Count - 1;
        dungeonManager.use.baseAt = 10;
        int mood = gameState.Instance.moodVal, coins = gameState.Instance.coins;
        Play.PressCell(m.parentTile, 3f);

        Assert.True(Shown("Dungeon cleared!"));
        Assert.Equal(mood + 1, gameState.Instance.moodVal);
        // Clearing the dungeon gives +1 mood and 2 coins.
        Assert.Equal(coins + 2, gameState.Instance.coins);
        Play.CloseMenus();
        Assert.False(dungeonManager.isGamePaused);
        Assert.Empty(Host.errors);
    }

    // initiativeChance is the percent chance that the hero strikes first; a first strike that kills takes no blow back.
    [Theory]
    [InlineData(100, 0)]
    [InlineData(0, 1)]
    public void InitiativeDecidesWhoStrikesFirst(int initiative, int heartsLost)
    {
        // Initiative 100: the hero kills first and loses nothing; 0: the monster strikes first and
        // costs the one heart asserted.
        monster m = Revealed();
        dungeonManager.use.initiativeChance = initiative;
        dungeonManager.use.baseAt = 10;
        int hp = gameState.Instance.hp;
        Play.PressCell(m.parentTile, 2f);

        Assert.True(m == null);
        Assert.Equal(hp - heartsLost, gameState.Instance.hp);
        Assert.Empty(Host.errors);
    }

    // critChance and missChance are the mood's percents (btn_mood.calcMood); a crit doubles the blow (CRIT_RATE 2), a miss does nothing.
    [Theory]
    [InlineData(100, 0, 2)]
    [InlineData(0, 100, 0)]
    public void CritDoublesTheBlowAndMissLosesIt(int crit, int miss, int damage)
    {
        monster m = Revealed();
        dungeonManager.use.critChance = crit;
        dungeonManager.use.missChance = miss;
        int mobHp = m.hp;
        Play.PressCell(m.parentTile, 2f);

        // The crit doubles the blow (damage 2), and the miss leaves hp unchanged (damage 0).
        Assert.Equal(mobHp - damage, m.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CellsAroundALiveMonsterAreBlockedUntilItDies()
    {
        monster m = Revealed();
        // A closed cell that the live monster blocks; pressing it must not dig it.
        cellTile blocked = Play.FindCell(c => c.blocked && !c.opened);
        Assert.NotNull(blocked);
        Assert.Contains(blocked, m.blockedArea);
        Play.PressCell(blocked);
        Assert.False(blocked.opened);

        dungeonManager.use.baseAt = 10;
        Play.PressCell(m.parentTile, 2f);
        Assert.False(blocked.blocked);
        Play.PressCell(blocked);
        Assert.True(blocked.opened);
        Assert.Empty(Host.errors);
    }

    // battleManager.performAttack (a round that no press starts) frees the fight when it ends early: the monster striking first is turned into a sheep.
    [Fact]
    public void PerformAttackFreesTheFightWhenTheMonsterIsGone()
    {
        monster m = Revealed();
        gameState.Instance.hScript.initiative = -1;
        battleManager.use.StartCoroutine(battleManager.use.performAttack(m));
        Host.RunSeconds(1.1f);
        // Turned into a sheep 1.1 s into the round, so performAttack ends with its monster gone.
        m.Polymorph();
        Host.RunSeconds(1f);

        Assert.False(battleManager.use.isAttack);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void APoisonedHeroLosesAHeartForEachCellDug()
    {
        Play.NewRun("paladin", 4);
        gameState.Instance.hScript.isPoisoned = true;
        int hp = gameState.Instance.hp;
        // Each dig costs a poisoned hero one heart: two digs give hp - 2.
        for (int i = 0; i < 2; i++) Play.PressCell(Play.FindCell(c => !c.opened && c.passible && !c.blocked && c._contains == cellTile.CONTAINS.nothing));

        Assert.Equal(hp - 2, gameState.Instance.hp);
        Assert.Empty(Host.errors);
    }
}
