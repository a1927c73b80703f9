/*
 * Pausing quest message panel: enabling it pauses the game and hooks closeMenu to the closeMenu
 * message, and INI or SetMessage fill its texts and sprite. Start pushes every active monster to z
 * 6, and closeMenu returns them to z -8, slides the panel away, unpauses the game and destroys the
 * panel.
 */
using UnityEngine;
using System.Collections;


public class questMessage : base_messenger
{
    [SerializeField]
    tk2dTextMesh messageTextMesh;
    [SerializeField]
    tk2dTextMesh cashTextMesh;
    [SerializeField]
    tk2dTextMesh hpTextMesh;
    
    [SerializeField]
    tk2dTextMesh atTextMesh;
    [SerializeField]
    tk2dSprite questSprite;
    //-------
    public void INI(int hpAmount, int cashAmount, int swordAmount, string textID, string spriteID) 
    {
        messageTextMesh.text = textID;
        // tk2d text meshes show a new text only after Commit, so each assignment is followed by
        // one.
        messageTextMesh.Commit();
        cashTextMesh.text = cashAmount.ToString();
        hpTextMesh.text =  hpAmount.ToString();
        atTextMesh.text = swordAmount.ToString();
        atTextMesh.Commit();
        cashTextMesh.Commit();
        hpTextMesh.Commit();
        // Only an empty spriteID hides the sprite; any other value is looked up by name in the
        // sprite's collection.
        if (spriteID != string.Empty)
        {
            questSprite.spriteId = questSprite.GetSpriteIdByName(spriteID);
        }
        else
        {
            questSprite.gameObject.SetActive(false);
        }
         
    }
    //-------
    public override IEnumerator Start()
    {
        foreach (monster m in dungeonManager.use.activeMobs.Values)
        {
            m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 6f);
        }
        menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
        yield return 0;
    }
    //-------
    public override IEnumerator closeMenu()
    {
        dungeonManager.use.questEnd = false;

        
        if (dungeonManager.use != null)
        {
            foreach (monster m in dungeonManager.use.activeMobs.Values)
            {
                m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, -8f);
            }
        }

        // The panel is unpaused and destroyed only after the slide tween has finished.
        yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y + 100f, transform.position.y + 600f, 0.05f, tween.SIDE.VERT));
        Messenger.Broadcast<bool>("gamePaused", false);
        Destroy(gameObject);
    }
    //-------
    public void SetMessage(string message)
    {
        messageTextMesh.text = message;
        messageTextMesh.Commit();
    }
    //-------
    public override void OnEnable()
    {
        menu.name = "notifyMenu_message";
        Messenger.Broadcast<bool>("gamePaused", true);

        Messenger.CoAddListener("closeMenu", closeMenu);
    }
    //-------
    void OnDisable()
    {
        // Unhooking here keeps the message from calling a disabled or destroyed panel.
        Messenger.CoRemoveListener("closeMenu", closeMenu);
    }
}
