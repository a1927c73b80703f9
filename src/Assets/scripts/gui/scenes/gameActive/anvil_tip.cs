/*
 * Shows the anvil tutorial panel; when the "anvilTip_close" message arrives it clears the anvil
 * tutorial flag, slides the panel 1200 units up, lets the anvil mini-game run again and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class anvil_tip : MonoBehaviour {

	[SerializeField] private GameObject menu;

	IEnumerator Start()
	{
		yield return 0;
		menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
	}

	void OnEnable()
	{
		menu.name = "anvil_tip";
		Messenger.CoAddListener("anvilTip_close", closeMenu);
	}
	
	void OnDisable()
	{
		Messenger.CoRemoveListener("anvilTip_close", closeMenu);
	}

	IEnumerator closeMenu()
	{
		PlayerPrefs.SetInt("anvilTutorFlash", 0);
		
		yield return StartCoroutine (tween.use.Slide (menu.transform, transform.position.y, transform.position.y + 1200, 0.05f, tween.SIDE.VERT));		
		
		// The mini-game stays blocked and paused until the slide-out has finished.
		anvil_miniGame.use.btn.additionalBlock = false;
		anvil_miniGame.use.paused = false;
		
		Destroy(gameObject);
	}
}
