/*
 * Handles a spell slot in the action bar. When filled, a click opens the use-consumable menu for
 * its item. Emptying a slot shifts later filled slots toward the front of
 * gameState.Instance.inventory_spells.
 */
using UnityEngine;

public class btn_spellLoot : btn_baseLoot {

    public void Awake()
    {
        numberText.gameObject.active = false;
    }

    public override void childStart()
    {

    }

    public override void clicked()
    {
        if (state == STATE.filled)
        {
            // Only filled slots respond; the menu receives this cell so it can act on the slot.
            GameObject obj = Instantiate(guiController.use.note_menus["menu_useConsumable"], new Vector3(50f, 800f, -6f), Quaternion.identity) as GameObject;
			obj.GetComponent<gui_useConsumableMenu>()._item = this._item;
			obj.GetComponent<gui_useConsumableMenu>()._currentCell = this;
			obj.transform.parent = guiController.use.guiCamTransform;
			// After parenting to the GUI camera, this local position replaces the position given
			// at instantiation.
			obj.transform.localPosition = new Vector3(45f, 800f, 2f);
        }
    }

	public override void shuffleActionBar(){
		// This makes one forward pass. With slots [opened, A, B], A moves to slot 0, and then B
		// moves into the freed slot 1, giving [A, B, opened]. With [opened, opened, A], A moves
		// only to slot 1.
		for(int i = 1;i<gameState.Instance.inventory_spells.Count;i++){
			btn_spellLoot tempbtn = gameState.Instance.inventory_spells[i];
			btn_spellLoot tempbtnbefore = gameState.Instance.inventory_spells[i-1];
			if(tempbtn.state==STATE.filled&&tempbtnbefore.state==STATE.opened){
				tempbtnbefore.ChangePlace(tempbtn._item,tempbtn._item.sprID,tempbtn.amount);
				tempbtn.state = STATE.opened;
				tempbtn.selfSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[6],60);
				tempbtn.numberText.gameObject.active = false;
				tempbtn._item=null;
			}
		}
	}

	public override void ChangePlace(item_loot _item,string sprID,int val){
		state = STATE.filled;
		selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprID);
		selfSprite.gameObject.active = true;
		numberText.gameObject.active = true;
		this._item = _item;
		// amount is set last so its setter sees the new _item when deciding whether to show the
		// count.
		amount = val;
	}
}
