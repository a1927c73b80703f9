/*
 * Opens the statue reward popup. On Start it sets the z of every active mob's stored position to
 * 6, shows the statue's coins and hp, adds both to the dungeon totals and raises the mood value by
 * one. closeMenu sets mob z to -8, slides the menu up, unpauses the game, broadcasts
 * "vanishStatue" and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class notify_statue : base_messenger {

    [SerializeField]
    tk2dTextMesh goldText;
    [SerializeField]
    tk2dTextMesh heartText;
   

    public override IEnumerator Start()
    {

        foreach (monster m in dungeonManager.use.activeMobs.Values)
        {
            m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 6f);

        }




        goldText.text = gameState.Instance.heroStatue.coins.ToString();
        goldText.Commit();
        heartText.text = gameState.Instance.heroStatue.hp.ToString();
        heartText.Commit();
        // The rewards are added once for each time Start runs, at the same moment the popup shows
        // them.
        dungeonManager.use.heartAmount += gameState.Instance.heroStatue.hp;
        dungeonManager.use.goldAmount += gameState.Instance.heroStatue.coins;
        gameState.Instance.moodButton.moodVal++;
        menu.transform.position = new Vector3(menu.transform.position.x, menu.transform.position.y, menu.transform.position.z);
        yield return 0;
        
       
    }
    public override IEnumerator closeMenu()
    {
        foreach (monster m in dungeonManager.use.activeMobs.Values)
        {
            m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, -8f);

        }


        // The menu slides from 100 to 600 units above this object's y over 0.05s. The unpause and
        // the "vanishStatue" broadcast wait until the slide has finished.
        yield return StartCoroutine(tween.use.Slide(menu.transform, transform.position.y + 100, transform.position.y + 600, 0.05f, tween.SIDE.VERT));
        Messenger.Broadcast<bool>("gamePaused", false);
        Messenger.CoBroadcast("vanishStatue");
        Destroy(this.gameObject);
    }

    void OnDisable()
    {
        // Unregisters on disable so this destroyed popup no longer answers "closeMenu".
        Messenger.CoRemoveListener("closeMenu", closeMenu);
    }

}
