/*
 * Fights each monster kind on seeded runs by pressing grid cells, then checks its ability through
 * changes to hearts, monster hp, attack, mood, coins and kill counts. Run fixes the hero, skill
 * levels, the dungeon's monster kinds and who strikes first before the game starts. Reveal and
 * Approach reach a target with Play.OpenWayTo, first killing a nearer monster of another kind when
 * the target cannot be reached. Kill and Strike repeat presses on a monster's cell, and Step digs
 * an empty cell so a turn passes without a fight. Hearts reads the hero's current hp from
 * gameState.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each monster kind's own ability, elites, the two bosses and their artifacts, met on seeded runs and fought by pressing their cells.
public class MonsterTests
{
    // A paladin run (Battle Manual at level 4: 85 hearts, attack 4) on dungeon 1 whose monsters are of the given kinds (all kinds of dungeon 1 when none);
    // the initiative roll is taken out of play: the hero strikes first in every round, or last.
    public static void Run(int seed, bool heroFirst, params string[] kinds) { Run("paladin", "1_1_1_4", seed, heroFirst, kinds); }

    // The same with that hero and skill levels (PlayerPrefs <hero>H_skills).
    public static void Run(string hero, string skills, int seed, bool heroFirst, params string[] kinds)
    {
        // beforeStart runs after the menu has booted and before the hero is chosen, so the skills
        // and the monster list are in place when the dungeon is built.
        Play.NewRun(hero, seed, () =>
        {
            PlayerPrefs.SetString(hero + "H_skills", skills);
            // When no kinds are given, the "start" entry keeps its own list; when they are given,
            // it is replaced outright.
            if (kinds.Length > 0) gameState.Instance.enemyBiomList["start"] = kinds;
        });
        // This is set after startGame, so it applies to fights in the running dungeon: 100 gives
        // the hero the first strike in every round, and 0 gives it to the monster.
        dungeonManager.use.initiativeChance = heroFirst ? 100 : 0;
    }

    // Opens a way to the nearest living monster of exactly that class and presses its cell to reveal it (if still hidden).
    public static T Reveal<T>() where T : monster { return (T)Reveal(m => m.GetType() == typeof(T)); }

    public static monster Reveal(System.Predicate<monster> which)
    {
        monster m = Approach(which);
        // Approach leaves the target's cell closed, so this press is what reveals it; CloseMenus
        // then dismisses the handbook that a first meeting may show.
        if (m != null && !m.parentTile.opened) { Play.PressCell(m.parentTile); Play.CloseMenus(); }
        return m;
    }

    // Opens a way up to the nearest such monster, leaving its cell to press; when none is reachable, fights through the nearest other monster first.
    public static monster Approach(System.Predicate<monster> which)
    {
        // Distances are measured from the tile the hero stood on when the call began, and this
        // start tile is not updated as cells are dug.
        cellTile start = playerManager.use.currentTile;
        // Each failed try kills one monster standing in the way, so at most 8 blockers are cleared
        // before giving up.
        for (int tries = 0; tries < 8; tries++)
        {
            // Living monsters are ordered by Manhattan distance from the start tile. For example,
            // the hero at row 2, column 3 and a monster at row 5, column 1 give 3 + 2 = 5.
            List<monster> mobs = dungeonManager.use.allMobs.Where(m => m && !m.isPerished).OrderBy(m => System.Math.Abs(m.parentTile.row - start.row) + System.Math.Abs(m.parentTile.column - start.column)).ToList();
            foreach (monster m in mobs)
            {
                if (!which(m)) continue;
                // A hidden matching monster with no way to its cell is skipped, and the next
                // nearest one is tried.
                if (!m.parentTile.opened && !Play.OpenWayTo(m.parentTile)) continue;
                return m;
            }
            // The nearest reachable monster that does not match becomes the one to fight through.
            // OpenWayTo is evaluated here, so finding it already digs the path up to its cell.
            monster inTheWay = mobs.Find(m => !which(m) && (m.parentTile.opened || Play.OpenWayTo(m.parentTile)));
            // No match and nothing else reachable means no further progress is possible.
            if (inTheWay == null) return null;
            if (!inTheWay.parentTile.opened) { Play.PressCell(inTheWay.parentTile); Play.CloseMenus(); }
            // After the kill, the loop sorts the survivors again and retries, since the dead
            // monster's cell may open new ways.
            Kill(inTheWay);
        }
        return null;
    }

    // Presses the monster's cell until it dies.
    public static void Kill(monster m) { for (int i = 0; i < 40 && m; i++) Strike(m); }

    // One press on the monster's cell: a round of the fight.
    public static void Strike(monster m) { Play.PressCell(m.parentTile, 2f); Play.CloseMenus(); }

    // One step elsewhere: digs the first closed cell at the frontier that holds no monster.
    public static void Step()
    {
        // FindCell returns the first match in list order, so for a given seed a step always digs
        // the same cell.
        cellTile c = Play.FindCell(t => !t.opened && t.passible && !t.blocked && t._contains != cellTile.CONTAINS.monster);
        Play.PressCell(c);
        Play.CloseMenus();
    }

    [Fact]
    public void BatPoisonsTheHeroOnARareBite()
    {
        Run(6, false, "bat");
        // Up to five bats are revealed in turn, each struck at most three times, until a bite
        // poisons the hero.
        for (int n = 0; n < 5 && !gameState.Instance.hScript.isPoisoned; n++)
        {
            bat b = Reveal<bat>();
            for (int i = 0; i < 3 && b; i++) Strike(b);
        }
        Assert.True(gameState.Instance.hScript.isPoisoned);
        int hearts = Hearts;
        Step();
        // While poisoned, the hero loses one heart for each cell dug.
        Assert.Equal(hearts - 1, Hearts);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void GoblinSometimesStrikesTwice()
    {
        // With the monster striking first on seed 5, the goblin's first round is expected to land
        // two blows, which costs 2 × attRate hearts.
        Run(5, false, "goblin");
        goblin g = Reveal<goblin>();
        int hearts = Hearts, at = g.attRate;
        Strike(g);
        Assert.Equal(hearts - 2 * at, Hearts);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void GoblinArcherThrowsAxesFromAfar()
    {
        Run(3, true, "goblinArcher", "skeleton");
        int hearts = Hearts;
        Step();
        // The first step is expected to uncover the archer; the skeleton is there only to fill the
        // rest of the dungeon.
        goblinArcher a = (goblinArcher)dungeonManager.use.allMobs.Find(m => m is goblinArcher);
        Assert.True(a.parentTile.opened);
        // Steps continue, at most four, until the first heart is lost, and that loss must equal
        // exactly one axe.
        for (int i = 0; i < 4 && Hearts == hearts; i++) Step();
        Assert.Equal(hearts - a.attRate, Hearts);
        // The archer's hp is still at its maximum, so the hearts were taken without the hero ever
        // striking it.
        Assert.Equal(a.cashedHP, a.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RogueBackstabsWhenRevealed()
    {
        Run(3, true, "rogue");
        int hearts = Hearts;
        rogue r = Reveal<rogue>();
        // Revealing the rogue costs attRate hearts even though the hero holds the first strike.
        Assert.Equal(hearts - r.attRate, Hearts);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ZombieCursesTheHerosAttackForThreeSteps()
    {
        Run(1, false, "zombie");
        zombie z = Reveal<zombie>();
        Strike(z);
        // One round with the zombie leaves a curse of 2 and halves the paladin's attack of 4 to 2.
        Assert.Equal(2, dungeonManager.use.atDebufs);
        Assert.Equal(2, dungeonManager.use.swordAmount);
        for (int i = 0; i < 4; i++) Step();
        Assert.Equal(0, dungeonManager.use.atDebufs);
        // Four steps lift the curse and bring the attack back to 4.
        Assert.Equal(4, dungeonManager.use.swordAmount);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ZombieCowGoesBerserkAtAThirdOfItsHearts()
    {
        Run(3, true, "zombieCow");
        zombieCow c = Reveal<zombieCow>();
        int at = c.attRate;
        while (c.hp > c.cashedHP / 3) Strike(c);
        Assert.True(c.hp > 0);
        // Once past that threshold, the cow is still alive and its attack is doubled.
        Assert.Equal(2 * at, c.attRate);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BlackKnightTakesHalfDamage()
    {
        Run(3, true, "black_knight");
        black_knight k = Reveal<black_knight>();
        // The hero's base attack is set to 5 after the reveal, and the knight loses only 3 hp from
        // that blow.
        dungeonManager.use.baseAt = 5;
        int hp = k.hp;
        Strike(k);
        Assert.Equal(hp - 3, k.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void StoneGolemTauntsTheHerosStrikes()
    {
        Run(3, true, "golem_stone", "meatman");
        golemStone g = Reveal<golemStone>();
        meatMan m = Reveal<meatMan>();
        int golemHp = g.hp, meatHp = m.hp;
        // Striking the meatman leaves it untouched, while the golem loses the paladin's full
        // attack of 4.
        Strike(m);
        Assert.Equal(meatHp, m.hp);
        Assert.Equal(golemHp - 4, g.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SpiritDodgesSomeStrikes()
    {
        Run(4, true, "enemySpirit");
        enemy_spirit s = Reveal<enemy_spirit>();
        Strike(s);
        int hp = s.hp;
        // On seed 4 the spirit is expected to dodge this second strike, so its hp stays the same.
        Strike(s);
        Assert.Equal(hp, s.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void DemonPigExplodesWhenKilledInMelee()
    {
        Run(3, true, "demonPig");
        demonPig p = Reveal<demonPig>();
        int at = p.attRate;
        while (p.hp > 4) Strike(p);
        int hearts = Hearts, killed = dungeonManager.use.killedEnemies;
        Strike(p);
        Assert.False(p);
        Assert.Equal(killed + 1, dungeonManager.use.killedEnemies);
        // The killing blow counts as one kill, and the explosion costs the hero the pig's attack
        // in hearts.
        Assert.Equal(hearts - at, Hearts);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void EvilMushroomPoisonsTheHeroAndHealsEveryMonster()
    {
        Run(3, true, "evilMushroom");
        // The hp snapshot is aligned by index with allMobs, so it relies on the list keeping its
        // order through the reveal.
        List<int> before = dungeonManager.use.allMobs.Select(m => m.hp).ToList();
        evilMushroom e = Reveal<evilMushroom>();
        Assert.True(gameState.Instance.hScript.isPoisoned);
        Assert.Equal(0, e.attRate);
        // Every monster, the mushroom included, gains one hp from the reveal.
        for (int i = 0; i < before.Count; i++) Assert.Equal(before[i] + 1, dungeonManager.use.allMobs[i].hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void EliteRalliesTheOthersUntilItFallsAndPaysForIt()
    {
        Run(2, true);
        // This non-elite monster is picked before the reveal so that its attack can be compared
        // before and after the elite appears.
        monster other = dungeonManager.use.allMobs.Find(m => !m.isElite);
        int otherAt = other.attRate, mood = gameState.Instance.moodButton.moodVal;
        monster elite = Reveal(m => m.isElite);
        Assert.True(elite.iconCrown.gameObject.active);
        Assert.Equal(elite.iconCrown.GetSpriteIdByName("icon_elite"), elite.iconCrown.spriteId);
        // The revealed elite raises the others' attack by 1 and lowers mood by 1.
        Assert.Equal(otherAt + 1, other.attRate);
        Assert.Equal(mood - 1, gameState.Instance.moodButton.moodVal);
        int coins = gameState.Instance.coins;
        Kill(elite);
        Assert.Equal(otherAt, other.attRate);
        // The elite's death takes back the attack bonus and leaves mood one above where it
        // started, a swing of 2 from the rallied value.
        Assert.Equal(mood + 1, gameState.Instance.moodButton.moodVal);
        Assert.Equal(coins + 2, gameState.Instance.coins);
        Assert.Empty(Host.errors);
    }

    // The kinds with their own reveal or death still rally the others as elites, and pay and release them on death.
    [Theory]
    [InlineData("demonPig")]
    [InlineData("evilMushroom")]
    public void AnEliteOfAKindWithItsOwnAbilityRalliesAndPays(string kind)
    {
        Run(3, true, kind);
        monster elite = Approach(m => true);
        // The monster is turned elite while its cell is still closed, so the rally starts from
        // that kind's own reveal.
        elite.makeElite();
        monster other = dungeonManager.use.allMobs.Find(m => m != elite);
        int otherAt = other.attRate, coins = gameState.Instance.coins;
        Reveal(m => m == elite);
        Assert.Equal(otherAt + 1, other.attRate);
        Kill(elite);
        Assert.Equal(otherAt, other.attRate);
        Assert.Equal(coins + 2, gameState.Instance.coins);
        Assert.Empty(Host.errors);
    }

    [Theory]
    [InlineData(33, typeof(ogre))]
    [InlineData(21, typeof(goblinKing))]
    public void BossRalliesTheOthersAndLeavesAnArtifact(int seed, System.Type kind)
    {
        // Seed 33 is expected to bring an ogre into dungeon 1, and seed 21 a goblin king.
        Run(seed, true);
        monster boss = Approach(m => m.GetType() == kind);
        monster other = dungeonManager.use.allMobs.Find(m => m && !m.isElite && !m.isBoss);
        int otherAt = other.attRate, mood = gameState.Instance.moodButton.moodVal;
        Play.PressCell(boss.parentTile);
        Play.CloseMenus();
        Assert.True(boss.isBoss);
        // A boss adds 2 to the others' attack and takes 2 from mood, twice what an elite does.
        Assert.Equal(otherAt + 2, other.attRate);
        Assert.Equal(mood - 2, gameState.Instance.moodButton.moodVal);
        int coins = gameState.Instance.coins, killed = dungeonManager.use.killedEnemies;
        Kill(boss);
        Assert.False(boss);
        Assert.Equal(killed + 1, dungeonManager.use.killedEnemies);
        Assert.Equal(otherAt, other.attRate);
        Assert.Equal(mood + 1, gameState.Instance.moodButton.moodVal);
        // The kill pays 5 + 1 coins and leaves exactly one quest loot entry, which must be an
        // artifact.
        Assert.Equal(coins + 5 + 1, gameState.Instance.coins);
        item_loot artifact = Assert.Single(gameState.Instance.questObjects_loot.Values);
        Assert.Equal(item.LOOT_TYPE.artifact, artifact.loot_type);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SkeletonMageBoltsTheHeroAndHealsAHurtMonster()
    {
        Run(3, true, "skeletonMage", "meatman");
        int hearts = Hearts;
        Step();
        skeletonMage mage = (skeletonMage)dungeonManager.use.allMobs.Find(m => m is skeletonMage && m.parentTile.opened);
        for (int i = 0; i < 4 && Hearts == hearts; i++) Step();
        // The mage's bolt costs half its attack in hearts, rounded up. For example, attRate 3
        // costs 2 hearts.
        Assert.Equal(hearts - Mathf.CeilToInt(mage.attRate / 2f), Hearts);
        meatMan meat = Reveal<meatMan>();
        Strike(meat);
        int hurt = meat.hp;
        Assert.True(hurt < meat.cashedHP);
        Step();
        // One step later the meatman is healed by the mage's attack, capped at its maximum. For
        // example, hurt 2, attack 3 and maximum 4 give 4.
        Assert.Equal(Mathf.Min(hurt + mage.attRate, meat.cashedHP), meat.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SlizSplitsOnceBeforeItDies()
    {
        Run(3, true, "sliz");
        sliz z = Reveal<sliz>();
        int cashed = z.cashedHP;
        while (z && z.cashedHP == cashed) Strike(z);
        Assert.True(z);
        Assert.Equal(cashed / 2, z.cashedHP);
        Kill(z);
        Assert.False(z);
        // Killing the sliz after its split counts as a single kill.
        Assert.Equal(1, dungeonManager.use.killedEnemies);
        Assert.Empty(Host.errors);
    }

    // A vampire with the Shield (its block roll joins the blow's damage) sees the hearts a blow takes: the zombie's own attack and the common one.
    [Theory]
    [InlineData("zombie", 1)]
    [InlineData("meatman", 6)]
    public void ABlowShowsTheHeartsItTakes(string kind, int seed)
    {
        Run("vampire", "1_1_1_1", seed, false, kind);
        // The Shield goes straight into the inventory before the reveal, so its block roll applies
        // from the first blow.
        guiController.use.AddLootToInventory(res.items_loot["Shield"]);
        monster m = Reveal(x => x.GetType().Name.ToLower() == kind);
        for (int i = 0; i < 4 && m; i++)
        {
            int hearts = Hearts;
            // Only 0.3 seconds pass here, so the damage number is checked while it is still
            // active; the three seconds that follow let the round finish before the next press.
            Play.PressCell(m.parentTile, 0.3f);
            Assert.Contains((hearts - Hearts).ToString(), Host.Objects.Where(g => g.active && g.name == "damageNumText").Select(g => g.GetComponent<tk2dTextMesh>().text));
            Host.RunSeconds(3f);
            Play.CloseMenus();
        }
        Assert.Empty(Host.errors);
    }

    static int Hearts { get { return gameState.Instance.hp; } }
}
