/*
 * Steps through a paged tutorial. OnEnable pauses the game and listens for "closeMenu" and
 * "proceedTutorial". Start hides every page and shows the first. Each "proceedTutorial" swaps to
 * the next page. Past the last page it grants 150 coins once and closes. Closing sets firstTime to
 * 0 in PlayerPrefs, slides the menu away, unpauses, starts the game through gameState and destroys
 * the tutorial.
 */
using UnityEngine;
using System.Collections;

public class tutorial_notify : MonoBehaviour {
    
    [SerializeField]
    GameObject menu;

    [SerializeField]
    GameObject[] parts = new GameObject[5];
    int part;
    bool once;

    IEnumerator Start()
    {
        foreach (GameObject obj in parts)
        {
            obj.SetActiveRecursively(false);
        }
        parts[0].SetActiveRecursively(true);
  

        menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
        yield return 0;
    }
    void OnEnable()
    {
        menu.name = "manual";
        Messenger.Broadcast<bool>("gamePaused", true);
        Messenger.CoAddListener("closeMenu", closeMenu);
        Messenger.AddListener("proceedTutorial", nextPart);        
    }

    void OnDisable()
    {
        Messenger.CoRemoveListener("closeMenu", closeMenu);        
        Messenger.RemoveListener("proceedTutorial", nextPart);
    }

    void nextPart()
    {
        // once makes sure the reward and the close happen a single time, even if "proceedTutorial"
        // arrives again during the slide-out.
        if (once) return;
        // With 5 pages, part goes 0 to 4. The call made while page 4 is shown closes the tutorial
        // instead of moving on.
        if (part >= parts.Length - 1 && !once)
        {
            once = true;
            gameState.Instance.coins += 150;
            StartCoroutine(closeMenu());
            return;

        }
        parts[part].SetActiveRecursively(false);
        part++;
        parts[part].SetActiveRecursively(true);

    }


    IEnumerator closeMenu()
    {
        gameState.Instance.firstTime = 0;
        PlayerPrefs.SetInt("firstTime", gameState.Instance.firstTime);

        yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y + 100, transform.position.y + 600, 0.05f, tween.SIDE.VERT));
        Messenger.Broadcast<bool>("gamePaused", false);
        // Started on gameState because this object is destroyed on the next line, which would stop
        // a coroutine started on it.
        gameState.Instance.StartCoroutine(gameState.Instance.startGameGromTutorial());

        Destroy(this.gameObject);
    }
}
