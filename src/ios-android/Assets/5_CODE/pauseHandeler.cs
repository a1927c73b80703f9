using UnityEngine;
using System.Collections;

//the prefabs/loadHandler notice: pauses the game while it is up
public class pauseHandeler : MonoBehaviour {
	public tk2dTextMesh messageText;

	void Awake(){
		gameState.Instance.tempPauseHandler = this;
		Messenger.Broadcast<bool>("gamePaused", true);
	}

	public IEnumerator prepareToClose(string message){
		messageText.text = message;
		messageText.Commit();
		yield return new WaitForSeconds(1.5f);
		gameState.Instance.closePauseHandeler();
		Destroy(gameObject);
	}
}
