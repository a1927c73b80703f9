/*
 * Arena entrance object. The first click plays two sounds, pauses the game and opens an arena
 * menu, and the menu and this pit each keep a reference to the other. When the "arenaEntrance"
 * message arrives, the pit that opened a menu waits for it to exit, starts
 * dungeonManager.showArena, clears its tile and destroys itself.
 */
using UnityEngine;
using System.Collections;

	public class monsterPit:baseObject {

	public bool opened;
	
	arenaMenu script;

	public override void OnEnable()
		{		
		Messenger.CoAddListener("arenaEntrance", showArena);
		}
	
	public void OnDisable()
		{
		Messenger.CoRemoveListener("arenaEntrance", showArena);
		}
	
	
	
	public override IEnumerator clicked() {
		yield return 0;
		if(opened) yield break;
		
		opened=true;
		
		StartCoroutine(soundManager.Instance.playSound(res.music["horn"]));
		
		// Runs on dungeonGenerator rather than on this object, so it is not stopped when the pit
		// is destroyed, unlike the horn.
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
	
		GameObject o=Object.Instantiate(res.menus["arenaMenu"],new Vector3(320,480,0),Quaternion.identity) as GameObject;
		Messenger.Broadcast<bool>("gamePaused",true);
		o.GetComponent<arenaMenu>().script=this;
		script=o.GetComponent<arenaMenu>();
	
	}
	
	IEnumerator showArena() {
		// Every enabled pit hears the broadcast; only the pit whose click set script goes on.
		if(script==null) yield break;
		yield return StartCoroutine(script.menuExit());
		Messenger.Broadcast<bool>("gamePaused",true);
		dungeonManager.use.StartCoroutine(dungeonManager.use.showArena());
		yield return new WaitForSeconds(0.2f);
		parentTile._contains=cellTile.CONTAINS.nothing;
		parentTile.filled=false;
		Destroy(gameObject);
		yield return 0;
		
	}
}
