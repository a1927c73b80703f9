/*
 * Opens and closes three secondary screens (credits, upgrade and patch log), each reached by a
 * Messenger message. Opening records menuType, slides the main camera to x = -640 over 0.2 s and
 * instantiates the screen's prefab into tempGameObject. Returning slides the camera back to 0,
 * undoes the setup recorded by menuType and destroys tempGameObject. Each slide is wrapped in
 * gamePaused true and false broadcasts.
 */
using UnityEngine;
using System.Collections;

public class menuUtility : MonoBehaviour 
{
	public enum MENUTYPE
	{
		none,
		credits,
		gameUpgrade,
		patchLog
	}
	
	public GameObject creditsPrefab;
    public GameObject upgradePrefab;
	public GameObject patchPrefab;

	/// <summary>
	/// Holds only the most recently opened screen, which is the one utilityReturnToMenu destroys.
	/// </summary>
	public GameObject tempGameObject;

	public MENUTYPE menuType = MENUTYPE.none;

    public static menuUtility use;

	private void Awake()
    {
        use = this;

		Messenger.CoAddListener("showUpgrade",new CoCallback(showUpgrade));
		
		Messenger.CoAddListener("showCredits",new CoCallback(showCredits));

        Messenger.CoAddListener("utilityReturnToMenu", new CoCallback(utilityReturnToMenu));
		
		Messenger.CoAddListener("showPatchLog",new CoCallback(showPatchLog));
    }

    private IEnumerator showUpgrade()
    {
        menuType = MENUTYPE.gameUpgrade;

        Transform camTransform = GameObject.Find("mainCamera").transform;

        Messenger.Broadcast<bool>("gamePaused", true);
        yield return StartCoroutine(tween.use.Slide(camTransform, -640, 0.2f, tween.SIDE.HOR));
        Messenger.Broadcast<bool>("gamePaused", false);
        
        tempGameObject = Instantiate(upgradePrefab, new Vector3(-640, 0, 0), Quaternion.identity) as GameObject;

        yield return 0;
    }
	
	 private IEnumerator showCredits()
    {
		menuType = MENUTYPE.credits;
		
		// Added on open and removed in utilityReturnToMenu when menuType is still credits.
		Messenger.AddListener("toCompanySite",toCompanySite);
		
        Transform camTransform = GameObject.Find("mainCamera").transform;

        Messenger.Broadcast<bool>("gamePaused", true);
        yield return StartCoroutine(tween.use.Slide(camTransform, -640, 0.2f, tween.SIDE.HOR));
        Messenger.Broadcast<bool>("gamePaused", false);

       

        tempGameObject = Instantiate(creditsPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        yield return 0;
    }
	
	private IEnumerator showPatchLog()
	{
		  menuType = MENUTYPE.patchLog;

        

        Transform camTransform = GameObject.Find("mainCamera").transform;

        Messenger.Broadcast<bool>("gamePaused", true);
        yield return StartCoroutine(tween.use.Slide(camTransform, -640, 0.2f, tween.SIDE.HOR));
        Messenger.Broadcast<bool>("gamePaused", false);

       

        tempGameObject = Instantiate(patchPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        yield return 0;
	}

    public IEnumerator utilityReturnToMenu()
    {
        Transform camTransform = GameObject.Find("mainCamera").transform;

        Messenger.Broadcast<bool>("gamePaused", true);
        yield return StartCoroutine(tween.use.Slide(camTransform, 0f, 0.2f, tween.SIDE.HOR));
        Messenger.Broadcast<bool>("gamePaused", false);

        // Runs after the slide back, so menuType must still name the screen that was opened; only
        // credits and upgrade have anything to undo.
        switch (menuType)
        {
            case MENUTYPE.credits:
				Messenger.RemoveListener("toCompanySite",toCompanySite);
                break;
            case MENUTYPE.gameUpgrade:
                mainMenu.use.MakeUpdate();
                break;
        }

        Destroy(tempGameObject);

        yield return 0;
    }
	
	/// <summary>
	/// Opens the studio's web page in the system browser.
	/// </summary>
	private void toCompanySite()
	{
		Application.OpenURL("http://www.studio.example");
	}
}
