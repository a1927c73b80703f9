/*
 * Salvage confirmation panel for one inventory cell. ini sets the reward type and icon. Start
 * computes and shows the reward, wires the cancel button to "menuExit" and starts polling clicks.
 * A hit on the hearts salvage button grants hearts or coins, may raise the brewer's attack, counts
 * the salvage, reduces the cell and broadcasts "cancel_rune". Cancelling instead broadcasts
 * "returnBackTo", so the menu that opened this one restores itself. Both exits set isPressed,
 * which keeps the click loop from starting a reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;

public class gui_salvageMenu : MonoBehaviour {
	
	public bool sellFull;
	public enum TYPE
	{
		gold, hearts
	}
	
	public TYPE type = TYPE.gold;
	
	public tk2dSprite sprSalvage;
	
	
	public int salvageVals;
	
	[SerializeField] private tk2dTextMesh leibText;
	[SerializeField] private GameObject cancelButton;
	[SerializeField] private GameObject heartBtn;
	[SerializeField] private GameObject menu;
	
	public btn_baseLoot _currentCell;
	
	public bool isPressed;
	
	private int tempValue;
	
 public void OnEnable()
	{
		Messenger.CoAddListener("menuExit", menuExit);		    
	}
	
	public void OnDisable()
	{
		Messenger.CoRemoveListener("menuExit", menuExit);
	}

	IEnumerator menuExit()
	{
		isPressed = true;		
		yield return StartCoroutine (tween.use.Slide (menu.transform, transform.position.y, transform.position.y + 600, 0.05f, tween.SIDE.VERT));		
		Messenger.CoBroadcast("returnBackTo");			
		Destroy(gameObject);
		yield return 0;
	}

	
	
	/// <summary>
	/// gui_useConsumableMenu calls this right after instantiating the menu, so type and sellFull
	/// are set before any click can be handled.
	/// </summary>
	public void ini(TYPE _type, bool sellFull)
	{
		this.sellFull = sellFull;
		type = _type;
		switch(type)
		{
		case TYPE.gold:
			sprSalvage.spriteId = sprSalvage.GetSpriteIdByName("goldenCoin_0");
			break;
		case TYPE.hearts:
			sprSalvage.spriteId = sprSalvage.GetSpriteIdByName("heart_gui");	
			break;
		}
	}
	
	IEnumerator Start()
	{
		tk2dTextMesh txt = null;
		
		// The reward is the salvage value plus one per ten dungeon levels: salvageVals 5 at
		// dungeon 23 gives 5 + 2 = 7. A brewer then adds the skill's val as a percent, rounded up,
		// so val 30 turns 7 into 7 + ceil(2.1) = 10.
		tempValue = salvageVals + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.1f);
		if(gameState.Instance.heroType == gameState.HEROTYPE_ENUM.brewer)
		{
			tempValue += Mathf.CeilToInt(tempValue * gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill1ID].val * 0.01f);
		}
		
		txt = menu.transform.Find("num").GetComponent<tk2dTextMesh>();	
		txt.text = tempValue.ToString();
		txt.Commit();
		
		menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y + 50, menu.transform.position.z);
		
		glowButton btnScript = cancelButton.GetComponent<glowButton>();
		btnScript.btnActionID = "menuExit";
		btnScript.isCoroutine = true;
				
		StartCoroutine(coClick());
			yield return 0;
	}
	
	private IEnumerator chhoseAtr(TYPE type, Transform btn)
	{
		isPressed = true;

		switch(type)
		{
			case TYPE.hearts:
			dungeonManager.use.heartAmount += tempValue;
			break;

			case TYPE.gold:
			guiController.use.createCurrencyInformer(tempValue, "coins"); 
			break;
		}			
		
		if(gameState.Instance.heroType == gameState.HEROTYPE_ENUM.brewer)
		{
			float skillChance = gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill1ID].chance;
				
			// The int overload returns 0 to 100, so chance 25 succeeds on rolls 0 to 24, which is
			// 25 in 101.
			float randomVal = Random.Range(0,101);
			if(skillChance > randomVal)
			{
				dungeonManager.use.baseAt += 1;
			}
		}
		
		
		
		gameState.Instance.salvageNum += 1;
		// Loot-type items are sold as a whole stack; other items lose one unit.
		if(!sellFull)
		{
			_currentCell.amount -= 1;
		}
		else
		{
			_currentCell.amount = 0;
		}					
		
		yield return StartCoroutine (tween.use.Slide (menu.transform, transform.position.y, transform.position.y + 600, 0.05f, tween.SIDE.VERT));		
		Messenger.CoBroadcast("cancel_rune");			
		Destroy(gameObject);
		yield return 0;
	}
		
	
	IEnumerator coClick()
	{						
			// Polls every frame for a left-button release. Only a collider named
			// "salvageBtn_hearts" counts, and the loop ends once it starts the reward.
			while(true)
			{
						if(Input.GetMouseButtonUp(0) && !isPressed)
					{						
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    					RaycastHit hit;	
					
						if (Physics.Raycast(ray, out hit, Mathf.Infinity))
						{		
								switch(hit.collider.name)
								{
									case "salvageBtn_hearts":									
											StartCoroutine(chhoseAtr(type, heartBtn.transform));																			
									yield break;
								}
						
						}	
					}	
				yield return 0;
			}		
	}
	
	
	
}
