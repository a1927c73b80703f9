/*
 * Breakable pot: the first click breaks it, spawns a wreck effect, frees its tile and draws one
 * entry from a 24-entry loot table filled in Awake. Gold, sword, heart and antidot entries call
 * the tile's matching Add method, then activate and initialise the tile's container. A monster
 * entry spawns a monster barrel and makes the tile impassable, and "nothing" adds nothing. The pot
 * is then destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class pot:baseObject{

		public bool opened;
		
		List<string> contains=new List<string>();
		
		static Dictionary<string, int> rp;
	
		 public override void Awake() {
		
		
		// Repeated entries set the odds: 8 of 24 are nothing, 5 gold, 4 heart, 4 antidot, 2
		// monster and 1 sword, so a pot is empty one time in three.
		contains.Add("monster");
		contains.Add("gold");
		contains.Add("gold");
		contains.Add("gold");
		
		contains.Add("nothing");
		contains.Add("nothing");
		contains.Add("nothing");
		contains.Add("nothing");
		contains.Add("nothing");
		contains.Add("nothing");
		contains.Add("nothing");
		contains.Add("nothing");
		
		contains.Add("antidot");
		contains.Add("heart");
		contains.Add("sword");
		contains.Add("heart");
		contains.Add("heart");
		contains.Add("heart");
		
		contains.Add("monster");
		contains.Add("gold");
		
		contains.Add("gold");
		contains.Add("antidot");
		contains.Add("antidot");
		
		contains.Add("antidot");
		
		
		
		}
		 
		 public override IEnumerator clicked() {
		
		
		
		// isClicked and opened stop a repeat click from breaking the pot twice.
		if(isClicked || opened) yield break;
		if(isClicked==false) isClicked=true;
		
			
			breakPot();
			
			
			
		
		
		}
		
		public void breakPot() {
				opened=true;
				
				Instantiate(res.fxs["fx_wreck"], new Vector3(gameObject.transform.position.x,gameObject.transform.position.y+30,-8), Quaternion.identity);
				
				
				parentTile.filled=false;
				selfSprite.transform.position+=new Vector3(0,0,0.2f);
				
				// The int Range excludes its maximum, so the index runs from 0 to 23.
				int randomNum=UnityEngine.Random.Range(0,contains.Count);
				parentTile.filled=false;
				parentTile._contains=cellTile.CONTAINS.nothing;
				
				switch (contains[randomNum]) {
					case "gold": {
							parentTile.AddGold();
							parentTile.container.SetActiveRecursively(true);
							parentTile.container.GetComponent<baseObject>().baseINI(false);
							parentTile.container.GetComponent<baseObject>().isActive=true;
							break;
						}
						case "sword": {
							parentTile.AddSword();
							parentTile.container.SetActiveRecursively(true);
							parentTile.container.GetComponent<baseObject>().baseINI(false);
							parentTile.container.GetComponent<baseObject>().isActive=true;
							break;
						}
						case "heart": {
							parentTile.AddHeart();
							parentTile.container.SetActiveRecursively(true);
							parentTile.container.GetComponent<baseObject>().baseINI(false);
							parentTile.container.GetComponent<baseObject>().isActive=true;
							break;
						}
						case "antidot": {
							parentTile.AddAntidot();
							parentTile.container.SetActiveRecursively(true);
							parentTile.container.GetComponent<baseObject>().baseINI(false);
							parentTile.container.GetComponent<baseObject>().isActive=true;
							break;
						}
						// The tile is made impassable to pathfinding and monsterBlock is called
						// once the monster is initialised and its events are started.
						case "monster": {
							parentTile.AddMonsterBarrel();
							
							parentTile.container.SetActiveRecursively(true);
							parentTile.container.GetComponent<baseObject>().baseINI(true);
							
							parentTile.container.GetComponent<baseObject>().isActive=true;
							monster m=parentTile.container.GetComponent<monster>();		
							m.ShadowHandler(parentTile.id);
							parentTile.canPass=false;
							m._monsterEvents();
							parentTile.monsterBlock();
							
							
							
							gameObject.SetActiveRecursively(false);
							break;
						}
						case "nothing":
							break;
				}
				
				Destroy(gameObject);
		}
	}
