/*
 * An arena menu overlay. On enable it pushes every active monster to depth 6. On the menuExit
 * message it restores them to -8, slides the menu out, marks the owning pit closed and unpauses
 * the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class arenaMenu : MonoBehaviour {
    [SerializeField]
    GameObject menu;
	
	public monsterPit script;

	public void OnEnable() {
		foreach(monster m in (dungeonManager.use.activeMobs.Values)) {
			m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 6);
		}

        Messenger.CoAddListener("menuExit", menuExit);
    }
    public void OnDisable() {
        Messenger.CoRemoveListener("menuExit", menuExit);
    }

    public IEnumerator menuExit() {
    	foreach(monster m in (dungeonManager.use.activeMobs.Values)) {
			m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, -8);
		}

		yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y, transform.position.y + 600, 0.05f, tween.SIDE.VERT));
		// Clearing opened lets the pit open this menu again.
		script.opened = false;
		Messenger.Broadcast<bool>("gamePaused", false);
		Destroy(this.gameObject);

		yield return 0;
    }
}
