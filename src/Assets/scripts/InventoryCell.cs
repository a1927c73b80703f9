/*
 * Builds and drives one action-bar slot. The constructor creates a cell GameObject with an icon
 * sprite, a 75x75 trigger collider and a hidden amount text, and the remaining methods switch the
 * cell between states. Items enter through ChangePlace or through direct field writes from other
 * menus. They leave when amount is set to zero or less: that starts handleRunesOut, undoes the
 * item's stat bonus, and shuffleActionBar then slides later items to the left. The slot list lives
 * in gameState.Instance.actionBarCells, so emptying one cell also edits its neighbours, and visual
 * effects run as coroutines started on guiController.use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// inventory/actionbar cell
/// cellStates opened, closed, disabled
/// </summary>
public class InventoryCell {
  public enum SPRITEID {
    actBar_cell_opened = 44,
    actBar_cell_closed = 44,
    actBar_cell_disabled = 44
  }

  public enum STATE {opened, closed, upgrade, disabled, filled}

  /// <summary>
  /// Root object named "invIcon_" plus id; every sprite and text of the cell is parented under it.
  /// </summary>
  public GameObject cell;

  public tk2dSprite selfSprite;
  public tk2dSprite iconSprite;
  public tk2dSprite qualitySprite;  // иконки качества предмета
  public tk2dSprite selecterSprite;  // выбор предмета в камне духов только
  public tk2dTextMesh amountText;
  public tk2dSprite amountTextIconSprite;
  public int id; // id of cell
  public SPRITEID spriteID;
  public STATE state;
  /// <summary>
  /// Item held by the cell; set to null whenever the cell is emptied or its item moves to another
  /// cell.
  /// </summary>
  public item_loot _item;

  /// <summary>
  /// Count shown in amountText; the amount property writes it and empties the cell at zero or
  /// below.
  /// </summary>
  private int _amount;
  /// <summary>
  /// Overlay sprite created only in the closed state; handleCell and changeToOpen shrink or destroy
  /// it, so in other states it may still be null.
  /// </summary>
  private tk2dSprite miskSprite;

  /// <summary>
  /// Инициализация ячейки
  /// </summary>
  /// <param name="id">Index ячейки</param>
  /// <param name="parent">GameObject к которому присоединится ячейка</param>
  public InventoryCell(int id, Transform parent) {
    this.id = id;
    GameObject sprObjPrefab = Resources.Load("sprObj") as GameObject; 
    GameObject textObjPrefab = Resources.Load("textObj") as GameObject; 
    this.cell = new GameObject();
    this.cell.name = "invIcon_" + id;

    GameObject sprite = null;

    // инициализация иконки предмета
    // положение z = 52.5f
    sprite = UnityEngine.Object.Instantiate(sprObjPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject; 
    // The icon starts on sprite 38 of sprDatas[6], the same sprite handleRunesOut and
    // shuffleActionBar restore for an empty cell.
    sprite.name = "iconSprite";
    sprite.transform.parent = this.cell.transform;
    sprite.transform.localPosition = new Vector3(0f, 0, 52.5f);
    this.iconSprite = sprite.GetComponent<tk2dSprite>();
    this.iconSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[6],38);
    this.iconSprite.color = new Color(0,0,0,1f);
    sprite.layer = dungeonManager.guiActionBarId;

    // re-layering
    this.cell.layer = dungeonManager.guiActionBarId;


    // The 75x75 trigger collider on the root object is what lets clicks reach the cell.
    BoxCollider _bCol = this.cell.AddComponent<BoxCollider>();
    _bCol.size = new Vector3(75f, 75f, 1f);
    _bCol.isTrigger = true;

    GameObject textbox = null;

    // инициализация ячейки накопителя
    // положение z = z:49
    textbox = UnityEngine.Object.Instantiate(textObjPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject; 
    textbox.name = "runeVal";
    textbox.transform.parent = this.cell.transform;
    textbox.transform.localPosition = new Vector3(25f, -20.5f, 49f);
    this.amountText = textbox.GetComponent<tk2dTextMesh>();
    
    GameObject _fontGO = Resources.Load("collections/gfdata") as GameObject; 
    this.amountText.font = _fontGO.GetComponent<tk2dFontData>();
    this.amountText.anchor = TextAnchor.MiddleCenter;
    this.amountText.scale = new Vector3(0.6f, 0.6f, 0.6f);
    this.amountText.Commit();
    textbox.layer = dungeonManager.guiActionBarId;

    // The amount text stays hidden until ChangePlace, setquality or an inventory add turns it on.
    textbox.SetActiveRecursively(false);
  }

  public int amount {
    get { 
      return this._amount; 
    } 
    set { // опустошение ячейки
      this._amount = value;

      if (this._amount > 0) {
        this.amountText.text = this._amount.ToString();
        this.amountText.Commit();
      } else {
        // Type and damageValue are read before the coroutine starts, because StartCoroutine runs
        // handleRunesOut up to its first yield at once, and that sets _item to null.
        item_loot.TYPE t = this._item.type;
        int _value = this._item.damageValue;
        guiController.use.StartCoroutine(this.handleRunesOut());

        // Each branch takes back the bonus the item gave. A sword with damageValue 3 lowers baseAt
        // by 3, while armor and lantern are recomputed instead of subtracted.
        if (t == item_loot.TYPE.sword_type) {
          dungeonManager.use.baseAt -= _value;
        } else if (t == item_loot.TYPE.armor_type) {
          runes.use.checkArmor();
        } else if (t == item_loot.TYPE.crit_type) {
          dungeonManager.use.critChance -= _value;
        } else if (t == item_loot.TYPE.agil_type) {
          dungeonManager.use.initiativeChance -= _value;
        } else if (t == item_loot.TYPE.lantern_type) {
          // Runs after this cell has already been cleared and the bar shuffled.
          dungeonManager.use.haveLantern = guiController.use.IfItemExists(item_loot.TYPE.lantern_type);
        }
      }
    }
  }

  public int amount_exeption {
    get { 
      return this._amount; 
    } 
    set { // опустошение ячейки
      // Same as amount but with no emptying branch, so writing zero here clears the count without
      // undoing any stat bonus; shuffleActionBar relies on this when an item only moves.
      this._amount = value;
      this.amountText.text = this._amount.ToString();
      this.amountText.Commit();
    }
  }

  /// <summary>
  /// <description>Опустошение ячейки</description>
  /// </summary>
  public IEnumerator handleRunesOut() {
    // Resets the cell to opened with the empty icon, hides the count and destroys any quality
    // overlay, then closes the gap the cell leaves.
    this.state = InventoryCell.STATE.opened;
    this.iconSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[6],38);
    this.amountText.gameObject.active = false;
    if(this.qualitySprite != null)
      UnityEngine.Object.Destroy(this.qualitySprite.gameObject);
    this._item = null;
    this.shuffleActionBar();
    yield return 0;
  }

  private void shuffleActionBar() {
    // One left-to-right pass moves each filled cell one step into an opened left neighbour.
    // Because the pass goes upward, [empty, A, B] becomes [A, B, empty], but [empty, empty, A]
    // becomes only [empty, A, empty], since each item moves at most once per call.
    for (int i = 1; i < gameState.Instance.actionBarCells.Count; i++) {
      InventoryCell cellPre = gameState.Instance.actionBarCells[i];
      InventoryCell cell = gameState.Instance.actionBarCells[(i - 1)];

      if (cellPre.state == STATE.filled && cell.state == STATE.opened) {
        // The item is copied before the source cell is cleared, and the source uses
        // amount_exeption so that a move does not count as using up the item.
        cell.ChangePlace(cellPre._item, cellPre._item.sprID, cellPre.amount);
        cellPre.state = STATE.opened;
        cellPre.amount_exeption = 0;
        cellPre.iconSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[6],38);
        cellPre.amountText.gameObject.active = false;
        cellPre._item = null;

        if(cellPre.qualitySprite != null)
          UnityEngine.Object.Destroy(cellPre.qualitySprite.gameObject);
      }
    }
  }

  /// <summary>
  /// Shows a yellow count for consumables, then adds a quality overlay for uncommon or rare items;
  /// common items return before any overlay is made.
  /// </summary>
  public void setquality() {
    string qualityName = string.Empty;

    if (this._item.quantity == item.QUANTITY.consumable) {
      this.amountText.gameObject.active = true;
      this.amountText.color = new Color(255F / 255F, 240F / 255F, 0F / 255F, 1f);
      this.amountText.Commit();
    }

    switch (this._item.quality) {
    case item_loot.QUALITY.common:
      return;
    case item_loot.QUALITY.uncommon:
      qualityName = "quality_supreme";
      break;
    case item_loot.QUALITY.rare:
      qualityName = "quality_rare";
      break;
    }

    GameObject sprObjPrefab = Resources.Load ("sprObj") as GameObject;
    GameObject sprite = UnityEngine.Object.Instantiate (sprObjPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject; 
    sprite.name = "qualitySprite";
    sprite.transform.parent = this.cell.transform;
    sprite.transform.localPosition = new Vector3(0f, 0, 52f);
    this.qualitySprite = sprite.GetComponent<tk2dSprite>();
    // The collection must be set first, because GetSpriteIdByName looks the name up in the
    // sprite's current collection.
    this.qualitySprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[6],38);
    this.qualitySprite.spriteId = this.qualitySprite.GetSpriteIdByName(qualityName);
    this.qualitySprite.color = new Color(0,0,0,1f);
    sprite.layer = dungeonManager.guiActionBarId;
  }

  /// <summary>
  /// Lightens the icon for 0.1 seconds, then sets it back to black.
  /// </summary>
  public IEnumerator flash() {
    this.iconSprite.color = new Color(102/255F, 102/255F, 102/255F, 1f);
    yield return new WaitForSeconds (0.1f);
    this.iconSprite.color = new Color(0,0,0,1f);
  }

  public IEnumerator iconBlink() {
    yield return guiController.use.StartCoroutine (tween.use.ScaleObject (this.cell, 1.15f, 0.1f, true));
    // Started without waiting, so the flash overlaps the shrink back to scale 1.
    guiController.use.StartCoroutine (flash ());
    yield return guiController.use.StartCoroutine (tween.use.ScaleObject (this.cell, 1, 0.1f, true));
  }

  /// <summary>
  /// handle cell
  /// </summary>
  public IEnumerator handleClick() {

    // The blink always plays; only a filled cell then opens the use-consumable menu for its item,
    // placed under the GUI camera.
    yield return guiController.use.StartCoroutine (this.iconBlink ());

    if (this.state == STATE.filled) {
      GameObject consume = UnityEngine.Object.Instantiate (guiController.use.note_menus["menu_useConsumable"], new Vector3(50, 800, -6), Quaternion.identity) as GameObject;
      consume.GetComponent<gui_useConsumableMenu> ()._item = this._item;
      consume.transform.parent = guiController.use.guiCamTransform;
      consume.transform.localPosition = new Vector3 (45f, 800f, 2f);
    }
    yield return 0;
  }

  public void ChangePlace(item_loot _item, string sprID, int val) {
    this.state = STATE.filled;
    this.iconSprite.spriteId = this.iconSprite.GetSpriteIdByName(sprID);
    this.iconSprite.gameObject.active = true;

    // The count is shown for consumables and for items with more than one durability point.
    if (_item.quantity == item.QUANTITY.consumable || _item.durability > 1) {
      this.amountText.gameObject.active = true;
    }
    
    // val is set before _item and should be positive here; zero or less would send the setter down
    // its emptying branch using the old item.
    this.amount = val;
    this._item = _item;

    // Only loot-type items get quality styling.
    if (this._item.loot_type == item.LOOT_TYPE.loot)
      this.setquality ();
  }

  /// <summary>
  /// Opens a slot that has been bought. Raising activeBarSlots also raises the next price in
  /// gui_addExtraSlotMenu.
  /// </summary>
  public IEnumerator changeToOpen () {
    this.state = STATE.opened;
    this.selfSprite.spriteId = (int)SPRITEID.actBar_cell_opened;
    dungeonManager.use.activeBarSlots++;
    yield return guiController.use.StartCoroutine(tween.use.ScaleSprite(this.miskSprite, 0f, 0.05f, tween.OBJSTATE.Destroy));
    guiController.use.checkForUpgradeBarCells ();
    yield return 0;
  }

  public IEnumerator handleCell(STATE state) {
    // The state is stored first for every value; filled has no case, so for it only the state
    // changes.
    this.state = state;

    switch (state) {
    case STATE.opened:
      this.selfSprite.spriteId = (int)SPRITEID.actBar_cell_opened;
      if( this.miskSprite != null) {
        // The shrink and the fade run side by side, and the fade destroys the overlay when it
        // ends.
        guiController.use.StartCoroutine(tween.use.ScaleSprite(this.miskSprite, 0f, 0.2f, tween.OBJSTATE.None));
        guiController.use.StartCoroutine(tween.use.fade(this.miskSprite, 0f, 0.2f, tween.FADESTATE.Destroy));
      }
      break;
    case STATE.closed:
      this.selfSprite.spriteId = (int)SPRITEID.actBar_cell_closed;
      GameObject sprObjPrefab = Resources.Load("sprObj") as GameObject; 
      GameObject _lock = UnityEngine.Object.Instantiate(sprObjPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject; 
      _lock.transform.parent = this.cell.transform;
      // The lock overlay is put on guiLayerId, not on the action-bar layer that the rest of the
      // cell uses.
      _lock.transform.localPosition = new Vector3(0f, 0, -1f);
      _lock.layer = dungeonManager.guiLayerId;
      _lock.name = "icon_cell";
      this.miskSprite = _lock.GetComponent<tk2dSprite>();
      this.miskSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[2],29);
      break;
    case STATE.disabled:
      this.selfSprite.spriteId = (int)SPRITEID.actBar_cell_closed;
      break;
    case STATE.upgrade:
      // Swaps the overlay to the cross sprite between a shrink to 0 and a grow back to 1, each
      // taking 0.1 seconds.
      if(this.miskSprite != null) {
        yield return guiController.use.StartCoroutine (tween.use.ScaleSprite (this.miskSprite, 0f, 0.1f, tween.OBJSTATE.None));
        this.miskSprite.spriteId = this.miskSprite.GetSpriteIdByName ("gui_cross");
        yield return guiController.use.StartCoroutine (tween.use.ScaleSprite (this.miskSprite, 1f, 0.1f, tween.OBJSTATE.None));
      }
      break;
    }
    yield return 0;
  }
}
