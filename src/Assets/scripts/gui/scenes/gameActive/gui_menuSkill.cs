/*
 * A hero skill button. skillBtnINI binds it to one entry of the hero's skills and sets its sprite,
 * object name and level label, and updateButton recomputes that skill's stats and cost from its
 * level. Start gives the button the "openSkillMenu" action and adds a box collider sized to its
 * sprite if it has none. A click pulses the border and sprite, then broadcasts the action with the
 * skill name and this button, so the listener can change the skill and call updateButton again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gui_menuSkill : baseButton {

	public skillRes skillInfo;
	public tk2dTextMesh levelText;
	public tk2dBaseSprite btnSpr;
	public tk2dBaseSprite sprBorder;
	public heroRes currentHero;
	public string heroSkillName;
	 
	public int levelNum
	{
		set
		{
			levelText.text = value.ToString();
			levelText.Commit();
		}
	}

	public void skillBtnINI(string skillName, heroRes currentHero)
	{	
		this.currentHero = currentHero;
		heroSkillName = skillName;
		skillInfo = currentHero.skills[skillName];
		
		btnSpr.spriteId = btnSpr.GetSpriteIdByName(skillInfo.spriteID);
		gameObject.name = "skillButton_" + skillInfo.skillName;
		
		levelText.text = skillInfo.level.ToString();
		levelText.Commit();
		updateButton();
	}

	public void updateButton()
	{
		// Stats grow linearly with level. Non-Manual skills start at one modifier, so level 3
		// gives chance = 3 × chanceModifier. Manual skills start at zero and leave chance
		// untouched, so level 3 gives val = 2 × valModifier.
		if(!skillInfo.skillName.Contains("Manual"))
		{
			skillInfo.chance = skillInfo.chanceModifier;
			skillInfo.val = skillInfo.valModifier;
			skillInfo.val2 = skillInfo.valModifier2;
			skillInfo.val3 = skillInfo.valModifier3;
			skillInfo.val4 = skillInfo.valModifier4;
			
			for(int i = 1; i < skillInfo.level; i++)
			{
				skillInfo.chance += skillInfo.chanceModifier;			
				skillInfo.val += skillInfo.valModifier;
				skillInfo.val2 += skillInfo.valModifier2;
				skillInfo.val3 += skillInfo.valModifier3;
				skillInfo.val4 += skillInfo.valModifier4;				
			}		
		}
		else
		{
			skillInfo.val = 0;
			skillInfo.val2 = 0;
			skillInfo.val3 = 0;
			skillInfo.val4 = 0;
			
			for(int i = 1; i < skillInfo.level; i++)
			{		
				skillInfo.val += skillInfo.valModifier;
				skillInfo.val2 += skillInfo.valModifier2;
				skillInfo.val3 += skillInfo.valModifier3;
				skillInfo.val4 += skillInfo.valModifier4;				
			}				
		}
		// Cost is linear too: level 3 with costModifier 10 gives 30.
		skillInfo.cost = skillInfo.costModifier * skillInfo.level;
		levelText.text = skillInfo.level.ToString();
		levelText.Commit();
	}

	public override void Start ()
	{
		btnActionID = "openSkillMenu";
		
		if(btnSpr == null)
		{
			btnSpr = gameObject.transform.Find("btnSprite").GetComponent<tk2dBaseSprite>();	
		}
			
		if(!gameObject.GetComponent<BoxCollider>())
		{
			Bounds bnds = btnSpr.GetBounds();
	    	Vector2 bndsSz = bnds.size;
			BoxCollider _box = gameObject.AddComponent<BoxCollider>(); 
			_box.size = new Vector3(bndsSz.x, bndsSz.y, 1);
		}
	}
	
	public override IEnumerator coClick()
	{	
		StartCoroutine(tween.use.ScaleSprite(sprBorder, 1.3f, 0.1f, tween.OBJSTATE.None));				
		yield return StartCoroutine(tween.use.ScaleSprite(btnSpr, 1.1f, 0.1f, tween.OBJSTATE.None));
		
		StartCoroutine(tween.use.ScaleSprite(sprBorder, 1.1f, 0.1f, tween.OBJSTATE.None));		
		yield return StartCoroutine(tween.use.ScaleSprite(btnSpr, 1f, 0.1f, tween.OBJSTATE.None));
				
		Messenger.Broadcast<string, gui_menuSkill>(btnActionID, heroSkillName ,this);
		// Reset only after both pulse steps and the broadcast have run.
		isPressed = false;
		yield return 0;
 	}
	
	
}
