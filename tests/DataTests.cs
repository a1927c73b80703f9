using UnityEngine;
using Xunit;

// The game data loaded as the game loads it: the main menu's gameState.startState, heroContainer and resManager on the shipped XML.
public class DataTests
{
    [Fact]
    public void ItemsHeroesSkillsAndMonsterDescriptionsLoadFromTheShippedXml()
    {
        Host.Reset();
        // The vampire's saved skill levels, "_"-separated: the asserts below read 2 as skill 1's
        // level and 4 as skill 4's.
        PlayerPrefs.SetString("vampireH_skills", "2_1_3_4");
        Player.Boot();

        item_loot sword = res.items_loot["sword"];
        Assert.Equal(item.LOOT_TYPE.weapon, sword.loot_type);
        Assert.Equal(item.LOOT_TYPE.scroll, res.items_loot["Fireball"].loot_type);
        Assert.Equal(item_loot.TYPE.fireball_type, res.items_loot["Fireball"].type);
        Assert.True(res.monstersDescriptionsText_ENG["goblin"][1].Length > 0);

        heroRes vampire = heroContainer.use.heroes["vampire"];
        Assert.Equal(4, vampire.skills.Count);
        vampire.UpdateSkill();
        skillRes first = vampire.skills[vampire.skill_1_ID];
        Assert.Equal(2, first.level);
        // A skill's val is valModifier times its level, so level 2 gives twice valModifier.
        Assert.Equal(first.valModifier * 2, first.val);
        Assert.Equal(4, vampire.skills[vampire.skill_4_ID].level);
        Assert.Empty(Host.errors);
    }
}
