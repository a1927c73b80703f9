/*
 * A trap that fires on its own 0.1 s after it is enabled; clicking it does nothing. It frees its
 * tile and keeps the game paused while its effects apply. It shows a skull at z -9 and takes 1 +
 * floor(tempDungeonNum × 0.25) hearts, so level 8 costs 3. It counts a fallen trap and an
 * achievement, poisons the hero on 40 of 101 rolls (0 to 39), lowers mood by one, then unpauses.
 */
using UnityEngine;
using System.Collections;

public class trap : baseObject {

	public void activatedFunc (){
	}
	private void Start (){}

	public override void OnEnable ()
	{
		StartCoroutine(coEnable());
	}

	private IEnumerator coEnable(){
		yield return new WaitForSeconds(0.1f);
		parentTile._contains = cellTile.CONTAINS.nothing;
		parentTile.filled = false;
		Messenger.Broadcast<bool>("gamePaused",true);
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["shade"]));
		//создаем эффект смерти
		Instantiate(res.fxs["skull"],new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y,-9),Quaternion.identity);
		
		//снимаем хп
		int val = 1 + Mathf.FloorToInt(gameState.Instance.tempDungeonNum*0.25f);
		dungeonManager.use.heartAmount-=val;
		
		gameState.Instance.trapsFallen++;
		achieveState.Instance.trap++;
		if(Random.Range(0,101) < 40) gameState.Instance.hScript.isPoisoned = true;

		guiController.use.createLootInfo(1,"badMood",this.gameObject.transform.position,"- ");
		gameState.Instance.moodButton.moodVal-=1;
		Messenger.Broadcast<bool>("gamePaused",false);
	}

	/**
	 * метод, вызываемый при нажатии на объект
	 */
	public override IEnumerator clicked (){
		yield return 0;
	}
}
