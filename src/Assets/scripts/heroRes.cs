/*
 * Holds one hero's stats, text IDs and four skills. The constructor truncates hp and attack to
 * int, reads the name, description and skill IDs from xmlParser, loads a skillRes for each skill
 * and hides the hero's scene object if it is found. UpdateSkill and UpdateLastSkill set the skill
 * levels from gameState, and saveSkills writes the four levels back in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

public class heroRes {
	public string id;
	public int stateHP;
	public int stateAttack;
	public float stateInitiative;
	public float stateCrit;
	public int unlockLevel;
	public string nameID;
	public string descriptionID;
	public string skill_1_ID, skill_2_ID, skill_3_ID, skill_4_ID;
	public Dictionary<string, skillRes> skills = new Dictionary<string, skillRes>();
	public GameObject heroObj;

	public heroRes(float hp, float attack, float initiative, float crit, string id, int unlockLevel, bool flag){
		this.id = id;
		// The casts drop any fraction: hp 12.9 gives 12.
		stateHP = (int)hp;
		stateAttack = (int)attack;
		stateInitiative = initiative;
		stateCrit = crit;
		this.unlockLevel = unlockLevel;

		Dictionary<string, string> info = xmlParser.Instance.LoadHeroInfo(id);
		nameID = info["heroName"];
		descriptionID = info["heroDescription"];
		skill_1_ID = info["heroSkill_1"];
		skill_2_ID = info["heroSkill_2"];
		skill_3_ID = info["heroSkill_3"];
		skill_4_ID = info["heroSkill_4"];
		// If two skill IDs are equal, the later load replaces the earlier one, so both slots share
		// one skillRes.
		foreach(string s in new string[]{skill_1_ID, skill_2_ID, skill_3_ID, skill_4_ID})
			skills[s] = xmlParser.Instance.LoadSkillInfo(s, id);

		//the hero's model on the choose hero screen, shown by heroContainer
		heroObj = GameObject.Find("menu_chooseHero/heroes/" + id);
		if(heroObj != null) heroObj.SetActiveRecursively(false);
	}

	public void UpdateSkill(){
		int[] levels = gameState.Instance.LoadSkills(id);
		skills[skill_1_ID].setLevel(levels[0]);
		skills[skill_2_ID].setLevel(levels[1]);
		skills[skill_3_ID].setLevel(levels[2]);
		skills[skill_4_ID].setLevel(levels[3]);
	}

	public void UpdateLastSkill(){
		skills[skill_4_ID].setLevel(gameState.Instance.LoadSkills(id)[3]);
	}

	public void saveSkills(){
		gameState.Instance.SaveSkills(skills[skill_1_ID].level, skills[skill_2_ID].level,
			skills[skill_3_ID].level, skills[skill_4_ID].level, id);
	}
}
