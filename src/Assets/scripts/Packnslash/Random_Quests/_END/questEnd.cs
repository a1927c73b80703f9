/*
 * Quest result panel that both shows and grants rewards: INI writes the heart, sword and cash
 * amounts into their texts, hides each text whose amount is zero, shows a coin informer, and adds
 * the hearts to dungeonManager's heartAmount and the swords to its baseAt. Enabling the panel
 * pauses the game and hooks the inherited closeMenu to the closeMenu message, and disabling it
 * unhooks it. Start spawns a particle above the panel and moves the active monsters to z 6.
 */
using UnityEngine;
using System.Collections;


public class questEnd : base_messenger
{
    [SerializeField]
    tk2dTextMesh messageTextMesh;
    [SerializeField]
    tk2dTextMesh cashTextMesh;
    [SerializeField]
    tk2dTextMesh swordTextMesh;
    [SerializeField]
    tk2dTextMesh heartTextMesh;
    [SerializeField]
    GameObject happy;

    [SerializeField]
    tk2dSprite questSprite;

    /// <summary>
    /// Same as the four-argument INI, except that smiley also turns the happy object on or off.
    /// </summary>
    public void INI(int hpAmount, int cashAmount, int swordsAmount, string text, bool smiley) 
    {
        happy.SetActiveRecursively(smiley);
        messageTextMesh.text = text;
        messageTextMesh.Commit();
        //----------
        if (hpAmount != 0)
        {
            heartTextMesh.text = hpAmount.ToString();
            heartTextMesh.Commit();
        }
        else
        {
            heartTextMesh.gameObject.SetActiveRecursively(false);
        }
        //----------
        if (swordsAmount != 0)
        {
            swordTextMesh.text = swordsAmount.ToString();
            swordTextMesh.Commit();
        }
        else
        {
            swordTextMesh.gameObject.SetActiveRecursively(false);
        }
        //----------
        if (cashAmount != 0)
        {
            cashTextMesh.text = cashAmount.ToString();
            cashTextMesh.Commit();
        }
        else
        {
            cashTextMesh.gameObject.SetActiveRecursively(false);
        }
        // The informer is created even when cashAmount is 0, although the cash text is hidden
        // above in that case.
        guiController.use.createCurrencyInformer(cashAmount,"coins" );
        // Rewards are applied as soon as INI runs, so calling it twice grants them twice, and a
        // negative amount lowers the total.
        dungeonManager.use.heartAmount += hpAmount;
        if (swordsAmount != 0)
        {
            dungeonManager.use.baseAt += swordsAmount;
        }
    }
    //-------
    public void INI(int hpAmount, int cashAmount, int swordsAmount, string text)
    {
        messageTextMesh.text = text;
        messageTextMesh.Commit();
        //----------
        if (hpAmount != 0)
        {
            heartTextMesh.text = hpAmount.ToString();
            heartTextMesh.Commit();
        }
        else
        {
            heartTextMesh.gameObject.SetActiveRecursively(false);
        }
        //----------
        if (swordsAmount != 0)
        {
            swordTextMesh.text = swordsAmount.ToString();
            swordTextMesh.Commit();
        }
        else
        {
            swordTextMesh.gameObject.SetActiveRecursively(false);
        }
        //----------
        if (cashAmount != 0)
        {
            cashTextMesh.text = cashAmount.ToString();
            cashTextMesh.Commit();
        }
        else
        {
            cashTextMesh.gameObject.SetActiveRecursively(false);
        }
        guiController.use.createCurrencyInformer(cashAmount, "coins");
        dungeonManager.use.heartAmount += hpAmount;
        if (swordsAmount != 0)
        {
            dungeonManager.use.baseAt += swordsAmount;
        }
    }
    //-------
    

    public override IEnumerator Start()
    {
        // The particle spawns 300 units above the panel at z -8.
        Instantiate(res.tempObjects["particle"], new Vector3(transform.position.x, transform.position.y + 300f, -8f), Quaternion.identity);
        menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
        foreach (monster m in dungeonManager.use.activeMobs.Values)
        {
            // Monsters get the same z of 6 that questMessage gives them while its panel is up.
            m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 6f);
        }
       
 
        yield return 0;
    }
    //-------
    public override void OnEnable()
    {
        menu.name = "notifyMenu_message";
        Messenger.Broadcast<bool>("gamePaused", true);

        Messenger.CoAddListener("closeMenu", closeMenu);
    }
    void OnDisable()
    {
        Messenger.CoRemoveListener("closeMenu", closeMenu);
    }
    /// <summary>
    /// Replaces the text set by INI without touching the amounts.
    /// </summary>
    public void SetMessage(string message)
    {
        messageTextMesh.text = message;
        messageTextMesh.Commit();
    }

}
