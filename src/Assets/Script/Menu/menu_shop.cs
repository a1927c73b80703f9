/*
 * Runs the in-dungeon shop: heart refills cost 150 gold and an attack point costs 300. Start plays
 * a sound, opens a coins panel through guiController.showCurrency, sets the z of every mob's
 * position to 6 and calls checkMoney, which sets each buy button's sprite and block from the
 * current gold. The "buyHP" and "buyAT" messages take gold, refresh the panel, add 10 hearts or
 * one base attack and check prices again. "menuExitShop" undoes the mob z change, hides the panel,
 * slides the menu away, unpauses and destroys the shop.
 */
using UnityEngine;
using System.Collections;

public class menu_shop : MonoBehaviour {

    public bool isPressed;

    [SerializeField]
    tk2dTextMesh hpPriceText;
    [SerializeField]
    tk2dTextMesh aTPriceext;

    currencyController curScript;
    [SerializeField]
    GameObject okbtn;
    [SerializeField]
    glowButton btnAt;
    [SerializeField]
    glowButton btnHp;
    [SerializeField]
    GameObject menu;
    shopScript shopObj;
    int price;
    #region
    /// <summary>
    /// Message names wire the shop's buttons to these coroutines. OnDisable removes the same three,
    /// so a destroyed shop no longer reacts to them.
    /// </summary>
    public void OnEnable()
    {
        Messenger.CoAddListener("buyHP", buyHP);
        Messenger.CoAddListener("buyAT", buyAT);
       
        Messenger.CoAddListener("menuExitShop", menuExit);
    }

    public void OnDisable()
    {
        Messenger.CoRemoveListener("buyHP", buyHP);
        Messenger.CoRemoveListener("buyAT", buyAT);
        Messenger.CoRemoveListener("menuExitShop", menuExit);
    }
    /// <summary>
    /// Each price has a "&lt;" and a "&gt;=" test that exclude each other, so each button always
    /// ends up in exactly one state. With 200 gold, the sword button is off and blocked (200 &lt;
    /// 300) and the heart button is on and unblocked (200 &gt;= 150).
    /// </summary>
    void checkMoney()
    {


        hpPriceText.text = 150.ToString();
        aTPriceext.text = 300.ToString();
        hpPriceText.Commit(); aTPriceext.Commit();
        if (dungeonManager.use.goldAmount < 300)
        {
            btnAt.selfSprite.spriteId = btnAt.selfSprite.GetSpriteIdByName("buySwordBtnOff");
            btnAt.additionalBlock = true;
        }
        if (dungeonManager.use.goldAmount < 150)
        {
            btnHp.selfSprite.spriteId = btnHp.selfSprite.GetSpriteIdByName("buyHeartBtnOff");
            btnHp.additionalBlock = true;
        }
        if (dungeonManager.use.goldAmount >= 300)
        {
            btnAt.selfSprite.spriteId = btnAt.selfSprite.GetSpriteIdByName("buySwordBtn");
            btnAt.additionalBlock = false;
        }
        if (dungeonManager.use.goldAmount >= 150)
        {
            btnHp.selfSprite.spriteId = btnHp.selfSprite.GetSpriteIdByName("buyHeartBtn");
            btnHp.additionalBlock = false;
        }
       

    }
    IEnumerator Start()
    {
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
        // Both buttons stay blocked until checkMoney runs at the end of Start, so nothing can be
        // bought while the shop opens.
        btnAt.additionalBlock = true;
        btnHp.additionalBlock = true;

        // The panel returned here is the one that buyHP, buyAT and menuExit later update and hide.
        curScript = guiController.use.showCurrency(dungeonManager.use.goldAmount,"coins");


        
        foreach (monster m in dungeonManager.use.activeMobs.Values)
        {
            m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 6f);

        }
        menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
        checkMoney();
        yield return new WaitForSeconds(0.1f);
        yield return 0;
    }
    #endregion



    IEnumerator buyHP()
    {
        // Blocking both buttons during the animation stops a second purchase from starting;
        // checkMoney unblocks whichever the remaining gold allows.
        btnHp.additionalBlock = true;
        btnAt.additionalBlock = true;
        // The price is taken here with no balance check of its own. The shown gate is the block
        // that checkMoney puts on the button.
        dungeonManager.use.goldAmount -= 150;
        // Shows the new total with a pulse, for example 400 turning into 250 after a heart
        // purchase.
        yield return StartCoroutine(curScript.coShowAmount(dungeonManager.use.goldAmount));
        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music["coin_drop2"]));

        dungeonManager.use.heartAmount += 10;
        checkMoney();

        yield return 0;
    }

    IEnumerator buyAT()
    {

        btnHp.additionalBlock = true;
        btnAt.additionalBlock = true ;
        dungeonManager.use.goldAmount -= 300;
        yield return StartCoroutine(curScript.coShowAmount(dungeonManager.use.goldAmount));
        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music["coin_drop2"]));
        dungeonManager.use.baseAt++;
        checkMoney();

        yield return 0;
    }

    IEnumerator menuExit()
    {
        foreach (monster m in dungeonManager.use.activeMobs.Values)
        {
            m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, -8f);

        }
        isPressed = false;

        // Started on dungeonManager rather than on this object, so the panel's slide-out goes on
        // after the shop destroys itself.
        dungeonManager.use.StartCoroutine(curScript.coHide());
        yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y, transform.position.y + 800, 0.05f, tween.SIDE.VERT));
        Messenger.Broadcast<bool>("gamePaused", false);
        Destroy(this.gameObject);
        yield return 0;
    }

   



}
