/*
 * Detail popup for a consumable item. Start moves active monsters to z = 20, fills in the name and
 * a description whose placeholder is scaled to the dungeon level, wires the use and salvage
 * buttons, plays a scroll sound, pauses the game and starts polling clicks. Use hides the panel
 * and broadcasts the item type, then waits until the handler clears usingRune. Salvage spawns a
 * gui_salvageMenu under the camera and hides this panel; that menu replies with "returnBackTo" to
 * restore the panel or "cancel_rune" to close everything. Cancelling moves monsters to z = -8,
 * unpauses and destroys this menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;

public class gui_useConsumableMenu : MonoBehaviour {

	[SerializeField] private tk2dTextMesh runeName;
	
	[SerializeField] private tk2dTextMesh noteText;
		
	[SerializeField] private GameObject buttonUse;
	[SerializeField] private GameObject buttonSalvage;
	[SerializeField] private GameObject runeInfoObject;
	[SerializeField] private GameObject bg;
	
	[SerializeField] private GameObject statsObject;
	[SerializeField] private tk2dTextMesh hpTxt;
	[SerializeField] private tk2dTextMesh atTxt;
	[SerializeField] private tk2dTextMesh spTxt;

	
	public bool isPressed;
	
	bool _castAvailable = false;
	
	/// <summary>
	/// Setting this swaps the use icon between its on and off sprites and unblocks or blocks the
	/// use button. The getter only returns the stored flag.
	/// </summary>
	public bool castAvailable
	{
		get
		{
			return _castAvailable;
		}
		
		set
		{
			_castAvailable = value;
			tk2dSprite btnSprite = buttonUse.transform.Find("border/icon").GetComponent<tk2dSprite>();
			if(_castAvailable)
			{					
				btnSprite.spriteId = btnSprite.GetSpriteIdByName("useIcon"); 
				buttonUse.GetComponent<baseButton>().blocked = false;
			}
			else
			{
				btnSprite.spriteId = btnSprite.GetSpriteIdByName("useIconOff"); 
				buttonUse.GetComponent<baseButton>().blocked = true;
			}
		}
	}
	 
	public InventoryCell btn_baseLoot;
	
	public item_loot _item;
	
	public btn_baseLoot _currentCell;

	/// <summary>
	/// Set while use or salvage has hidden the panel, so the click loop ignores clicks meant for
	/// the submenu. returnBackTo clears it.
	/// </summary>
	public bool menuDeactivated;

	public void OnEnable()
	{
		Messenger.CoAddListener("use_rune", useRune);
		Messenger.CoAddListener("salvage_rune", salvageRune);
		Messenger.CoAddListener("cancel_rune", cancelRune);
		Messenger.CoAddListener("returnBackTo", returnBackTo);
	}
	
	public void OnDisable()
	{
		Messenger.CoRemoveListener("use_rune", useRune);
		Messenger.CoRemoveListener("salvage_rune", salvageRune);
		if(Messenger.eventTable.ContainsKey("cancel_rune"))
		{
			Messenger.CoRemoveListener("cancel_rune", cancelRune);
		}
		Messenger.CoRemoveListener("returnBackTo", returnBackTo);
	}
	
	
	/// <summary>
	/// Stays true until the handler of the type broadcast sets it false; useRune checks it once per
	/// frame.
	/// </summary>
	public bool usingRune;
	public IEnumerator useRune()
	{
		runeInfoObject.SetActiveRecursively(false);
		buttonUse.SetActiveRecursively(false);
		buttonSalvage.SetActiveRecursively(false);
		statsObject.SetActiveRecursively(false);
		
		menuDeactivated = true;
		
		usingRune = true;
		
		// The message name is the item's type name, so each type needs a listener under that exact
		// name. The listener receives the cell and this menu.
		Messenger.CoBroadcast<btn_baseLoot, gui_useConsumableMenu>(_item.type.ToString(), _currentCell, this);
		while(usingRune)
		{
			yield return 0;
		}
		
		
	}

	public IEnumerator salvageRune()
	{
		// Parented to the main camera at local position (0, 480, 16), so it moves with the view.
		GameObject _salvageMenu = (GameObject)Instantiate (guiController.use.note_menus["menu_salvage"], new Vector3 (0, 480, 0), Quaternion.identity);
		
		Transform cam = Camera.main.transform;
		_salvageMenu.transform.parent = cam;
		_salvageMenu.transform.localPosition = new Vector3 (0, 480, 16);
		
		gui_salvageMenu script = _salvageMenu.GetComponent<gui_salvageMenu>();
		
		script.salvageVals = _item.salvageCost;
		script._currentCell = _currentCell;
		string salvageTypeStr = _item.salvage_type.ToString();
		
		bool tempSellFull = false;
		// Loot-type items are salvaged as a whole stack.
		if(_item.loot_type == item.LOOT_TYPE.loot)
		{
			tempSellFull = true;
		}
		
		// Enum.Parse matches the salvage type by name, so both enums must share member names such
		// as gold and hearts. A name missing from gui_salvageMenu.TYPE throws.
		script.ini((gui_salvageMenu.TYPE)System.Enum.Parse(typeof(gui_salvageMenu.TYPE), salvageTypeStr), tempSellFull);
		
		
		runeInfoObject.SetActiveRecursively(false);
		buttonUse.SetActiveRecursively(false);
		buttonSalvage.SetActiveRecursively(false);
		statsObject.SetActiveRecursively(false);
		bg.active = false;
		
		
		menuDeactivated = true;
		
		yield return 0;
	}
	
	public IEnumerator cancelRune()
	{		
		foreach (monster m in dungeonManager.use.activeMobs.Values)
				m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, -8);
		// Waits one frame before unpausing and destroying the menu.
		yield return true;
		Messenger.Broadcast<bool>("gamePaused", false);
		Destroy(gameObject);
	}
	
	public IEnumerator returnBackTo()
	{
		runeInfoObject.SetActiveRecursively(true);
		// As in Start, the use button comes back only for castable items.
		if(_item.isCastable)
		{
			buttonUse.SetActiveRecursively(true);
		}
		
		buttonSalvage.SetActiveRecursively(true);
		buttonSalvage.GetComponent<baseButton>().isPressed = false;
		bg.active = true;
		menuDeactivated = false;
		
		checkStatsAvailable();
		
		yield return 0;
	}

	
	public IEnumerator Start()
	{		
		foreach (monster m in dungeonManager.use.activeMobs.Values)
				m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 20);
			
		runeName.text = _item.nameID;
		runeName.maxChars = _item.nameID.Length;				
		runeName.Commit();
		noteText.text = _item.descriptionID;
		noteText.Commit();		
		
		string _description = _item.descriptionID;		
		
		// Only the first placeholder found, in this order, is filled. At dungeon 23, #VAL gives
		// damageValue + 2, #FIREBALL gives damageValue + floor(8.05) = +8, #HEALTHRING gives 2 + 4
		// = 6 (clamped to 0..6), and #CURSE and #POISON give 1 + 2 = 3. #PER uses damageValue
		// unchanged, and #SPIKES is always 1.
		if(_item.descriptionID.Contains("#VAL"))
		{
			_description = _item.descriptionID.Replace("#VAL", 
				                               (_item.damageValue + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.1f)).ToString());
		}
		else if(_item.descriptionID.Contains("#PER"))
		{
			_description = _item.descriptionID.Replace("#PER", _item.damageValue.ToString());
		}
		else if(_item.descriptionID.Contains("#FIREBALL"))
		{
					_description = _item.descriptionID.Replace("#FIREBALL", 
						                               ( _item.damageValue + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.35f)).ToString());
		}
		else if(_item.descriptionID.Contains("#HEALTHRING"))
		{
			_description = _item.descriptionID.Replace("#HEALTHRING", 
						                               (Mathf.Clamp(2 + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.2f), 0, 6)).ToString());
		}
		else if(_item.descriptionID.Contains("#CURSE"))
		{
					_description = _item.descriptionID.Replace("#CURSE", 
						                               ( 1 + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.1f)).ToString());
		}
		else if(_item.descriptionID.Contains("#POISON"))
		{
					_description = _item.descriptionID.Replace("#POISON", 
						                               ( 1 + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.1f)).ToString());
		}
		else if(_item.descriptionID.Contains("#SPIKES"))
		{
					_description = _item.descriptionID.Replace("#SPIKES", 
						                              "1");
		}
		noteText.text = _description;
		noteText.Commit();
		
						
		glowButton btnScript = null;
				
		if(_item.isCastable)
		{
				btnScript = buttonUse.GetComponent<glowButton>();
				btnScript.btnActionID = "use_rune";
				btnScript.isCoroutine = true;
				btnScript.affectPause = true;
		}
		else
		{
			buttonUse.SetActiveRecursively(false);
		}
		
		btnScript = buttonSalvage.GetComponent<glowButton>();
		btnScript.isCoroutine = true;
		btnScript.affectPause = true;
		btnScript.btnActionID = "salvage_rune";
		// The salvage icon shows hearts or coins to match what salvaging pays.
		if(_item.salvage_type == item_loot.SALVAGE_TYPE.hearts)
		{			
			btnScript.selfSprite.spriteId = btnScript.selfSprite.GetSpriteIdByName("salvageIcon");
		}
		else if(_item.salvage_type == item_loot.SALVAGE_TYPE.gold)
		{
			btnScript.selfSprite.spriteId = btnScript.selfSprite.GetSpriteIdByName("salvageCoinIcon");
		}
		// The sound coroutine runs on dungeonGenerator, so it keeps playing after this menu is
		// destroyed.
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
		
		Messenger.Broadcast<bool>("gamePaused", true);
		StartCoroutine(coClick());
		
		checkStatsAvailable();
		
		yield return 0;
	}
	
	public void checkStatsAvailable()
	{
		// The stats row shows only for agility, crit and sword items. Agility tints the speed
		// value green and sword tints the attack value green.
		if(_item.type == item_loot.TYPE.agil_type || _item.type == item_loot.TYPE.crit_type || _item.type == item_loot.TYPE.sword_type)
		{
			statsObject.SetActiveRecursively(true);			
		}				
		else
		{
			statsObject.SetActiveRecursively(false);			
		}
		
		hpTxt.text = dungeonManager.use.heartAmount.ToString();
		atTxt.text = dungeonManager.use.swordAmount.ToString();
		spTxt.text = dungeonManager.use.initiativeChance.ToString();
		
		if(_item.type == item_loot.TYPE.agil_type)
		{
			spTxt.color = new Color(120/255f, 255/255f, 0);
		}
		else if(_item.type == item_loot.TYPE.sword_type)
		{
			atTxt.color = new Color(120/255f, 255/255f, 0);
		}
		
		hpTxt.Commit();
		atTxt.Commit();
		spTxt.Commit();
	}
	
	public IEnumerator coClick()
	{			
		// The first left-button release after Start only sets fClick. After that, a release over
		// nothing, or over a collider whose name contains neither buttonSalvage nor buttonUse,
		// broadcasts cancel_rune, and isPressed blocks any repeat.
		bool fClick = false;
			while(true)
			{
						if(Input.GetMouseButtonUp(0) && !isPressed && !menuDeactivated && fClick)
					{						
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    					RaycastHit hit;	
					
						if (!Physics.Raycast(ray,Mathf.Infinity))
						{
							isPressed = true;
							Messenger.CoBroadcast("cancel_rune");
						}
						else
						{
							if (Physics.Raycast(ray, out hit, Mathf.Infinity))
							{		
								if(!hit.collider.name.Contains("buttonSalvage") && !hit.collider.name.Contains("buttonUse"))
								{
									Messenger.CoBroadcast("cancel_rune");
									isPressed = true;
								}							
							}	
						}						
					}						
				if(Input.GetMouseButtonUp(0) && !fClick)
				{
					fClick = true;
				}

				yield return 0;
			}		
	}
		
}
