using UnityEngine;
using System.Collections;

//the notice that gameState.failedToLogFacebook closes: shows the message, then unpauses the game
public class pauseHandeler : MonoBehaviour {
	public tk2dTextMesh messageText;

	/// <summary>
	/// Shows the message for 1.5 seconds, then closes the notice.
	/// </summary>
	public IEnumerator prepareToClose(string message){
		messageText.text = message;
		messageText.Commit();
		yield return new WaitForSeconds(1.5f);
		// gameState is told before the object goes, and only after the wait has passed.
		gameState.Instance.closePauseHandeler();
		Destroy(gameObject);
	}
}
