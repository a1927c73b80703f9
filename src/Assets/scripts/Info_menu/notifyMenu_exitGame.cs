/*
 * Exit-game confirmation popup. Enabling it pauses the game and listens for "closeMenu". Closing
 * slides it up, unblocks the end, music and continue buttons of the pauseMenu in pScript, and
 * destroys it; it broadcasts no unpause of its own. pScript must be set before the popup closes.
 */
using UnityEngine;
using System.Collections;

public class notifyMenu_exitGame : MonoBehaviour {

    [SerializeField]
    GameObject menu;
    [SerializeField]
    tk2dTextMesh messageTextMesh;
    public pauseMenu pScript;
    IEnumerator Start()
    {
        menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
        yield return 0;
    }

    void OnEnable()
    {
        menu.name = "notifyMenu_messageExitGame";
        Messenger.Broadcast<bool>("gamePaused", true);
        Messenger.CoAddListener("closeMenu", closeMenu);
    }

    void OnDisable()
    {
        Messenger.CoRemoveListener("closeMenu", closeMenu);


    }

    IEnumerator closeMenu()
    {

        yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y + 100, transform.position.y + 600, 0.05f, tween.SIDE.VERT));
        pScript.btnEnd.additionalBlock = false;
        pScript.musicBtn.additionalBlock = false;
        pScript.continueBtn.additionalBlock = false;
        Destroy(this.gameObject);
    }

}
