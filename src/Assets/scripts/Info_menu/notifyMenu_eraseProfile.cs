/*
 * Asks for confirmation before erasing the profile. The erase message wipes the saved prefs,
 * unpauses the game, reloads the profile through mainMenu and destroys the dialog. The close
 * message only unpauses and destroys it.
 */
using UnityEngine;
using System.Collections;

public class notifyMenu_eraseProfile : MonoBehaviour {

    [SerializeField]
    GameObject menu;

    IEnumerator Start()
    {
        // Waits one frame before acting on the message.
        yield return 0;
        menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
    }

    void OnEnable()
    {
        menu.name = "notifyMenu_eraseProfile";
        Messenger.CoAddListener("eraseProfileNotifier_erase", eraseProfile);
        Messenger.CoAddListener("eraseProfileNotifier_close", closeMenu);        
    }

    void OnDisable()
    {
        Messenger.CoRemoveListener("eraseProfileNotifier_erase", eraseProfile);
        Messenger.CoRemoveListener("eraseProfileNotifier_close", closeMenu);  
        
    }

    IEnumerator eraseProfile()
    {
        yield return 0;

        // The prefs are erased before loadProfile runs, so the reload reads the cleared data.
        gameState.Instance.ErasePrefs();

      
        Messenger.Broadcast<bool>("gamePaused", false);
        mainMenu.use.loadProfile();
        Destroy(this.gameObject);
    }

    IEnumerator closeMenu()
    {
        yield return 0;
        menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
        Messenger.Broadcast<bool>("gamePaused", false);
        Destroy(this.gameObject);
    }
}
