/*
 * Hero choice screen that shows the player's coin count and opens the skill info menu when an
 * openSkillMenu event arrives with a skill name and its button. Listeners live from OnEnable to
 * OnDisable, so the screen reacts only while it is enabled.
 */
using UnityEngine;
using System.Collections;

public class chooseHeroMenu : MonoBehaviour {
	public static chooseHeroMenu use;
	public GameObject lockPrefab;
	public GameObject startButton;
	public tk2dTextMesh lockText;
	public tk2dTextMesh text_playerCoins;
	public bool upgradeAvailable = true;
	public gui_menuSkill[] skillButtons;
	public notifyMenu_infoSkillMenu skillMenu;

	void Awake(){
		use = this;
	}

	void OnEnable(){
		Messenger.AddListener<string, gui_menuSkill>("openSkillMenu", openSkillMenu);
		Messenger.AddListener("UpdateCoinText", UpdateCoinText);
	}

	void OnDisable(){
		Messenger.RemoveListener<string, gui_menuSkill>("openSkillMenu", openSkillMenu);
		if(Messenger.eventTable.ContainsKey("UpdateCoinText"))
			Messenger.RemoveListener("UpdateCoinText", UpdateCoinText);
	}

	void Start(){
		// Fills in the coins once; later changes arrive through UpdateCoinText broadcasts.
		UpdateCoinText();
	}

	void openSkillMenu(string skill, gui_menuSkill btn){
		skillMenu.gameObject.SetActiveRecursively(true);
		skillMenu.INI_showSkill(skill, btn);
	}

	void UpdateCoinText(){
		text_playerCoins.text = gameState.Instance.coins.ToString();
		text_playerCoins.Commit();
	}
}
