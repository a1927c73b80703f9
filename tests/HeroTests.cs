/*
 * Checks each hero's combat skills, the four weapons and the alchemist's pet by starting a seeded
 * run through MonsterTests.Run, forcing a skill's chance to 100 where a proc is needed, then
 * revealing and striking monsters and comparing hearts, attack and monster stats before and after.
 * Equip is the shared route for weapons: it drops a weapon into a fresh cell and has the hero dig
 * to it and pick it up. Gameplay state is read through the gameState and dungeonManager
 * singletons, so each assertion must come after the presses and strikes that change it. Every test
 * ends by checking that Host logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each hero's combat skills and the skill-4 stat bonus, the four weapon charges, the alchemist's pet; seeded runs, cells pressed.
public class HeroTests
{
    /// <summary>
    /// Hearts, Skill and Hero read the live gameState singleton on every access, so a value saved
    /// before a strike is compared with a fresh read after it.
    /// </summary>
    static int Hearts { get { return gameState.Instance.hp; } }
    static skillRes Skill(string id) { return gameState.Instance.playerHero.skills[id]; }
    static hero Hero { get { return gameState.Instance.hScript; } }

    // The generator's own AddWeapon lays a weapon (the test names which) in a free cell at the frontier; the hero digs to it and presses it up.
    static btn_weaponLoot Equip(string name)
    {
        // The cell must be unopened, passable, not blocked and empty, so AddWeapon has room and
        // the hero has to dig to it.
        cellTile c = Play.FindCell(t => !t.opened && t.passible && !t.blocked && !t.filled);
        c.AddWeapon();
        // Overwrites whatever weapon AddWeapon rolled with the named item, so the test fixes which
        // weapon is picked up.
        c.container.GetComponent<weapon_script>()._item = res.items_loot[name];
        // The first press opens the cell. The second press, with a 2 second wait, picks the weapon
        // up. CloseMenus after each press clears any menu the press opened so the next press
        // reaches the cell.
        Play.PressCell(c);
        Play.CloseMenus();
        Play.PressCell(c, 2f);
        Play.CloseMenus();
        // The equipped weapon's button sits under the "!gui" object as inv_weapon. Its charge
        // field is what the weapon tests count down.
        return GameObject.Find("!gui").transform.Find("inv_weapon").GetComponent<btn_weaponLoot>();
    }

    [Fact]
    public void SwordDisarmsWithTheStrikeThatSpendsItsThreeCharges()
    {
        // Every weapon test uses a level 1 paladin facing black knights, so the attack values
        // below differ only by the weapon.
        MonsterTests.Run("paladin", "1_1_1_1", 3, true, "black_knight");
        btn_weaponLoot w = Equip("sword");
        Assert.Equal("sword", gameState.Instance._itemWeapon.nameID);
        // The sword brings attack to 2, while the axe gives 3 and the dagger gives 1 in the tests
        // below.
        Assert.Equal(2, dungeonManager.use.swordAmount);
        Assert.Equal(3, w.charge);
        monster k = MonsterTests.Reveal<black_knight>();
        int at = k.attRate;
        // Two strikes use two of the three charges (3 to 1) and leave the knight's attack
        // unchanged.
        for (int i = 0; i < 2; i++) MonsterTests.Strike(k);
        Assert.Equal(at, k.attRate);
        Assert.Equal(1, w.charge);
        MonsterTests.Strike(k);
        // The third strike spends the last charge, which disarms the knight by one attack point
        // and refills the sword to 3.
        Assert.Equal(at - 1, k.attRate);
        Assert.Equal(3, w.charge);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HammerStunsWithTheStrikeThatSpendsItsFiveCharges()
    {
        MonsterTests.Run("paladin", "1_1_1_1", 3, true, "black_knight");
        btn_weaponLoot w = Equip("hammer");
        Assert.Equal(5, w.charge);
        monster k = MonsterTests.Reveal<black_knight>();
        // Four of the five hammer charges pass without a stun. The fifth strike stuns the knight.
        for (int i = 0; i < 4; i++) MonsterTests.Strike(k);
        Assert.False(k.paralized);
        MonsterTests.Strike(k);
        Assert.True(k.paralized);
        // A stunned knight does not strike back, so the next strike costs no hearts.
        int hearts = Hearts;
        MonsterTests.Strike(k);
        Assert.Equal(hearts, Hearts);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AxeKillsWithTheStrikeThatSpendsItsEightCharges()
    {
        MonsterTests.Run("paladin", "1_1_1_1", 3, true, "black_knight");
        btn_weaponLoot w = Equip("axe");
        Assert.Equal(3, dungeonManager.use.swordAmount);
        Assert.Equal(8, w.charge);
        // A destroyed Unity object tests false, so before each strike the loop reveals a new black
        // knight whenever the current one has died.
        monster k = null;
        for (int i = 0; i < 7; i++)
        {
            if (!k) k = MonsterTests.Reveal<black_knight>();
            MonsterTests.Strike(k);
        }
        if (!k) k = MonsterTests.Reveal<black_knight>();
        // The knight has more than 2 hp, yet the strike that spends the eighth charge removes it,
        // so the kill comes from the charge and not from damage.
        Assert.True(k.hp > 2);
        MonsterTests.Strike(k);
        Assert.False(k);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void DaggerStrikesWithoutStrikeBackOnItsLastCharge()
    {
        MonsterTests.Run("paladin", "1_1_1_1", 3, true, "black_knight");
        btn_weaponLoot w = Equip("dagger");
        Assert.Equal(1, dungeonManager.use.swordAmount);
        monster k = MonsterTests.Reveal<black_knight>();
        int hearts = Hearts;
        MonsterTests.Strike(k);
        // A normal strike costs hearts equal to the knight's attack.
        Assert.Equal(hearts - k.attRate, Hearts);
        MonsterTests.Strike(k);
        // The second strike leaves the dagger on its last charge, which turns on
        // attackWithoutStrikeBack, so the third strike costs no hearts.
        Assert.True(battleManager.use.attackWithoutStrikeBack);
        hearts = Hearts;
        MonsterTests.Strike(k);
        Assert.Equal(hearts, Hearts);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BattleManualAtLevelFourRaisesHeartsAndAttack()
    {
        // The skill string "1_1_1_4" puts the fourth skill, Battle Manual, at level 4.
        MonsterTests.Run("paladin", "1_1_1_4", 3, true);
        // Level 4 is three levels above 1, and each level adds 5 hearts and 1 attack: 70 + 15 = 85
        // hearts and 1 + 3 = 4 attack. The heart label must show the same 85.
        Assert.Equal(70 + 3 * 5, Hearts);
        Assert.Equal(1 + 3 * 1, dungeonManager.use.swordAmount);
        Assert.Equal("85", GameObject.Find("heartText").GetComponent<tk2dTextMesh>().text);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void PaladinHolyStrikeHitsUndeadHarderAndCrusaderFollowsAnUndeadKill()
    {
        MonsterTests.Run("paladin", "1_1_1_1", 3, true, "skeleton");
        // Holy strike is skill 2. Setting its chance to 100 makes it fire on every strike.
        Skill(Hero.skill2ID).chance = 100;
        monster s = MonsterTests.Reveal<skeleton>();
        int hp = s.hp;
        MonsterTests.Strike(s);
        // Against the undead skeleton, one strike removes 2 hp.
        Assert.Equal(hp - 2, s.hp);
        MonsterTests.Kill(s);
        // Killing an undead grants one attack buff (atBufs 1), which raises attack from 1 to 2.
        Assert.Equal(1, dungeonManager.use.atBufs);
        Assert.Equal(2, dungeonManager.use.swordAmount);
        monster next = MonsterTests.Reveal<skeleton>();
        hp = next.hp;
        MonsterTests.Strike(next);
        // The next skeleton takes holy strike's 2 plus the buff's 1. Max keeps the expected value
        // at 0 when the skeleton has 3 hp or less.
        Assert.Equal(System.Math.Max(0, hp - 2 - 1), next.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void PaladinRisesOnceFromDeath()
    {
        MonsterTests.Run("paladin", "1_1_1_1", 3, false, "black_knight");
        monster k = MonsterTests.Reveal<black_knight>();
        // One heart left means the knight's strike back is lethal, so the resurrection has to
        // trigger.
        dungeonManager.use.heartAmount = 1;
        MonsterTests.Strike(k);
        Assert.True(gameState.Instance.ressurected);
        // The hero rises with 20% of 70 hearts, rounded up: CeilToInt(14.0) = 14.
        Assert.Equal(Mathf.CeilToInt(0.2f * 70), Hearts);
        Assert.False(Hero.perished);
        Assert.Empty(Host.errors);
    }

    // paladin.AttackBack, the counter-blow (goblin.Attack_double, which nothing starts, calls it), plays the attack.
    [Fact]
    public void PaladinCounterBlowPlaysItsAttack()
    {
        MonsterTests.Run("paladin", "1_1_1_1", 3, true, "black_knight");
        monster k = MonsterTests.Reveal<black_knight>();
        // AttackBack is a coroutine, so it is started on the hero, and RunUntil then advances the
        // game for up to 1 second until the hero's "<prefix>_Attack" animation plays.
        Hero.StartCoroutine(Hero.AttackBack(k));
        Assert.True(Host.RunUntil(() => Hero.animation.IsPlaying(Hero.classPrefixID + "_Attack"), 1f));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void VampireDrainsBloodFromTheLiving()
    {
        MonsterTests.Run("vampire", "1_1_1_1", 3, true, "bat");
        // Skill 1 is the blood drain. At a 100% chance, the strike kills the bat and the hero
        // gains 1 heart.
        Skill(Hero.skill1ID).chance = 100;
        monster b = MonsterTests.Reveal<bat>();
        int hearts = Hearts;
        MonsterTests.Strike(b);
        Assert.False(b);
        Assert.Equal(hearts + 1, Hearts);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void VampireUndeadSympathyWeakensTheLivingAndBatSwarmHitsAll()
    {
        // The skill string "1_4_4_1" raises skills 2 and 3, and both of them get a 100% chance
        // below.
        MonsterTests.Run("vampire", "1_4_4_1", 3, true, "black_knight");
        Skill(Hero.skill2ID).chance = 100;
        Skill(Hero.skill3ID).chance = 100;
        monster other = MonsterTests.Reveal<black_knight>();
        // Picks a second, different black knight. The bat swarm's damage is measured on this one,
        // while the struck knight shows the weakening.
        monster k = MonsterTests.Reveal(m => m is black_knight && m != other);
        int at = k.attRate, otherHp = other.hp;
        MonsterTests.Strike(k);
        Assert.True(k.isWeaken);
        // Weakening removes 40% of the attack, rounded down. With attack 5: FloorToInt(2.0) = 2,
        // so 3 remains.
        Assert.Equal(at - Mathf.FloorToInt(at * 0.4f), k.attRate);
        // The swarm removes 40% of the other knight's hp, rounded up. With 5 hp: CeilToInt(2.0) =
        // 2, so 3 remains.
        Assert.Equal(otherHp - Mathf.CeilToInt(otherHp * 0.4f), other.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BrewerThrowsBeerInTheFaceAndStunsWithADrunkenBlow()
    {
        MonsterTests.Run("brewer", "1_1_1_1", 3, true, "black_knight");
        Skill(Hero.skill2ID).chance = 100;
        Skill(Hero.skill3ID).chance = 100;
        monster m = MonsterTests.Reveal<black_knight>();
        int hp = m.hp, hearts = Hearts;
        MonsterTests.Strike(m);
        // Beer damage is 2 plus 5% of the hero's hearts, rounded up, then halved and rounded up.
        // With 70 hearts: 2 + 4 = 6, half is 3, so the knight loses 3.
        Assert.Equal(hp - Mathf.CeilToInt((2 + Mathf.CeilToInt(hearts * 0.05f)) / 2f), m.hp);
        // The hearts are unchanged and the knight is stunned after the drunken blow, so nothing
        // strikes back.
        Assert.Equal(hearts, Hearts);
        Assert.True(m && m.paralized);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AssassinDodgesAndStrikesTwice()
    {
        MonsterTests.Run("assassin", "1_1_1_1", 3, false, "black_knight");
        Skill(Hero.skill1ID).chance = 100;
        Skill(Hero.skill2ID).chance = 100;
        monster k = MonsterTests.Reveal<black_knight>();
        int hp = k.hp, hearts = Hearts;
        MonsterTests.Strike(k);
        // The dodge keeps hearts unchanged. The double strike removes 2 hp, one per hit.
        Assert.Equal(hearts, Hearts);
        Assert.Equal(hp - 2, k.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AlchemistToxicAuraPoisonsARevealedMonster()
    {
        MonsterTests.Run("alchemist", "1_1_1_1", 3, true, "black_knight");
        Skill(Hero.skill2ID).chance = 100;
        monster k = MonsterTests.Reveal<black_knight>();
        int hp = k.hp;
        // The aura acts on a step and not on a strike, so one Step takes 1 hp from the revealed
        // knight.
        MonsterTests.Step();
        Assert.Equal(hp - 1, k.hp);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AlchemistsPetRisesFromAKillAndTakesTheBlows()
    {
        MonsterTests.Run("alchemist", "1_1_1_1", 3, false, "meatman");
        Skill(Hero.skill3ID).chance = 100;
        // Skill 3 at 100% raises the killed meatMan as a pet with 3 + 3 = 6 hp.
        MonsterTests.Kill(MonsterTests.Reveal<meatMan>());
        Assert.True(Hero.hasPet);
        Assert.Equal(3 + 3, Hero.pet.hp);
        monster m = MonsterTests.Reveal<meatMan>();
        int hearts = Hearts;
        MonsterTests.Strike(m);
        Assert.Equal(hearts, Hearts);
        // The pet takes the meatMan's blow instead of the hero: 6 minus the meatMan's attack, or 0
        // if the pet is gone.
        Assert.Equal(System.Math.Max(0, 6 - m.attRate), Hero.pet ? Hero.pet.hp : 0);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AlchemistElixirStartsTheRunWithMoreAttack()
    {
        // The skill string "4_1_1_1" puts the first skill, the elixir, at level 4. The run then
        // starts with one attack buff, so attack is 2.
        MonsterTests.Run("alchemist", "4_1_1_1", 3, true);
        Assert.Equal(1, dungeonManager.use.atBufs);
        Assert.Equal(2, dungeonManager.use.swordAmount);
        Assert.Empty(Host.errors);
    }
}
