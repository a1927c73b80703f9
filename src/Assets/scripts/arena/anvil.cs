/*
 * Once clicked, an anvil broadcasts gamePaused, opens the anvil mini-game menu, empties its tile
 * and destroys itself; isClicked blocks a second run.
 */
using UnityEngine;
using System.Collections;

public class anvil : baseObject {

	public override IEnumerator clicked (){
		yield return 0;
		if(isClicked) yield break;
		isClicked = true;
		Messenger.Broadcast<bool>("gamePaused", true);
		Instantiate(res.menus["miniGame_anvil"], new Vector3(0, 0, -5), Quaternion.identity);
		parentTile._contains = cellTile.CONTAINS.nothing;
		parentTile.filled = false;
		Destroy(gameObject);
	}
}
