/*
 * A click opens the weapon upgrade menu and pauses the game; opened is cleared again within that
 * call, so later clicks open it again. close frees the tile and deactivates the shop.
 */
using UnityEngine;
using System.Collections;

public class shopScript : baseObject
{
	public bool opened;

	public override IEnumerator clicked(){
		yield return 0;
		if(opened) yield break;
		opened = true;
		Instantiate(res.menus["menu_weaponUpgrade"],new Vector3(320,480,0),Quaternion.identity);
		Messenger.Broadcast("gamePaused",true);
		opened = false;
	}	
	public void close(){
		parentTile.filled=false;
		parentTile.opened=true;
		gameObject.SetActiveRecursively(false);
	}

}
