/*
 * Shows a weapon slot with a charge counter. Each "calculateWeaponCharge" message lowers the
 * counter by one. At zero it refills to the weapon's chargeValue and fires the hero's
 * weaponAction. INI must run after _item is set; it chooses the buff, refill size and action from
 * the item's nameID. Clicking shows general weapon info when the slot is opened, or the item's
 * description when it is filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class btn_weaponLoot : btn_baseLoot {

    private int _charge;

    private int chargeValue = 4;

    public int charge
    {
        get
        {
            return _charge;
        }
        set
        {
            
            _charge = Mathf.Clamp(value, 0, 99);
			// A dagger at charge 1 sets the no-strike-back flag and skips the zero check. Example:
			// a sword refilling to 3 fires its action on every third decrement, 3→2→1→0→3.
			if(_item!=null&&_item.nameID=="dagger"&&_charge==1){
				battleManager.use.attackWithoutStrikeBack = true;
			}else
            if (_charge == 0)
            {
                _charge = chargeValue;
                gameState.Instance.hScript.weaponAction();
                StartCoroutine(reScale());
            }
            numberText.text = _charge.ToString();
            numberText.Commit();
        }
    }

	private static Dictionary<string,int> rr;
   
    public void Awake()
    {
        numberText.gameObject.active = false;
        // Subscribes calc to the broadcast that advances the charge.
        Messenger.AddListener("calculateWeaponCharge", calc);
    }
	
    private void calc()
    {
        charge--;
    }

    public override void clicked()
    {
        if (state == STATE.opened)
        {
            GameObject obj = Instantiate(res.menus["notifyMenu_weaponInfo"], new Vector3(320, 480, 0), Quaternion.identity)  as GameObject;
        }
        else
        {
            GameObject obj = Instantiate(res.menus["notifyMenu_messageWithSprite"], new Vector3(320, 480, 0), Quaternion.identity) as GameObject;
            obj.GetComponent<motifyMenu_messageSprite>().SetMessageSprite(_item.descriptionID, dungeonManager.use.sprDatas[5], "weapon_" + _item.nameID);
        }
    }

    public void INI()
    {
        numberText.gameObject.active = true;
		// Reads _item.nameID, so _item must be non-null. Names other than these four keep the
		// previous buff, action and chargeValue (4 by default).
		switch(_item.nameID){
		case "sword":
			dungeonManager.use.weaponBuff = 1;
			chargeValue = 3;
			gameState.Instance.hScript.weaponAction = gameState.Instance.hScript.SwordAction;
			break;
		case "hammer":
			dungeonManager.use.weaponBuff = 1;
			chargeValue = 5;
			gameState.Instance.hScript.weaponAction = gameState.Instance.hScript.HammerAction;
			break;
		case "axe":
			dungeonManager.use.weaponBuff = 2;
			chargeValue = 8;
			gameState.Instance.hScript.weaponAction = gameState.Instance.hScript.AxeAction;
				print("axe");
			break;
		case "dagger":
			dungeonManager.use.weaponBuff = 0;
			chargeValue = 3;
			gameState.Instance.hScript.weaponAction = gameState.Instance.hScript.DaggerAction;
				break;
		}
        // Starts full; this does not fire the action unless chargeValue is 0.
        charge = chargeValue;
    }

}
