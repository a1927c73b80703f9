/*
 * Shows the player's mood, a value stored in gameState and clamped to [minimumMood, 3], as a
 * sprite and a signed number. Setting moodVal clamps it and calls calcMood. calcMood picks a
 * sprite, a tooltip message and the crit and miss chances applied to dungeonManager, and reports
 * the two extreme moods to the achievement system. A per-frame polling coroutine animates presses
 * and, on release over the collider, opens a message menu with the latest text and sprite.
 */
using UnityEngine;
using System.Collections;

public class btn_mood : MonoBehaviour {

    public tk2dTextMesh numText;
    public tk2dSprite selfSprite;

    public STATE state;
    public STATE tempState;

    public string sprID="mood_neutral";

    public int minimumMood = -3;

    /// <summary>
    /// Holds the tooltip text for the last calcMood call; before that call it has no mood name.
    /// </summary>
    string mess = "Current mood: ";

    public int moodVal
    {
        get
        {
            return gameState.Instance.moodVal;
        }
        set
        {
            // Example: setting 5 stores 3, and setting -9 stores minimumMood, which defaults to
            // -3.
            gameState.Instance.moodVal = Mathf.Clamp(value, minimumMood, 3);
            calcMood(gameState.Instance.moodVal);
        }
    }

    /// <summary>
    /// Each mood step of ±1 is worth 4 percentage points of double-hit or miss chance. It reads the
    /// stored mood for the number but branches on val.
    /// </summary>
    public void calcMood(int val) {
        // Neutral defaults cover any val outside -3..3, but crit and miss chances are only written
        // inside a matching branch.
        sprID = "mood_neutral";
        mess = "Current mood: Neutral\n No effects.";
        numText.text = gameState.Instance.moodVal.ToString();
        if (val == 0)
        {
            dungeonManager.use.critChance = 0;
            dungeonManager.use.missChance = 0;
            mess = "Current mood: Neutral\n No effects.";
            sprID = "mood_neutral";
        }
        else if (val == 1)
        {
            dungeonManager.use.critChance = 4;
            dungeonManager.use.missChance = 0;
            mess = "Current mood: Not bad\n Chance to double hit: 4%";
            sprID = "mood_good";
            // Positive moods get an explicit plus sign, so a mood of 2 shows "+2".
            numText.text = "+"+gameState.Instance.moodVal.ToString();
        }
        else if (val == 2)
        {
            dungeonManager.use.critChance = 8;
            dungeonManager.use.missChance = 0;
            mess = "Current mood: Good\n Chance to double hit: 8%";
            sprID = "mood_good";
            numText.text = "+"+gameState.Instance.moodVal.ToString();
        }
        else if (val == 3)
        {
            dungeonManager.use.critChance = 12;
            dungeonManager.use.missChance = 0;
            mess = "Current mood: Excellent\n Chance to double hit: 12%";
            sprID = "mood_good";
            numText.text = "+"+gameState.Instance.moodVal.ToString();
			// Reaching the highest mood, and likewise -3 below, reports achievement progress on
			// every calcMood call at that value.
			achieveState.Instance.updateAchieve(1,1f,"grp.Happy");
        }
        else if (val == -1)
        {
            dungeonManager.use.critChance = 0;
            dungeonManager.use.missChance = 4;
            mess = "Current mood: Poor\n Chance to miss: 4%";
            sprID = "mood_panic";
            numText.text = gameState.Instance.moodVal.ToString();
        }
        else if (val == -2)
        {
            dungeonManager.use.critChance = 0;
            dungeonManager.use.missChance = 8;
            mess = "Current mood: Bad\n Chance to miss: 8%";
            sprID = "mood_panic";
            numText.text = gameState.Instance.moodVal.ToString();
        }
        else if (val == -3)
        {
            dungeonManager.use.critChance = 0;
            dungeonManager.use.missChance = 12;
            mess = "Current mood: Panic\n Chance to miss: 12%";
            sprID = "mood_panic";
            numText.text = gameState.Instance.moodVal.ToString();
			achieveState.Instance.updateAchieve(1,1f,"grp.Sad");
        }
        // The sprite is looked up by name in the current collection after the branch has chosen
        // sprID.
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprID);
        numText.Commit();
    }
	
	public void Start () {
		BoxCollider coll = gameObject.AddComponent<BoxCollider>();
		coll.size = new Vector3(75f,75f,1f);
        StartCoroutine(coClick());
	}

    public IEnumerator coClick()
    {
        while (true)
        {
            if (Input.GetMouseButtonDown(0) && !dungeonManager.isGamePaused)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (collider.Raycast(ray, out hit, Mathf.Infinity))
                {
                    StartCoroutine(clickAnimHandler());
                }
            }
            if (Input.GetMouseButtonUp(0) && !dungeonManager.isGamePaused)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (collider.Raycast(ray, out hit, Mathf.Infinity))
                {
                    clicked();
                }
            }
            yield return 0;
        }
    }

	public void clicked(){
        // The menu shows mess and sprID as they were set by the most recent calcMood.
        GameObject obj = Instantiate(res.menus["notifyMenu_messageWithSprite"], new Vector3(320, 480, 0), Quaternion.identity) as GameObject;
        obj.GetComponent<motifyMenu_messageSprite>().SetMessageSprite(mess,dungeonManager.use.sprDatas[6],sprID);
    }

    public IEnumerator reScale()
    {
        yield return guiController.use.StartCoroutine(tween.use.ScaleSprite(selfSprite, 1.15f, 0.1f,tween.OBJSTATE.None));
        yield return guiController.use.StartCoroutine(tween.use.ScaleSprite(selfSprite, 1f, 0.1f, tween.OBJSTATE.None));
    }

    public IEnumerator flash()
    {
        selfSprite.color = new Color(0.4f, 0.4f, 0.4f, 1f);
        yield return new WaitForSeconds(0.1f);
        selfSprite.color = new Color(0, 0, 0, 1f);
    }

    public IEnumerator clickAnimHandler()
    {
        yield return guiController.use.StartCoroutine(tween.use.ScaleObject(selfSprite.transform, 1.15f, 0.1f, true));
        guiController.use.StartCoroutine(flash());
        yield return guiController.use.StartCoroutine(tween.use.ScaleObject(selfSprite.transform, 1, 0.1f, true));
    }

    public enum STATE
    {
        panic,
        neutral,
        good
    }
}
