/*
 * A single MonoBehaviour carries out consumable item effects when Messenger events arrive from the
 * inventory menu. The targeted spells (curse, poison, ice prison, polymorph, move enemy, thunder
 * and fireball) follow one flow. Each first runs abilityScreenHandler to raise the active monsters
 * and show a prompt, then polls every frame for a mouse release. It raycasts through abilityCamera
 * and maps the hit collider's name to a dungeon tile. A successful cast changes the monster, sets
 * dungeonManager.use.magicUsed and decrements the item stack; every release, hit or miss, ends in
 * endAbility, which clears isUsingRune and restores the scene. The map, compass, lantern,
 * invisibility, boots, power and first strike items act at once, with no target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class runes : MonoBehaviour 
{
	public tk2dCamera mainCamera;
	public tk2dCamera abilityCamera;
	/// <summary>
	/// Mask for the targeting raycast; abilityScreenHandler moves tile objects to layer 15, so
	/// targets can only be hit if this mask includes that layer.
	/// </summary>
	public LayerMask abilityLayer;
	/// <summary>
	/// Set true on the click that resolves a targeted spell and reset by endAbility after 0.1 s;
	/// while it is true, targeted, power and first strike requests return at once. The isUsingRune
	/// message can also set it from outside.
	/// </summary>
	public bool isUsingRune;
	/// <summary>
	/// Assigned in Awake, so other scripts reach this component as runes.use.
	/// </summary>
	public static runes use;
	/// <summary>
	/// Set true by powerRune_type and firstStrikeRune_type just before the hero boost coroutine
	/// starts.
	/// </summary>
	public bool usingPowerBoost;
	public bool usingFirstStrike;
	/// <summary>
	/// Subscribes each item handler under its Messenger event name: the Co listeners take the
	/// coroutine handlers with the used inventory cell and menu, armor_type takes an int, and
	/// isUsingRune takes a plain bool method.
	/// </summary>
	void OnEnable()
	{
		Messenger.CoAddListener("endAbility", endAbility);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("angelBoots_type", angelBoots_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("icePrison_type", icePrison_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("fireball_type", fireballRune_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("firstStrike_type", firstStrikeRune_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("power_type", powerRune_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("thunder_type", thunder_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("moveEnemy_type", moveEnemy_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("polymorph_type", polymorph_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("invisibility_type", invisibility_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("poison_type", poison_type);
		Messenger.CoAddListener<btn_baseLoot,gui_useConsumableMenu>("curse_type", curse_type);
		Messenger.CoAddListener("compas_type", compas_type);
		Messenger.CoAddListener("lantern_type", lantern_type);
		Messenger.CoAddListener("treasureMap_type", treasureMap_type);
		Messenger.CoAddListener<int>("armor_type", armor_type);
		Messenger.AddListener<bool>("isUsingRune", boolRuneUse);
	}
	
	void OnDisable()
	{
		
	}
	
	void boolRuneUse(bool b)
	{
		isUsingRune = b;
	}
	
	void Awake()
	{
		use = this;
	
	}
	/// <summary>
	/// Curse: on a click at an opened monster tile without magic resistance, spawns a skull effect
	/// and adds 1 + floor(tempDungeonNum * 0.1) attack debuffs, e.g. dungeon 25 gives 1 + 2 = 3.
	/// </summary>
	IEnumerator curse_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		// A second request made while a cast is still being resolved returns without doing
		// anything.
		if(isUsingRune)
			 yield break; 

		// The handler yields one frame before raising the monsters, so polling starts no earlier
		// than the next frame.
		yield return StartCoroutine(abilityScreenHandler());
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		monster m=null;
		do
		{ 
			// Only the frame of a mouse release counts, and any release ends targeting, whether or
			// not a monster was hit.
			if (Input.GetMouseButtonUp(0))
			{ 
				isUsingRune=true;
				ray = abilityCamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit,Mathf.Infinity,abilityLayer))
				{
					// The second '_'-separated part of the collider name is used as the TileList
					// index.
					string[] words = hit.collider.name.Split('_');
					var tile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];
					// Only opened tiles holding a monster are valid targets; anything else falls
					// through to endAbility without using the item.
					if(tile!=null && tile._contains==cellTile.CONTAINS.monster && tile.opened)
					{
						m = tile.container.GetComponent<monster>();
						if(m.abilities==monster.ABILITIES.magicResistance)
						{
							// A resisted curse shows the resistance splash and falls through to
							// endAbility below, so the item is kept.
							StartCoroutine(guiController.use.showTextSplash(m.transform.position,"resistance"));
						}
						if(m!=null && m.abilities!=monster.ABILITIES.magicResistance)
						{
							Instantiate(res.fxs["skull"],new Vector3(m.transform.position.x,m.transform.position.y,-9f),Quaternion.identity);
							m.attackDebufs+=1+Mathf.FloorToInt((gameState.Instance.tempDungeonNum)*0.1f);
							dungeonManager.use.magicUsed=true;
							invCell.amount--;
							// endAbility is started, not awaited, so this coroutine ends now while
							// the cleanup runs over the next 0.1 s and the fade.
							StartCoroutine(endAbility());
							yield break;
						}
					}
				}
				// Miss or resisted target: the cast ends and invCell.amount is unchanged, but
				// endAbility still raises the scroll counters.
				StartCoroutine(endAbility());
				yield break; 
			}
			// Waits one frame between polls.
			yield return true;
		} while(true);
	}
	
	/// <summary>
	/// Same targeting flow as curse_type, but globalMagicAffect is also refused; on success the
	/// monster's state action is switched to poisonWrapper and run once immediately.
	/// </summary>
	IEnumerator poison_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		if(isUsingRune)
			yield break; 
		
		yield return StartCoroutine(abilityScreenHandler());
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		monster m=null;
		do
		{ 
			if (Input.GetMouseButtonUp(0))
			{ 
				isUsingRune=true;
				ray = abilityCamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit,Mathf.Infinity,abilityLayer))
				{
					string[] words = hit.collider.name.Split('_');
					var tile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];
					if(tile!=null && tile._contains==cellTile.CONTAINS.monster && tile.opened)
					{
						m = tile.container.GetComponent<monster>();
						if(m.abilities==monster.ABILITIES.magicResistance || m.globalMagicAffect)
						{
							StartCoroutine(guiController.use.showTextSplash(m.transform.position,"resistance"));
						}
						else if(m!=null && m.abilities!=monster.ABILITIES.magicResistance)
						{
							Instantiate(res.fxs["skull"],new Vector3(m.transform.position.x,m.transform.position.y,-9f),Quaternion.identity);
							// Assigning before calling leaves poisonWrapper as the monster's
							// current state action after this call.
							m.monster_stateActions = m.poisonWrapper;
							m.monster_stateActions();
							dungeonManager.use.magicUsed=true;
							invCell.amount--;
							StartCoroutine(endAbility());
							yield break;
						}
					}
				}
				StartCoroutine(endAbility());
				yield break; 
			}
			yield return true;
		} while(true);
	}
	/// <summary>
	/// Shared finish for every targeted path and the message of the same name. It waits 0.1 s
	/// before clearing isUsingRune, so new targeted requests are still refused in that window. It
	/// then broadcasts cancel_rune, counts a scroll in game and achievement state, and waits for
	/// abilityScreenHandlerOff.
	/// </summary>
	public IEnumerator endAbility()
	{
		yield return new WaitForSeconds(0.1f);
		isUsingRune=false;
		Messenger.CoBroadcast("cancel_rune");
		gameState.Instance.scrollsUsed++;
		achieveState.Instance.scrolls++;
		yield return StartCoroutine(abilityScreenHandlerOff());
	}
	/// <summary>
	/// Recomputes the attack of every non-null active monster through calcAtt, as checkArmor does,
	/// but as a coroutine for the armor_type message.
	/// </summary>
	IEnumerator armor_type(int val)
	{
		foreach(monster m in dungeonManager.use.activeMobs.Values)
		{
			if(m!=null)
			{
				m.calcAtt();
			}
		}
		
		yield return 0;
	}

	public void checkArmor()
	{
		foreach (monster m in dungeonManager.use.activeMobs.Values)
		{
			if(m!=null)
			{
				m.calcAtt();
			}
			
		}		
	}

	/// <summary>
	/// Marks each unopened chest and loot bag tile with sprite 22 or 23 from sprDatas[5], placed at
	/// the tile's x and y with z 5.5 and faded in from fully transparent.
	/// </summary>
	IEnumerator treasureMap_type()
	{
		GameObject sprObjPrefab = Resources.Load("sprObj") as GameObject;
		GameObject o=null;
		foreach(cellTile tile in dungeonGenerator.use.cellTilesList)
		{
			if(tile._contains==cellTile.CONTAINS.chest)
			{
				// A set iconSpriteObj means the tile is already marked by some item, which keeps
				// repeated uses from stacking icons.
				if(tile.opened==false && tile.iconSpriteObj==null)
				{
					o = Instantiate(sprObjPrefab,new Vector3(tile.selfObject.transform.position.x,
						                                         tile.selfObject.transform.position.y,
						                                         5.5f),Quaternion.identity) as GameObject;
					tk2dSprite spr = o.GetComponent<tk2dSprite>();
					spr.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5],22);
					spr.scale = new Vector3(1,1,1);
					spr.color = new Color(0,0,0,0);
					StartCoroutine(tween.use.alpha(spr,0.7f,0.3f));
					tile.iconSpriteObj = o;
				}
			}
			else if(tile._contains==cellTile.CONTAINS.lootBag)
			{
				if(tile.opened==false && tile.iconSpriteObj==null)
				{
					o = Instantiate(sprObjPrefab,new Vector3(tile.selfObject.transform.position.x,
						                                         tile.selfObject.transform.position.y,
						                                         5.5f),Quaternion.identity) as GameObject;
					tk2dSprite spr = o.GetComponent<tk2dSprite>();
					spr.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5],23);
					spr.scale = new Vector3(1,1,1);
					spr.color = new Color(0,0,0,0);
					StartCoroutine(tween.use.alpha(spr,0.7f,0.3f));
					tile.iconSpriteObj = o;
				}
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// Places a masterKeyNormal icon on the unopened tile of each living, non-ranged monster with
	/// hasKey, skipping tiles that already have an icon.
	/// </summary>
	IEnumerator compas_type()
	{
		GameObject sprObjPrefab = Resources.Load("sprObj") as GameObject;
		GameObject o=null;
		foreach(monster m in dungeonManager.use.allMobs)
		{
			if(!m.isPerished && !m.parentTile.opened && m.weaponType!=monster.WEAPONTYPE.ranged 
			   && m.hasKey && m.parentTile.iconSpriteObj==null)
			{
				o = Instantiate(sprObjPrefab,new Vector3(m.parentTile.selfObject.transform.position.x,
				                                         m.parentTile.selfObject.transform.position.y,
				                                         5.5f),Quaternion.identity) as GameObject;
				tk2dSprite spr = o.GetComponent<tk2dSprite>();
				spr.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[3],0);
				spr.spriteId = spr.GetSpriteIdByName("masterKeyNormal");
				spr.scale = new Vector3(1,1,1);
				spr.color = new Color(1,1,1,0);
				StartCoroutine(tween.use.alpha(spr,1f,0.3f));
				m.parentTile.iconSpriteObj = o;
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// Sets haveLantern on the dungeon manager, then marks each unopened trap tile with a skull
	/// icon scaled 1.3, skipping tiles that already have an icon.
	/// </summary>
	IEnumerator lantern_type()
	{
		GameObject sprObjPrefab = Resources.Load("sprObj") as GameObject;
		GameObject o=null;
		dungeonManager.use.haveLantern=true;
		foreach(cellTile tile in dungeonGenerator.use.cellTilesList)
		{
			if(tile._contains==cellTile.CONTAINS.trap)
			{
				if(tile.opened==false && tile.iconSpriteObj==null)
				{
					o = Instantiate(sprObjPrefab,new Vector3(tile.selfObject.transform.position.x,
						                                         tile.selfObject.transform.position.y,
						                                         5.5f),Quaternion.identity) as GameObject;
					tk2dSprite spr = o.GetComponent<tk2dSprite>();
					spr.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5],0);
					spr.spriteId = spr.GetSpriteIdByName("skull");
					spr.scale = new Vector3(1.3f,1.3f,1.3f);
					spr.color = new Color(0,0,0,0);
					StartCoroutine(tween.use.alpha(spr,1f,0.3f));
					tile.iconSpriteObj = o;
				}
			}
		}
		yield return 0;
	}
	/// <summary>
	/// Untargeted and not checked against isUsingRune: uses one item and updates the achievement at
	/// once, waits for endAbility to finish, then sets heroInvisible on every monster and calls
	/// deblock on each active one.
	/// </summary>
	IEnumerator invisibility_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{	
		invCell.amount--;
		achieveState.Instance.updateAchieve(1,1f,"grp.Excuse");
		yield return StartCoroutine(endAbility());
		foreach (monster m in dungeonManager.use.allMobs) 
		{
			m.heroInvisible = true;	
		}
		foreach (monster m in dungeonManager.use.activeMobs.Values)
		{
			m.deblock();
		}
	}

	/// <summary>
	/// Uses one item, waits for endAbility to finish, then broadcasts menu_dungeonPassed.
	/// </summary>
	IEnumerator angelBoots_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		invCell.amount--;
		yield return StartCoroutine(endAbility());
		Messenger.CoBroadcast("menu_dungeonPassed");
	}

	/// <summary>
	/// Same flow as poison_type, but switches the state action to freezeWrapper and counts
	/// freezeTOTAL; no effect prefab is spawned here.
	/// </summary>
	IEnumerator icePrison_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		if(isUsingRune)
			 yield break; 

		yield return StartCoroutine(abilityScreenHandler());

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		monster m=null;

		do
		{ 
			if (Input.GetMouseButtonUp(0))
			{ 
				isUsingRune=true;
				ray = abilityCamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit,Mathf.Infinity,abilityLayer))
				{
					string[] words = hit.collider.name.Split('_');
					var tile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];
					if(tile!=null && tile._contains==cellTile.CONTAINS.monster && tile.opened)
					{
						m = tile.container.GetComponent<monster>();
						if(m.abilities==monster.ABILITIES.magicResistance || m.globalMagicAffect)
						{
							StartCoroutine(guiController.use.showTextSplash(m.transform.position,"resistance"));
						}
						else if(m!=null && m.abilities!=monster.ABILITIES.magicResistance)
						{
							m.monster_stateActions = m.freezeWrapper;
							m.monster_stateActions();
							achieveState.Instance.freezeTOTAL++;
							dungeonManager.use.magicUsed=true;
							invCell.amount--;
							StartCoroutine(endAbility());
							yield break;
						}
					}
				}
				StartCoroutine(endAbility());
				yield break; 
			}
			yield return true;
		} while(true);
	}

	/// <summary>
	/// Resistant monsters, sheep and bosses get the resistance splash; any other monster is turned
	/// by Polymorph and counted in polymophTOTAL. Unlike poison and ice, globalMagicAffect does not
	/// block this spell.
	/// </summary>
	IEnumerator polymorph_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{

		if(isUsingRune)
			yield break; 
		
		yield return StartCoroutine(abilityScreenHandler());
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		monster m=null;
		
		do
		{ 
			if (Input.GetMouseButtonUp(0))
			{ 
				isUsingRune=true;
				ray = abilityCamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit,Mathf.Infinity,abilityLayer))
				{
					string[] words = hit.collider.name.Split('_');
					var tile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];
					if(tile!=null && tile._contains==cellTile.CONTAINS.monster && tile.opened)
					{
						m = tile.container.GetComponent<monster>();
						if(m!=null)
						{
							if(m.abilities==monster.ABILITIES.magicResistance || 
							   m.monsterName==monster.MONSTERNAME.sheep || m.monsterName==monster.MONSTERNAME.boss)
							{
								StartCoroutine(guiController.use.showTextSplash(m.transform.position,"resistance"));
							}
							else	
							{
								m.Polymorph();
								dungeonManager.use.magicUsed=true;
								achieveState.Instance.polymophTOTAL++;
								invCell.amount--;
								StartCoroutine(endAbility());
								yield break;
							}
							
						}
					}
				}
				StartCoroutine(endAbility());
				yield break; 
			}
			yield return true;
		} while(true);
	}

	/// <summary>
	/// Sends the clicked monster to a random open tile; arena monsters are treated like resistant
	/// ones.
	/// </summary>
	IEnumerator moveEnemy_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		if(isUsingRune)
			 yield break; 

		yield return StartCoroutine(abilityScreenHandler());
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		monster m=null;
		do
		{ 
			if (Input.GetMouseButtonUp(0))
			{ 
				isUsingRune=true;
				ray = abilityCamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit,Mathf.Infinity,abilityLayer))
				{
					string[] words = hit.collider.name.Split('_');
					var tile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];
					if(tile!=null && tile._contains==cellTile.CONTAINS.monster && tile.opened)
					{
						m = tile.container.GetComponent<monster>();
						if(m.abilities==monster.ABILITIES.magicResistance || m.isArena)
						{
							StartCoroutine(guiController.use.showTextSplash(m.transform.position,"resistance"));
						}
						else if(m!=null && m.abilities!=monster.ABILITIES.magicResistance && !m.isArena)
						{
							var tempTiles = playerManager.use.openTilesList;
							// With no open tile to move to, the cast ends without using the item.
							if(tempTiles.Count <= 0) { StartCoroutine(endAbility()); yield break; }
							teleport(m, tempTiles);
							dungeonManager.use.magicUsed=true;
							invCell.amount--;
							StartCoroutine(endAbility());
							yield break;
						}
					}
				}
				StartCoroutine(endAbility());
				yield break; 
			}
			yield return true;
		} while(true);
	}
	
	/// <summary>
	/// Picks an index in [0, Count), since Unity's int Random.Range excludes the upper bound, and
	/// moves the monster there. It then removes that index from playerManager.use.openTilesList so
	/// no later teleport reuses the tile. tempTiles must be that same list, as moveEnemy_type
	/// passes, and must not be empty.
	/// </summary>
	public void teleport(monster m, List<cellTile> tempTiles) {
		int tempIndex = UnityEngine.Random.Range(0,tempTiles.Count);
		cellTile tileToChange = tempTiles[tempIndex];
		m.ChangePosition(tileToChange);
		playerManager.use.openTilesList.RemoveAt(tempIndex);
	}
	
	/// <summary>
	/// Thunder halves the clicked monster's hp, then chains damage to every other non-resistant
	/// active monster based on the hp the target has left.
	/// </summary>
	IEnumerator thunder_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		if(isUsingRune)
			yield break; 

		yield return StartCoroutine(abilityScreenHandler());
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		monster m=null;
		do
		{ 
			if (Input.GetMouseButtonUp(0))
			{ 
				isUsingRune=true;
				ray = abilityCamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit,Mathf.Infinity,abilityLayer))
				{
					string[] words = hit.collider.name.Split('_');
					var tile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];
					if(tile!=null && tile._contains==cellTile.CONTAINS.monster && tile.opened)
					{
						m = tile.container.GetComponent<monster>();
						// A resistant target still gets the splash and the thunder effect and
						// still seeds the chain below, but its hp is not reduced.
						if(m.abilities==monster.ABILITIES.magicResistance)
						{
							StartCoroutine(guiController.use.showTextSplash(m.transform.position,"resistance"));
						}
						if(m!=null)
						{
							Instantiate(res.fxs["fx_thunder"],new Vector3(m.transform.position.x,m.transform.position.y,-9f),Quaternion.identity);
							// Damage is half the hp rounded up: a 15 hp target takes 8 and keeps
							// 7.
							int totalDamage = Mathf.CeilToInt(m.hp*0.5f);
							if(m.abilities!=monster.ABILITIES.magicResistance)
							{
									m.hp-=totalDamage;
									guiController.use.StartCoroutine(guiController.use.showDamage(m.transform.position,totalDamage));
							}
							// Works on a copy, so removing the target by its cellID leaves
							// dungeonManager's dictionary unchanged.
							Dictionary<int,monster> tempDict = new Dictionary<int,monster>(dungeonManager.use.activeMobs);
							tempDict.Remove(m.cellID);
							// Each other hit deals ceil(remaining target hp * share), where the
							// share starts at 0.4 and drops by 0.1 per hit to a floor of 0.15.
							// With 7 hp left the hits are 3, 3, 2, 2, then 2 each, in the copy's
							// enumeration order. Resistant monsters are skipped and do not lower
							// the share.
							float atVal = 0.4f;
							foreach(monster _m in tempDict.Values)
							{
								if(_m.abilities!=monster.ABILITIES.magicResistance)
								{
									totalDamage = Mathf.CeilToInt(m.hp*atVal);
									atVal-=0.1f;
									atVal = Mathf.Clamp(atVal,0.15f,0.5f);
									_m.hp-=totalDamage;
									guiController.use.StartCoroutine(guiController.use.showDamage(_m.transform.position,totalDamage));
									Instantiate(res.fxs["fx_thunder"],new Vector3(_m.transform.position.x,_m.transform.position.y,-9f),Quaternion.identity);
								}
							}
							dungeonManager.use.magicUsed=true;
							invCell.amount--;
							StartCoroutine(endAbility());
							yield break;
						}
					}
				}
				StartCoroutine(endAbility());
				yield break; 
			}
			yield return true;
		} while(true);
	}

	/// <summary>
	/// Deals the item's damageValue plus floor(tempDungeonNum * 0.35) to one non-resistant monster,
	/// e.g. damageValue 10 in dungeon 7 gives 10 + 2 = 12.
	/// </summary>
	IEnumerator fireballRune_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		if(isUsingRune)
			yield break; 

		yield return StartCoroutine(abilityScreenHandler());
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		monster m=null;
		do
		{ 
			if (Input.GetMouseButtonUp(0))
			{ 
				isUsingRune=true;
				ray = abilityCamera.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit,Mathf.Infinity,abilityLayer))
				{
					string[] words = hit.collider.name.Split('_');
					var tile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];
					if(tile!=null && tile._contains==cellTile.CONTAINS.monster && tile.opened)
					{
						m = tile.container.GetComponent<monster>();
						if(m.abilities==monster.ABILITIES.magicResistance)
						{
							StartCoroutine(guiController.use.showTextSplash(m.transform.position,"resistance"));
						}
						if(m!=null && m.abilities!=monster.ABILITIES.magicResistance)
						{
							Instantiate(res.fxs["fx_fireAOE"],new Vector3(m.transform.position.x,m.transform.position.y,-9f),Quaternion.identity);
							int totalDamage = invCell._item.damageValue+Mathf.FloorToInt(gameState.Instance.tempDungeonNum*0.35f);
							m.hp-=totalDamage;
							guiController.use.StartCoroutine(guiController.use.showDamage(m.transform.position,totalDamage));
							invCell.amount--;
							dungeonManager.use.magicUsed=true;
							achieveState.Instance.fireballTOTAL++;
							StartCoroutine(endAbility());
							yield break;
						}
					}
				}
				StartCoroutine(endAbility());
				yield break; 
			}
			yield return true;
		} while(true);
	}

	/// <summary>
	/// Untargeted: firstStrikeBoost is started on the hero script, so it runs on that object rather
	/// than this one. The item is used up and the rune ends through endAbility, which also counts
	/// it as a scroll.
	/// </summary>
	IEnumerator firstStrikeRune_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		if(isUsingRune)
			yield break; 

		usingFirstStrike=true;
		gameState.Instance.hScript.StartCoroutine(gameState.Instance.hScript.firstStrikeBoost());
		invCell.amount--;
		dungeonManager.use.magicUsed=true;
		StartCoroutine(endAbility());
		yield break;
	}
	
	/// <summary>
	/// Same as firstStrikeRune_type, but sets usingPowerBoost and starts the hero's powerBoost.
	/// </summary>
	IEnumerator powerRune_type(btn_baseLoot invCell,gui_useConsumableMenu _guiMenu)
	{
		if(isUsingRune)
			yield break; 
		usingPowerBoost=true;
		gameState.Instance.hScript.StartCoroutine(gameState.Instance.hScript.powerBoost());
		dungeonManager.use.magicUsed=true;
		invCell.amount--;
		StartCoroutine(endAbility());
		yield break;
	}
	
	/// <summary>
	/// Has the shape of a tk2d animation-complete callback: it clears the sprite's completion
	/// delegate, then destroys its GameObject.
	/// </summary>
	void DestroyExplosion(tk2dAnimatedSprite sprite, int clipId)
	{
		sprite.animationCompleteDelegate = null;
		Destroy(sprite.gameObject);
	}
	
	/// <summary>
	/// Undoes abilityScreenHandler. It fades blackBg to alpha 0 over 0.05 s and broadcasts the
	/// prompt's removal only when a destroy_castInformer listener exists. Each monster still in
	/// activeMobs then goes back to temp_pos, its stats to z -8 and its tile tree to layer 0.
	/// </summary>
	IEnumerator abilityScreenHandlerOff()
	{
		StopCoroutine("tween.use.alpha");
		yield return StartCoroutine(tween.use.alpha(dungeonManager.use.blackBg,0f,0.05f));
		if(Messenger.eventTable.ContainsKey("destroy_castInformer"))
			Messenger.Broadcast("destroy_castInformer","castInformer");
		foreach (monster m in dungeonManager.use.activeMobs.Values)
		{
			m.selfTransform.position = m.temp_pos;
			m.mStats.position = new Vector3(m.mStats.position.x,m.mStats.position.y,-8);
			changeLayer(m.parentTile.selfObject,0);
		}
		yield return true;
	}
	
	/// <summary>
	/// Shows the blinking "Choose enemy to cast" prompt, brings each active monster to z 0 and its
	/// stats to z -9.5, and moves its tile's object tree to layer 15 for the targeting raycast.
	/// </summary>
	IEnumerator abilityScreenHandler()
	{
		yield return true;
		tween.use.showText("Choose enemy to cast","castInformer",new Vector3(320f,20f,1f),tween.TEXTSHOW_MODE.blink);
		foreach(monster m in dungeonManager.use.activeMobs.Values)
		{
			m.selfTransform.position = new Vector3(m.selfTransform.position.x,m.selfTransform.position.y,0);
			m.mStats.position = new Vector3(m.mStats.position.x,m.mStats.position.y,-9.5f);
			changeLayer(m.parentTile.selfObject,15);
		} 
	}
	/// <summary>
	/// Recursively sets g and all its descendants to layerVal; each child is set once here and
	/// again inside its own call.
	/// </summary>
	void changeLayer(GameObject g,int layerVal)
	{
		g.layer = layerVal;
		foreach(Transform c in g.transform)
		{
			c.gameObject.layer = layerVal;
			changeLayer(c.gameObject,layerVal);
		}
	}
}
