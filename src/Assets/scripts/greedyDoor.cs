/*
 * Sets up a clickable door that pauses the game and opens a menu carrying a value rolled once and
 * kept for later clicks. It hands that value and the door itself to the menu's gui_greedyDoor
 * component. openDoor flashes both door halves grey then black, fades them and slides them apart,
 * moves parentObj to its tempPos, unpauses, unlocks parentObj and destroys the door.
 * returnBackToDoor only clears the click guard and unpauses, so the door can be clicked again.
 */
using System;
using System.Collections;
using UnityEngine;

public class greedyDoor : baseObject
{
    [SerializeField]
    private Transform doorPiece1;
    [SerializeField]
    private Transform doorPiece2;

    /// <summary>
    /// -1 means not rolled yet; once set to 0 or 1 it is reused on every later click.
    /// </summary>
    private int val = -1;
    public baseObject parentObj;

    public IEnumerator _splash()
    {
        StartCoroutine(blink(new Color(0.7f, 0.7f, 0.7f, 1), 0.25f));
        // The 0.26 s wait lets the 0.25 s grey tween finish before the black one starts.
        yield return new WaitForSeconds(0.26f);
        StartCoroutine(blink(new Color(0, 0, 0, 1), 0.1f));

    }

    IEnumerator blink(Color col, float t)
    {

        tk2dBaseSprite spr1 = doorPiece1.GetComponent<tk2dBaseSprite>();
        tk2dBaseSprite spr2 = doorPiece2.GetComponent<tk2dBaseSprite>();

        StartCoroutine(tween.use.colorChange(spr1, col, t));
        StartCoroutine(tween.use.colorChange(spr2, col, t));
        // Callers start blink without yielding on it, so this wait only ends blink itself and
        // never delays them.
        yield return new WaitForSeconds(t);
    }

    public IEnumerator openDoor()
    {
        yield return new WaitForSeconds(0.3f);
        tk2dBaseSprite spr1 = doorPiece1.GetComponent<tk2dBaseSprite>();
        tk2dBaseSprite spr2 = doorPiece2.GetComponent<tk2dBaseSprite>();

        // _splash returns right after starting the 0.1 s black tween, so the fade below overlaps
        // it.
        yield return StartCoroutine(_splash());
        StartCoroutine(tween.use.alpha(spr1, 0f, 0.45f));
        StartCoroutine(tween.use.alpha(spr2, 0f, 0.45f));
        StartCoroutine(tween.use.SlideOffSet(doorPiece1, -64, 0.35f, tween.SIDE.HOR));
        StartCoroutine(tween.use.SlideOffSet(doorPiece2, 64, 0.35f, tween.SIDE.HOR));
        // 0.45 s covers the longest tween (alpha 0.45 s; slides 0.35 s) before the door is
        // removed.
        yield return new WaitForSeconds(0.45f);
        parentObj.gameObject.transform.position = parentObj.GetComponent<baseObject>().tempPos;

        Messenger.Broadcast("gamePaused", false);

        parentObj.locked = false;
        // parentObj is unlocked before the door destroys itself, so the door stays clickable until
        // then.
        Destroy(gameObject);

        yield return 0;
    }

    public IEnumerator returnBackToDoor()
    {

        isClicked = false;
        Messenger.Broadcast("gamePaused", false);
        yield return 0;
    }

    public override IEnumerator clicked()
    {
        if (isClicked) yield break;
        isClicked = true;

        GameObject o = Instantiate(res.menus["menu_greedyDoor"], new Vector3(320f,
            480f, 0), Quaternion.identity) as GameObject;


        Messenger.Broadcast("gamePaused", true);
        if (val == -1)
        {
            val = 0;
            // Range(0, 101) returns 0..100, so 50 of the 101 rolls (51..100) give val 1.
            if (UnityEngine.Random.Range(0, 101) > 50) val = 1;
        }

        o.GetComponent<gui_greedyDoor>().INI(val, this);
        yield return 0;
    }
}
