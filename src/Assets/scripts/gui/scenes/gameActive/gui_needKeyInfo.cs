/*
 * Key notice menu. One frame after Start it moves every active monster to z = 6 and broadcasts a
 * game pause. On "keyInfoGui" it moves them back to z = -8, slides the menu 600 units up, unpauses
 * and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gui_needKeyInfo : MonoBehaviour {
		
	[SerializeField] private GameObject proceedButton;
	[SerializeField] private GameObject menu;
	
	void OnEnable()
	{
	 	gameObject.name = "keyNoteMenu";
		Messenger.CoAddListener("keyInfoGui", keyInfoGui);
	}

	void OnDisable()
	{
		Messenger.CoRemoveListener("keyInfoGui", keyInfoGui);
	}

	IEnumerator keyInfoGui()
	{
		foreach (monster m in dungeonManager.use.activeMobs.Values)
				m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, -8);
		yield return StartCoroutine (tween.use.Slide (menu.transform, transform.position.y, transform.position.y + 600, 0.05f, tween.SIDE.VERT));
		Messenger.Broadcast<bool>("gamePaused", false);
		Destroy(gameObject);		
	}

	IEnumerator Start()
	{
		yield return 0;
		foreach (monster m in dungeonManager.use.activeMobs.Values)
				m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 6);
		Messenger.Broadcast<bool>("gamePaused", true);
		menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
	}

	
}
