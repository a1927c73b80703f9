/*
 * Button for antidote bottles: val reads and writes gameState's count, clicking cures poison when
 * a bottle is held, and flashICO pulses the icon for as long as the hero stays poisoned.
 */
using UnityEngine;
using System.Collections;

public class btn_potion : btn_baseLoot {
    public bool flashing;
	public int val {
		get { return gameState.Instance.antidotBottles; }
		set {
            // Clamped to 0..99, e.g. 120 stores 99 and decrementing 0 stays 0; the label is
            // refreshed from the stored value.
            gameState.Instance.antidotBottles = Mathf.Clamp(value, 0, 99); 
            StartCoroutine(reScale());
            numberText.text = gameState.Instance.antidotBottles.ToString();
            numberText.Commit();
        }
	}


    public IEnumerator flashICO()
    {
        // flashing stops a second pulse loop; it clears once poison ends so a later poisoning can
        // start a new one.
        if (flashing) yield break;
        flashing = true;

        while (gameState.Instance.hScript.isPoisoned)
        {
            // Each cycle scales to 1.2 and tints grey over 0.5 s, then returns to scale 1 and
            // black over 0.2 s.
            StartCoroutine(tween.use.ScaleSprite(selfSprite, 1.2f, 0.5f, tween.OBJSTATE.None));
            yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.5f, 0.5f, 0.5f, 1), 0.5f));

            StartCoroutine(tween.use.ScaleSprite(selfSprite, 1f, 0.2f, tween.OBJSTATE.None));           
            yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0f, 0f, 0f, 1), 0.2f));           
        }
        flashing = false;
        yield return 0;
    }

	public override void clicked () {
		GameObject NotificationObject = null;
		if (val == 0)
		{
			NotificationObject = Instantiate (res.menus["noteMenu_message"], new Vector3 (Camera.main.transform.position.x + 320, 480, 0), Quaternion.identity) as GameObject;
			NotificationObject.GetComponent<notifyMenu_message> ().SetMessage ("You don't have antidot!");
		}
		else if(!gameState.Instance.hScript.isPoisoned )
		{
			NotificationObject = Instantiate (res.menus["noteMenu_message"], new Vector3 (Camera.main.transform.position.x + 320, 480, 0), Quaternion.identity) as GameObject;
			NotificationObject.GetComponent<notifyMenu_message> ().SetMessage ("You are not poisoned!");
		}
		else if( gameState.Instance.hScript.isPoisoned )
		{
			NotificationObject = Instantiate (res.menus["noteMenu_message"], new Vector3 (Camera.main.transform.position.x + 320, 480, 0), Quaternion.identity) as GameObject;
			NotificationObject.GetComponent<notifyMenu_message> ().SetMessage ("Cured!");
			// Decrementing through val applies the clamp and label update.
			val--;
			gameState.Instance.hScript.isPoisoned = false;
		}
	}
}
