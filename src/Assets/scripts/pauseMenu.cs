/*
 * Pause overlay driven by Messenger events registered in OnEnable. Opening pushes monsters back in
 * depth, pauses the game, shows the menu, blinks the title, and shows the coin count and mute
 * state. Returning restores monster depth, stops the blink and unpauses after 0.1 s. Exiting is
 * asked through a notify dialog; on exit the screen fades to black, game state is cleared and
 * level index 1 loads.
 */
using System.Collections;
using UnityEngine;

public class pauseMenu:MonoBehaviour
{
    [SerializeField]
    private GameObject menu;
    [SerializeField]
    private tk2dTextMesh pauseText;
    [SerializeField]
    private tk2dTextMesh dungeonText;
    [SerializeField]
    private tk2dTextMesh coinText;
    [SerializeField]
    public glowButton btnEnd, musicBtn, continueBtn;
    private IEnumerator blink;
	
	void OnEnable()
	{
		Messenger.AddListener("pauseMenu", pauseMenuHandler);
        Messenger.AddListener("exitNotify", exitNotify);
        Messenger.CoAddListener("returnToGame", returnToGame);
        Messenger.CoAddListener("exitGame", exitGame);
        Messenger.AddListener("musicHandler", musicHandler);
	}
	
	void Start()
	{
		// Example: dungeon number 3 gives "DUNGEON\n-3-"; Commit rebuilds the tk2d text mesh so
		// the change shows.
		dungeonText.text = "DUNGEON\n-" + gameState.Instance.tempDungeonNum + "-";
        dungeonText.Commit();
	}
	

    IEnumerator exitGame()
    {
        // The overlay starts fully transparent, so the 0.6 s fade to opaque begins from zero; the
        // data is cleared and the level loads only after the fade ends.
        dungeonManager.use.blackBg.color = new Color(0, 0, 0, 0);
        Messenger.Broadcast<bool>("gamePaused", true);
        yield return StartCoroutine(tween.use.alpha(dungeonManager.use.blackBg, 1, 0.6f));
        gameState.Instance.audioPool.Clear();
        gameState.Instance.ClearData();
        Application.LoadLevel(1);
    }
	
	void musicHandler()
	{
		bool tempMute=soundManager.Instance.mute;
		
		if(tempMute)	
		{
		soundManager.Instance.mute=false;
		musicBtn.selfSprite.spriteId=musicBtn.selfSprite.GetSpriteIdByName("musicOn");
		}
		else
		{
		soundManager.Instance.mute=true;
		musicBtn.selfSprite.spriteId=musicBtn.selfSprite.GetSpriteIdByName("musicOff");
		}
		
	}
	
	void music_check()
	{
		bool tempMute=soundManager.Instance.mute;
		
		if(tempMute)	
		musicBtn.selfSprite.spriteId=musicBtn.selfSprite.GetSpriteIdByName("musicOff");
		else
		musicBtn.selfSprite.spriteId=musicBtn.selfSprite.GetSpriteIdByName("musicOn");
	}
	
	void pauseMenuHandler()
	{
		foreach(monster m in dungeonManager.use.activeMobs.Values) 
		{
			m.mStats.position=new Vector3(m.mStats.position.x,m.mStats.position.y,6);
		}
		
		Messenger.Broadcast<bool>("gamePaused",true);
		
		menu.SetActiveRecursively(true);
		
		// The coroutine is kept in blink so returnToGame can stop it.
		StartCoroutine(blink = BlinkText(pauseText,1));
		
		music_check();
        coinText.text = gameState.Instance.coins.ToString();
        coinText.Commit();
	}
	
    void exitNotify()
    {
        // Placed at camera x + 320 and parented to the camera so it stays in view; the three
        // buttons are blocked while it shows.
        GameObject o=(GameObject)Object.Instantiate(res.menus["notify_wantToQuit"],new Vector3(Camera.main.transform.position.x+320,480,-9), Quaternion.identity);
        Transform t=Camera.main.transform;
        o.transform.parent=t;
        btnEnd.additionalBlock = true;
        musicBtn.additionalBlock = true;
        continueBtn.additionalBlock = true;
        o.GetComponent<notifyMenu_exitGame>().pScript=this;
    }

	IEnumerator returnToGame()
	{		
		foreach(monster m in dungeonManager.use.activeMobs.Values) 
		{
			m.mStats.position=new Vector3(m.mStats.position.x,m.mStats.position.y,-8);
		}
		
		StopCoroutine(blink);
		menu.SetActiveRecursively(false);
		
        btnEnd.isPressed = false;
        musicBtn.isPressed = false;
        continueBtn.isPressed = false;
		// The game stays paused for 0.1 s after the menu hides, before "gamePaused" false is sent.
		yield return new WaitForSeconds(0.1f);
		
		Messenger.Broadcast<bool>("gamePaused",false);
	
	}
	
	
	public IEnumerator BlinkText(tk2dTextMesh text, float interval) {
		
		// While the game stays paused, fades out and then back in, each taking interval seconds;
		// afterwards it hides pauseText.
		while(gameState.Instance.isGamePaused) {
			yield return StartCoroutine(this.alphaT(text, 1, 0, interval, true));
			yield return StartCoroutine(this.alphaT(text, 0, 1, interval, true));
			
		}
		pauseText.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Cosine ease-in from start to end over timer seconds. i grows by deltaTime / timer and alpha
	/// = Lerp(start, end, 1 − cos(i·π/2)), so at i = 0.5 it is 0.29 of the way. Unpausing mid-fade
	/// hides the object at once, and on = false hides it at the end.
	/// </summary>
	public IEnumerator alphaT(tk2dTextMesh objSpr, float start, float end, float timer, bool on){
		GameObject obj = objSpr.gameObject;
		obj.active = true;
		float i = 0.0f;
		float rate = 1.0f / timer;
		float from = start;
		while(i<1) {
			
			if(!gameState.Instance.isGamePaused)
			{
			obj.active=false;
			yield break;
			}
			
			i+=Time.deltaTime*rate;
			
			objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(from, end, 1.0f - Mathf.Cos(i * Mathf.PI * 0.5f)));
			objSpr.color2 = new Color(objSpr.color2.r, objSpr.color2.g, objSpr.color2.b, Mathf.Lerp(from, end, 1.0f - Mathf.Cos(i * Mathf.PI * 0.5f)));
			objSpr.Commit();
			yield return true;
		}
		if(!on)
		obj.active=false;
	}
	
	
}
