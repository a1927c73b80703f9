/*
 * Runs the startup sequence. It keeps four singletons alive across scene loads, loads resources,
 * shows the logos for 0.6 s and fades them out over 0.5 s, then spawns a persistent loading splash
 * and starts loading scene index 1 asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class logoScene : MonoBehaviour {

    public tk2dSprite gameLogo;
    public tk2dSprite companyLogo;

    private IEnumerator Start()
    {
        DontDestroyOnLoad(gameState.Instance);
        DontDestroyOnLoad(achieveState.Instance);
        DontDestroyOnLoad(soundManager.Instance);
		DontDestroyOnLoad(xmlParser.Instance);
        gameState.Instance.LoadRes();

        yield return new WaitForSeconds(0.6f);

        StartCoroutine(tween.use.alpha(gameLogo, 0f, 0.5f));
        StartCoroutine(tween.use.alpha(companyLogo, 0f, 0.5f));

        yield return new WaitForSeconds(0.5f);

        GameObject loadingMenu = Instantiate(res.menus["loadingSplash"], new Vector3(320f, 640f, -5), Quaternion.identity) as GameObject;

        // Kept across the level change so it stays on screen while the next scene loads.
        DontDestroyOnLoad(loadingMenu);

		Application.LoadLevelAsync(1);
	}
}
