/*
 * Shows arena rewards and applies them as soon as it starts: hearts equal to the dungeon number,
 * five coins per dungeon, and one attack point. A quitArena message slides the menu away, bumps
 * masterArena and hands control back to dungeonManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class arenaFinishedMenu : MonoBehaviour {
	[SerializeField]
	private tk2dTextMesh atNumT;
	[SerializeField]
	tk2dTextMesh heartNumT;
	[SerializeField]
	tk2dTextMesh coinNumT;

	[SerializeField]
	GameObject menu;

	public void OnEnable() {
        Messenger.CoAddListener("quitArena", menuExit);
    }

	public void OnDisable() {
        Messenger.CoRemoveListener("quitArena", menuExit);
    }

    IEnumerator Start() {
    	int at = 1;
    	// Example: dungeon 12 gives 12 hearts and 60 coins.
    	int hp = 1 * gameState.Instance.tempDungeonNum;
		int coins = gameState.Instance.tempDungeonNum * 5;

		heartNumT.text = hp.ToString();
		heartNumT.Commit();

    	atNumT.text = at.ToString();
		atNumT.Commit();

		coinNumT.text = coins.ToString();
		coinNumT.Commit();

		Instantiate(res.tempObjects["particle"], new Vector3(transform.position.x, transform.position.y + 300, -8), Quaternion.identity);

		menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);

		guiController.use.createCurrencyInformer(coins, "coins");
		dungeonManager.use.heartAmount += hp;
		dungeonManager.use.baseAt += at;

		yield return 0;
    }
    private IEnumerator menuExit() {
		gameState.Instance.masterArena++;
		yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y, transform.position.y + 600, 0.05f, tween.SIDE.VERT));

		// The quit routine runs on dungeonManager so it continues after this menu is destroyed.
		dungeonManager.use.StartCoroutine(dungeonManager.use.quitArena ());

		Destroy(this.gameObject);
		yield return 0;
    }
}
