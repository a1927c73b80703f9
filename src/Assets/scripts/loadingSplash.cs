/*
 * Shows a loading screen. It spawns a random enemy on the GUI layer as decoration, cycles the text
 * through four frames, and destroys itself once the "gameIsLoaded" message has set isLoaded.
 */
using System;
using System.Collections;
using UnityEngine;

public class loadingSplash : MonoBehaviour {

	public bool isLoaded = false;
	
	[SerializeField]
	tk2dTextMesh loadText;

	private void gameIsLoaded()
	{
		isLoaded = true;
	}
	
	// Use this for initialization
	private void Start () 
	{
		Messenger.AddListener("gameIsLoaded",gameIsLoaded);
		Messenger.MarkAsPermanent("gameIsLoaded");
		StartCoroutine(loadProcess());
	}

    /// <summary>
    /// Recurses through the whole hierarchy, so every descendant gets the layer, not only direct
    /// children.
    /// </summary>
    private void changeLayer(GameObject g, int layerVal)
    {
        g.layer = layerVal;

        foreach (Transform child in g.transform)
        {
            child.gameObject.layer = layerVal;
            changeLayer(child.gameObject, layerVal);
        }
    }
	
	private IEnumerator loadProcess()
	{
        string[] loadFrames = new string[] { "Loading", "Loading.", "Loading..", "Loading...", };

        string[] enemyNames = new string[] { "meatman", "bat", "skeleton", "goblinArcher", "sliz", "meatman", "zombie", "skeletonMage", "rogue", "zombieCow", "black_knight", "golem_stone", "enemySpirit", "demonPig" };

        // Random.Range with int bounds excludes the upper bound, so any of the 14 names can be
        // picked; meatman appears twice and so has 2 in 14 odds.
        GameObject enemy = Instantiate(res.enemies[enemyNames[UnityEngine.Random.Range(0, enemyNames.Length)]], new Vector3(320, 540, -2), Quaternion.identity) as GameObject;

        changeLayer(enemy, dungeonManager.guiLayerId);
        enemy.transform.parent = transform;

        // The monster script is disabled so this copy serves only as a picture.
        enemy.GetComponent<monster>().enabled = false;

		// isLoaded is checked only after a full cycle of four frames, so the splash can outlive
		// the load message by up to about one second.
		while(!isLoaded)
		{
            for (int i = 0; i < loadFrames.Length; i++)
            {
                loadText.text = loadFrames[i];
                loadText.Commit();

                yield return new WaitForSeconds(0.25f);
            }

			yield return 0;
		}
		
		Destroy(gameObject);
	}
	
}
