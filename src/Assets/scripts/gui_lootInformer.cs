/*
 * Shows a looted item's icon and name with its hearts and attack values, all set through
 * lootInformerINI. Disabling the informer, which also happens when it is destroyed, broadcasts
 * "gamePaused" false so the game resumes.
 */
using UnityEngine;
using System.Collections;

public class gui_lootInformer : MonoBehaviour {
  public tk2dSprite iconSpr;
  public tk2dTextMesh lootNameText;
  public tk2dTextMesh heartsText;
  public tk2dTextMesh swordsText;
  public int hearts;
  public int attack;
  public string lootNameString;
  
  [SerializeField] private GameObject menu;
  
  public void OnEnable() {
  }
  
  public void OnDisable() {
    Messenger.Broadcast("gamePaused",false);
  }

  public IEnumerator Start()
  {
    yield return 0;

    menu.transform.position = new Vector3(this.menu.transform.position.x, this.menu.transform.position.y, this.menu.transform.position.z);
  }

  /// <summary>
  /// iconSpr is a sprite name, looked up in the icon's current collection.
  /// </summary>
  public void lootInformerINI(int hearts, int attack, string iconSpr, string lootNameString) {
    this.iconSpr.spriteId = this.iconSpr.GetSpriteIdByName (iconSpr);
    this.lootNameString = lootNameString;
    lootNameText.text = this.lootNameString;
    lootNameText.Commit ();

    this.attack = attack;
    swordsText.text = attack.ToString ();
    swordsText.Commit ();

    this.hearts = hearts;
    heartsText.text = hearts.ToString ();
    heartsText.Commit ();
  }
}
