/*
 * A clickable ally that, while enemies are active, takes a quarter of current hp from each monster
 * in activeMobs, shows fire and damage numbers, then vanishes after 0.2 s. Vanishing frees its
 * tile and counts it as a found ally. With no active enemies it only shows a hint message and
 * stays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class spirit_fire : npc {
    public bool clickedBool;

    public override void OnEnable() {
        StartCoroutine(coClick());
        StartCoroutine(eyeAnim());
    }

    public override IEnumerator clicked() {
        // clickedBool is set before the 0.2 s delay, so clicking again during it does not fire a
        // second volley.
        if (clickedBool) {
            yield break;
        }
        if (dungeonManager.use.activeMobs.Count == 0) {
            GameObject _g = (GameObject)Instantiate(res.menus["noteMenu_message"], new Vector3(320, 480, -8), Quaternion.identity);
            _g.GetComponent<notifyMenu_message>().SetMessage("Hello! I'm fire\nmage. Find enemies \nand click on me.");
            dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));    
        } else {
            clickedBool = true;
            foreach (monster m in dungeonManager.use.activeMobs.Values) {
                if (m != null) {
                    // The damage rounds up, so any monster with positive hp loses at least 1; for
                    // example, hp 10 loses ceil(2.5) = 3 and is left with 7.
                    int totalDamage = Mathf.CeilToInt(m.hp * 0.25f);
                    m.hp -= totalDamage;
                    Instantiate(res.fxs["fx_fireAOE"], new Vector3(m.transform.position.x, m.transform.position.y, -9f), Quaternion.identity);
                    guiController.use.StartCoroutine(guiController.use.showDamage(m.transform.position, totalDamage));
                }   
            }
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(coVanish());    
        }
        yield return 0;
    }

    IEnumerator coVanish() { 
        gameState.Instance.allyFind++;
        yield return 0;
        dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -8), Quaternion.identity);
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["Pfuh"]));
        // The tile is marked empty and returned to openTilesList before Destroy, so it can be used
        // again.
        parentTile.filled = false;
        parentTile._contains = cellTile.CONTAINS.nothing;
        playerManager.use.openTilesList.Add(parentTile);
        Destroy(gameObject);   
    }
}
