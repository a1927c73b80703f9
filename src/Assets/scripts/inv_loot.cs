/*
 * Inventory slot that opens a use-consumable menu for its item when filled. On emptying, it
 * reverses the removed item's stat effect by type and compacts the slots. Compaction makes one
 * pass over gameState.Instance.inventory_loot, moving each filled slot into an opened slot just
 * before it, so items shift toward the front.
 */
using UnityEngine;

public class inv_loot : btn_baseLoot
{
    public void Awake()
    {
        // The count label stays hidden until ChangePlace fills the slot.
        numberText.gameObject.active = false;
    }

    public override void childStart()
    {

    }

    public override void clicked()
    {
        if(state == STATE.filled)
        {
            GameObject o = Instantiate(guiController.use.note_menus["menu_useConsumable"], new Vector3(50, 800f,
                                        -6f), Quaternion.identity) as GameObject;

            o.GetComponent<gui_useConsumableMenu>()._item = _item;
            o.GetComponent<gui_useConsumableMenu>()._currentCell = this;

            // Parented to the GUI camera first so the local position is relative to that camera.
            o.transform.parent = guiController.use.guiCamTransform;
            o.transform.localPosition = new Vector3(45, 800f, 2f);
        }
    }

    public override void makeEmpty()
    {
        // The item is kept in a local before clearing so its type can still be read below;
        // makeEmpty expects a non-null _item.
        item_loot _i = _item;

        _item = null;
        this.selfSprite.spriteId = 
            selfSprite.GetSpriteIdByName(this.baseID);
        state = STATE.opened;

        switch(_i.type)
        {
            case item_loot.TYPE.attack_type:
                dungeonManager.use.baseAt -= _i.damageValue;
                break;
            case item_loot.TYPE.armor_type:
                // Armour is recomputed by runes rather than subtracted directly.
                runes.use.checkArmor();
                break;
            case item_loot.TYPE.agil_type:
                dungeonManager.use.initiativeChance -= _i.damageValue;
                break;

            case item_loot.TYPE.hmask_type:
                gameState.Instance.moodButton.minimumMood--;
                break;

        }

        shuffleActionBar();
    }

    public override void shuffleActionBar()
    {
        for (int i = 1; i < gameState.Instance.inventory_loot.Count; i++)
        {
            inv_loot o1 = gameState.Instance.inventory_loot[i];
            inv_loot o2 = gameState.Instance.inventory_loot[i - 1];

            // One pass can move several items: [opened, filled, filled] becomes [filled, opened,
            // filled] at i = 1 and then [filled, filled, opened] at i = 2.
            if (o1.state == STATE.filled && o2.state == STATE.opened)
            {
                o2.ChangePlace(o1._item, o1._item.sprID, o1.amount);

                o1.state = STATE.opened;
                o1.selfSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[6], 38);
                o1.numberText.gameObject.active = false;
                o1._item = null;

            }
        }
    }

    /// <summary>
    /// The parameter _item shadows the field, hence this._item for the assignment.
    /// </summary>
    public override void ChangePlace(item_loot _item, string sprID,int val)
    {
        state = STATE.filled;
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprID);
        this.selfSprite.gameObject.active = true;
        this.numberText.gameObject.active = true;
        this._item = _item;
        amount = val;
    }
}
