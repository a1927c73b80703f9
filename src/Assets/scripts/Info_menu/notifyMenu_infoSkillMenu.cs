/*
 * Shows a popup describing one hero skill and lets the player upgrade it. INI_showSkill moves the
 * highlight to the clicked skill button, reads the skill from the hero's skills dictionary, fills
 * in the description template, and starts a click watcher that closes the popup. It shows or hides
 * the upgrade controls depending on whether the level is 4 and whether chooseHeroMenu allows
 * upgrades. The "upgrade" message charges coins, raises the level, rebuilds the skill's values
 * from its modifiers, saves the skill back to the hero and refreshes the text.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class notifyMenu_infoSkillMenu : MonoBehaviour {

    [SerializeField]
    tk2dTextMesh text_info;
    [SerializeField]
    tk2dTextMesh text_coins;
    [SerializeField]
    tk2dSlicedSprite bg;
    [SerializeField]
    tk2dTextMesh maxLevel_leib;
    [SerializeField]
    button_skillUpgrade upgradeButton;


    /// <summary>
    /// btn is the currently highlighted skill button; its border is reset when another skill is
    /// shown or the popup closes.
    /// </summary>
    gui_menuSkill btn;
    string skillName;
    skillRes skill;
    string textInfo;


    void Awake()
    {
        Messenger.AddListener("upgrade", upgrade);
    }

    public void INI_showSkill(string skill, gui_menuSkill btn)
    {
        // Returns the previously selected button to its normal border before the new one is
        // highlighted.
        if (this.btn != null)
        {
            this.btn.sprBorder.spriteId = this.btn.sprBorder.GetSpriteIdByName("actionBarIcon");
        }

        this.btn = btn;
        btn.sprBorder.spriteId = btn.sprBorder.GetSpriteIdByName("actionBarIconPressed");
        // The skill is read from the hero's dictionary by name, and upgrade stores it back under
        // skillName after changing it.
        this.skill = btn.currentHero.skills[skill];
        skillName = skill;
  


        showInfoText();
        // Each call starts another click watcher. Deactivating the object in selfDeactivate stops
        // the coroutines running on it.
        StartCoroutine(checkClick());
        
     
        // Level 4 is treated as the cap: the max-level label replaces the upgrade button and the
        // price.
        if (this.skill.level == 4)
        {

            maxLevel_leib.gameObject.active = true;
            upgradeButton.gameObject.SetActiveRecursively(false);
            text_coins.gameObject.SetActiveRecursively(false);
        }
        else
        {
            maxLevel_leib.gameObject.active = false;
            upgradeButton.gameObject.SetActiveRecursively(true);
            text_coins.gameObject.SetActiveRecursively(true);
            text_coins.transform.parent.gameObject.active = true;
        }

        // Checked after the level test, so when upgrades are unavailable the button and price stay
        // hidden at any level.
        if (!chooseHeroMenu.use.upgradeAvailable) {
            
            upgradeButton.gameObject.SetActiveRecursively(false);
            
            text_coins.gameObject.SetActiveRecursively(false);
        
        }
        

    }

    IEnumerator checkClick()
    {

        while (true)
        {
            // A click on a collider tagged skillButton keeps the popup open so another skill can
            // be selected. A click on any other collider, or on nothing, closes it.
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {
                    if (hit.collider.CompareTag("skillButton")) { }
                    else selfDeactivate();
                }
                else
                    selfDeactivate();
            }
            yield return true;
        }
    }

    void selfDeactivate()
    {
        
        btn.sprBorder.spriteId = btn.sprBorder.GetSpriteIdByName("actionBarIcon");

        gameObject.SetActiveRecursively(false);
    }

    void showInfoText()
    {
        // This local hides the field textInfo, which is never assigned.
        string textInfo = rewriteText(skill.description);
        
        text_info.text = textInfo;
        text_info.Commit();

        text_coins.text = skill.cost.ToString();
        text_coins.Commit();
    }

    string rewriteText(string temp)
    {
        // The background is 35 units tall for each line. A description containing two '\n'
        // characters counts 3 lines, which gives a height of 105. The count is taken from the raw
        // template before any placeholder is replaced.
        int count = CountLinesInString(temp);
        
        bg.dimensions = new Vector2(bg.dimensions.x, count * 35f);

        StringBuilder tempStr = new StringBuilder(temp);

        //чтеобы указать переносы строк необходимо поставить символы \n
        
        tempStr.Replace("$Name", skill.skillName);
        // Placeholders become values: with level 2, "$level" becomes "[2]", and with val 15,
        // "$value" becomes "15%".
        tempStr.Replace("$level", "[" + skill.level + "]");
        tempStr.Replace("$value", skill.val + "%");
        tempStr.Replace("$perVal_1", skill.val.ToString());
        tempStr.Replace("$perVal_2", skill.val2.ToString());
        tempStr.Replace("$perVal_3", skill.val3.ToString());
        tempStr.Replace("$perVal_4", skill.val4.ToString());
        tempStr.Replace("$chanceValue", skill.chance + "%");

        return tempStr.ToString();
    }

    int CountLinesInString(string s)
    {
        int count = 1;
        int position = 0;
        // Counts '\n' characters, starting from 1. Moving position past each match stops IndexOf
        // from finding the same one again.
        while ((position = s.IndexOf('\n', position)) != -1)
        {   
            count++;
            position++; 
        }
        return count;
    }

    void upgrade()
    {
        // The price uses the level before the increment: with costModifier 100 and level 2, the
        // upgrade costs 200.
        int cost = skill.costModifier * skill.level;
        // When coins are short, a message popup appears and nothing else changes.
        if (gameState.Instance.coins < cost)
        {
            GameObject g = Instantiate(res.menus["noteMenu_message"], new Vector3(960f, 480f, -5f), Quaternion.identity) as GameObject;
            g.GetComponent<notifyMenu_message>().SetMessage("Not enougth \n coins.");
            return;
        }
        else
        {
            Instantiate(res.fxs["hero_levelUp"], new Vector3(960f, 240f, 24f), Quaternion.identity);
            // The counter is started before the subtraction and is passed both the new total and
            // the old one.
            gameState.Instance.StartCoroutine(gameState.Instance.counter(gameState.Instance.coins-cost,chooseHeroMenu.use.text_playerCoins,gameState.Instance.coins,new Vector2(0.8f,1.0f)));
            gameState.Instance.coins -= cost;
            PlayerPrefs.SetInt("coins", gameState.Instance.coins);
            
        }

        skill.level++;

        // For skills whose name lacks "Manual", each value is its modifier times the new level: at
        // level 3 with valModifier 5, 5 + 5 + 5 = 15. For "Manual" skills, the values start at 0,
        // so they are the modifier times (level - 1): 10 at level 3.
        if (!skill.skillName.Contains("Manual"))
        {
            skill.chance = skill.chanceModifier;  skill.val = skill.valModifier;
            skill.val2 = skill.valModifier2; skill.val3 = skill.valModifier3; skill.val4 = skill.valModifier4;
            for (int i = 1; i < skill.level; i++)
            {
                skill.chance += skill.chanceModifier; skill.val += skill.valModifier;
                skill.val2 += skill.valModifier2; skill.val3 += skill.valModifier3; skill.val4 += skill.valModifier4;
            }
        }
        else
        {

            skill.chance = 0f; skill.val = 0f; skill.val2 = 0f; skill.val3 = 0f; skill.val4 = 0f;
            for (int i = 1; i < skill.level; i++)
            {
                skill.chance += skill.chanceModifier; skill.val += skill.valModifier;
                skill.val2 += skill.valModifier2; skill.val3 += skill.valModifier3; skill.val4 += skill.valModifier4;
            }
        }

        // The cost is recomputed with the new level, so the price shown next matches what the next
        // upgrade will charge: 300 after reaching level 3 with costModifier 100.
        skill.cost = skill.costModifier * skill.level;

        btn.levelText.text = skill.level.ToString();
        btn.levelText.Commit();

        showInfoText();

        if (skill.level == 4)
        {
            maxLevel_leib.gameObject.active = true;
            upgradeButton.gameObject.SetActiveRecursively(false);
            
            text_coins.gameObject.SetActiveRecursively(false);
            
        }
        // The updated skill is stored back, the hero's skills are saved, and the hero stats are
        // recalculated.
        btn.currentHero.skills[skillName] = skill;
        btn.currentHero.saveSkills();
        heroContainer.use.updateHeroStats();
    }

}
