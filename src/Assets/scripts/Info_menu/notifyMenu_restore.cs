/*
 * A dialog that slides down from 600 units above into place when it starts. Two messages close it:
 * "notifyMenu_transact_close" slides it up, unpauses the game and destroys it.
 * "notifyMenu_transact_close2" slides and destroys it without unpausing.
 */
using UnityEngine;
using System.Collections;

public class notifyMenu_restore : MonoBehaviour {

    [SerializeField]
    GameObject menu;
    IEnumerator Start()
    {
        yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y + 600, transform.position.y, 0.05f, tween.SIDE.VERT));
    }
    void OnEnable()
    {
        // The menu object is renamed to "notifyMenu_transact", matching the message names this
        // dialog listens for.
        menu.name = "notifyMenu_transact";
        Messenger.CoAddListener("notifyMenu_transact_close", closeMenu);
        Messenger.CoAddListener("notifyMenu_transact_close2", closeMenu2);        
    }

    void OnDisable()
    {
        Messenger.CoRemoveListener("notifyMenu_transact_close", closeMenu);  
        Messenger.CoRemoveListener("notifyMenu_transact_close2", closeMenu2);  
    }

    /// <summary>
    /// Slides back up by 600 over 0.05s; the unpause broadcast happens only after the slide ends.
    /// </summary>
    IEnumerator closeMenu()
    {
        yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y, transform.position.y + 600, 0.05f, tween.SIDE.VERT));
        Messenger.Broadcast<bool>("gamePaused", false);
        Destroy(this.gameObject);
     }

    /// <summary>
    /// Same slide as closeMenu, but it leaves the pause state unchanged.
    /// </summary>
    IEnumerator closeMenu2()
    {
        yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y, transform.position.y + 600, 0.05f, tween.SIDE.VERT));
        Destroy(this.gameObject);
    }

}
