/*
 * Drives the main menu scene. Awake announces that the game has loaded and sets the menu state.
 * Start registers the static instance, fades out a black overlay, wires buttons to Messenger
 * messages, and hides buttons by platform. It also syncs the music icon, fills in profile stats
 * and shows Continue only when a saved-game flag is set. The game is paused from the start of
 * Start until about 2.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mainMenu : MonoBehaviour {
	public static mainMenu use;
	public glowButton musicBtn;
	[SerializeField]GameObject androidButton;
	[SerializeField]GameObject exitGameButton;
	[SerializeField]tk2dTextMesh dungeonNumText;
	[SerializeField]tk2dTextMesh monstersKilledText;
	[SerializeField]tk2dTextMesh chestOpenedText;
	[SerializeField]tk2dTextMesh versionText;
	public GameObject upgradeButton;
	[SerializeField]GameObject buttonFacebook;
	[SerializeField]GameObject loginFacebook;
	public GameObject buttonContinue;
	[SerializeField]glowButton btnCup;
	public tk2dTextMesh welcomText;
	public tk2dBaseSprite bgBlack;

	/// <summary>
	/// Whatever value is assigned, the label shows gameState's currentDungeonLevel, so assigning
	/// only triggers a refresh; the next two setters work the same way.
	/// </summary>
	public int dungeonNum{
		set{
			dungeonNumText.text = gameState.Instance.currentDungeonLevel.ToString();
			dungeonNumText.Commit();
		}
	}
	public int monstersKilledNum{
		set{
			monstersKilledText.text = gameState.Instance.monstersKilledNum.ToString();
			monstersKilledText.Commit();
		}
	}
	public int chestOpenedNum{
		set{
			chestOpenedText.text = gameState.Instance.chestOpenedNum.ToString()+"/100";
			chestOpenedText.Commit();
		}
	}
	/// <summary>
	/// Flips the mute flag and shows the icon for the new state. music_check below only syncs the
	/// icon to the current flag.
	/// </summary>
	private void musicHandler(){
		bool mutCheck = soundManager.Instance.mute;
		if(mutCheck){
			soundManager.Instance.mute = false;
			musicBtn.selfSprite.spriteId = musicBtn.selfSprite.GetSpriteIdByName("musicOn");
		}else{
			soundManager.Instance.mute = true;
			musicBtn.selfSprite.spriteId = musicBtn.selfSprite.GetSpriteIdByName("musicOff");
		}
	}
	
	private void music_check (){
		bool mutCheck = soundManager.Instance.mute;
		if(mutCheck){
			musicBtn.selfSprite.spriteId = musicBtn.selfSprite.GetSpriteIdByName("musicOff");
		}else{
			musicBtn.selfSprite.spriteId = musicBtn.selfSprite.GetSpriteIdByName("musicOn");
		}
	}
	
	public void SetGreetings(){
		welcomText.text= "^1Welcome back,\n^0"+gameState.Instance.userID;
		welcomText.Commit();
	}
	private IEnumerator toAndroid (){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dungelotFull");
		yield return 0;
	}
	void Awake (){
		Messenger.Broadcast("gameIsLoaded");
		gameState.Instance._gameState = gameState.GAMESTATE.menu;
	}
	/// <summary>
	/// A full version gets the "Full" label and the upgrade button is hidden; a free version gets
	/// "Free" and the button is shown. CheckVersion sets the same label but leaves the button
	/// alone.
	/// </summary>
	public void MakeUpdate(){
		if(gameState.Instance.checkForGameUpgrade()){
			versionText.text = "Full "+gameState.Instance.verNum.ToString()+"v";
			versionText.Commit();
			upgradeButton.gameObject.SetActiveRecursively(false);
		}else{
			versionText.text = "Free "+gameState.Instance.verNum.ToString()+"v";
			versionText.Commit();
			upgradeButton.gameObject.SetActiveRecursively(true);
		}
	}
	public void CheckVersion (){
		if(gameState.Instance.checkForGameUpgrade()){
			versionText.text = "Full "+gameState.Instance.verNum.ToString()+"v";
			versionText.Commit();
		}else{
			versionText.text = "Free "+gameState.Instance.verNum.ToString()+"v";
			versionText.Commit();
		}
	}
	private IEnumerator exitGame (){
		yield return 0;
		Application.Quit();
	}
	IEnumerator Start () {
		use = this;
		// The overlay starts fully opaque and stays that way through the 1.5 s wait, before its
		// alpha tween starts without being awaited.
		bgBlack.color = new Color(0,0,0,1);

		welcomText.text= "^1Welcome back,\n^0"+gameState.Instance.userID;
		welcomText.Commit();

		gameState.Instance.startState();
		Messenger.Broadcast<bool>("gamePaused",true);
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(tween.use.alpha(bgBlack,1,0,1));
		Messenger.CoAddListener("toChooseHeroMenu", toChooseHeroMenu);
		Messenger.CoAddListener("eraseProfileNotifier", eraseProfileNotifier);
		Messenger.AddListener("toTwitter",toTwitter);
		Messenger.AddListener("musicHandler",musicHandler);
		// Away from Android, the cup, upgrade and Facebook login buttons are hidden, and only
		// there is "toFacebook" wired. On Android the Facebook link button is hidden and
		// MakeUpdate decides on the upgrade button.
		if(Application.platform != RuntimePlatform.Android){
			btnCup.gameObject.SetActiveRecursively(false);
			upgradeButton.gameObject.SetActiveRecursively(false);
			loginFacebook.gameObject.SetActiveRecursively(false);
			Messenger.AddListener("toFacebook",toFacebook);
			CheckVersion();
		}else{
			buttonFacebook.gameObject.SetActiveRecursively(false);
			MakeUpdate();
		}


		//сбрасываем мьюзик профиль
		soundManager.Instance.playMusic(soundManager.MUSICROOM.menu);
		
		
		//проверяем все ли правильно со звуками
		music_check();

		loadProfile();
		
		// Only the value 1 shows Continue and routes "g_continue" to gameState's continue
		// coroutine. Any other value, including the default 0 when the key is unset, hides the
		// button.
		int check = PlayerPrefs.GetInt("continueGame",0);
		
		if(check == 1){
			buttonContinue.SetActiveRecursively(true);
			Messenger.CoAddListener("g_continue", gameState.Instance._continueGame);
		}else{
			buttonContinue.SetActiveRecursively(false);
		}		
		
		
		// Unpauses one second after setup, so about 2.5 s after Start began.
		yield return new WaitForSeconds(1);
		Messenger.Broadcast<bool>("gamePaused",false);
		yield return 0;
	}

	public void toTwitter (){
		Application.OpenURL("https://twitter.com/exampleDeveloper");
	}

	public void toFacebook(){
		Application.OpenURL("http://facebook.com/examplePage");
	}

	public void loadProfile(){
		dungeonNum = PlayerPrefs.GetInt("dungeonLevel",1);
		monstersKilledNum = PlayerPrefs.GetInt("monstersKilledNum",0);
	}
	/// <summary>
	/// Pauses, shows the hero, slides the camera found by the name "mainCamera" sideways, and
	/// unpauses only after the slide completes.
	/// </summary>
	private IEnumerator toChooseHeroMenu (){
		Transform camTransform = GameObject.Find("mainCamera").transform;
		Messenger.Broadcast<bool>("gamePaused",true);
		
		heroContainer.use.showHero();
		
		yield return StartCoroutine(tween.use.Slide(camTransform,640,0.2f,tween.SIDE.HOR));
		
		Messenger.Broadcast<bool>("gamePaused",false);
		yield return true;
	}
	
	/// <summary>
	/// Pauses and spawns the erase-profile note menu at (320, 480). This coroutine does not
	/// unpause.
	/// </summary>
	private IEnumerator eraseProfileNotifier(){
		Messenger.Broadcast<bool>("gamePaused",true);
		
		Instantiate(res.menus["noteMenu_eraseProfile"],new Vector3(320,480,0),Quaternion.identity);
		
		yield return true;
	}
}
