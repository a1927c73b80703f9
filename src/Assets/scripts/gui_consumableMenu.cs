/*
 * Popup offering an item that was found. Start shows its icon, name and description and wires the
 * take button to "take_rune", hiding the button when guiController finds no free cell. takeRune
 * puts the item into the action bar once, unpauses the game and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class gui_consumableMenu : MonoBehaviour {
  public item_loot _item;
  public bool isPressed = false;
  public lootBag thisBag;
  [SerializeField] private GameObject buttonTakeObj;
  [SerializeField] private GameObject menu;
  [SerializeField] private tk2dSprite iconSprite;
  [SerializeField] private tk2dTextMesh runeName;
  [SerializeField] private tk2dTextMesh descText;

  public void OnEnable() {
    Messenger.CoAddListener("take_rune", takeRune);
  }

  public void OnDisable() {
    Messenger.CoRemoveListener("take_rune", takeRune);
  }

  /// <summary>
  /// Stacks onto the first filled cell that holds the same item type; otherwise fills the first
  /// opened cell with a count of 1. If neither kind of cell exists, nothing is added.
  /// </summary>
  private void AddLootToInventory() {
    foreach (InventoryCell _c in gameState.Instance.actionBarCells) {
      if (_c.state == InventoryCell.STATE.filled) {
        if (_c._item.type == this._item.type) {
          // The amount stays above zero here, so the setter only updates the text.
          _c.amount++;
          return;
        }
      }
    }
    
    foreach (InventoryCell _c in gameState.Instance.actionBarCells) {
      if (_c.state == InventoryCell.STATE.opened) {
        _c.iconSprite.spriteId = _c.iconSprite.GetSpriteIdByName (this._item.sprID);
        _c.iconSprite.gameObject.active = true;
        _c.amountText.gameObject.active = true;
        _c.amountTextIconSprite.gameObject.active = true;
        _c.state = InventoryCell.STATE.filled;
        _c.amount = 1;
        _c._item = this._item;
        
        guiController.use.StartCoroutine (_c.iconBlink());
        return;
      }
    }
  }

  private IEnumerator takeRune() {
    // Guard so that repeated clicks add the item only once.
    if (this.isPressed) yield break;

    this.isPressed = true;

    AddLootToInventory ();

    yield return StartCoroutine(tween.use.Slide(this.menu.transform, transform.position.y, transform.position.y + 600f, 0.05f, tween.SIDE.VERT));

    Messenger.Broadcast("gamePaused",false);
    Destroy(gameObject);
    yield return 0;
  }

  public IEnumerator Start() {
    this.iconSprite.spriteId = this.iconSprite.GetSpriteIdByName (this._item.sprID);
    this.runeName.text = this._item.nameID;
    runeName.Commit ();

    string _description = string.Empty;
    // "#VAL" is replaced by damageValue; for example "+#VAL attack" with damageValue 3 reads "+3
    // attack".
    _description = this._item.descriptionID.Replace("#VAL", _item.damageValue.ToString ());
    descText.text = _description;
    descText.Commit ();

    sprButton btnScript = this.buttonTakeObj.AddComponent<sprButton>();
    btnScript.btnActionID = "take_rune";
    btnScript.isCoroutine = true;

    if (guiController.use.GetFreeCell (this._item) == null) {
      buttonTakeObj.SetActiveRecursively (false);
    }

    menu.transform.position = new Vector3(this.menu.transform.position.x, this.menu.transform.position.y, this.menu.transform.position.z);
    yield return 0;
  }
}
