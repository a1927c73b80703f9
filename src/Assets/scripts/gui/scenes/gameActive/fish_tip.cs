/*
 * Fishing tutorial panel: Start slides the menu from 1200 down to 400 units above this object, and
 * the "fishTip_close" message clears the fishing tutorial flag, slides it back up, releases the
 * fishing mini-game's block and pause, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class fish_tip : MonoBehaviour {

	[SerializeField] private GameObject menu;

	IEnumerator Start()
	{
		yield return StartCoroutine (tween.use.Slide (menu.transform, transform.position.y + 1200, transform.position.y + 400, 0.05f, tween.SIDE.VERT));		
	}

	void OnEnable()
	{
		menu.name = "fish_tip";
		Messenger.CoAddListener("fishTip_close", closeMenu);
	}
	
	void OnDisable()
	{
		Messenger.CoRemoveListener("fishTip_close", closeMenu);
	}

	IEnumerator closeMenu()
	{
		PlayerPrefs.SetInt("fishTutorFlash", 0);
		
		yield return StartCoroutine (tween.use.Slide (menu.transform, transform.position.y, transform.position.y + 1200, 0.05f, tween.SIDE.VERT));		
		
		fishing_miniGame.use.btn.additionalBlock = false;
		fishing_miniGame.use.paused = false;
		
		Destroy(gameObject);
	}
}
