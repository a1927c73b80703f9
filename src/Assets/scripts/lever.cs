/*
 * A one-use lever: the first click rotates its pull to -70 degrees, turns its base green and opens
 * _gate. If the gate object is inactive, it first opens an ambush on the dungeon chest's tile and
 * afterwards calls MonsterNearOpenedChest.
 */
using UnityEngine;
using System.Collections;

public class lever : baseObject
{
    private bool isPressed = false;

    public override IEnumerator clicked()
    {
        // isPressed is never reset, so only the first click has any effect.
        if (isPressed) yield break;
        isPressed = true;

        StartCoroutine(switchLever());
    }

    public gates _gate;

    IEnumerator switchLever()
    {
        Transform leverPull = transform.Find("base/pull");
        tk2dSprite baseSprite = transform.Find("base").GetComponent<tk2dSprite>();
        // Waits for the 0.4 s rotation to finish before changing the sprite and opening the gate.
        yield return StartCoroutine(tween.use.rotateTo(leverPull, Quaternion.Euler(new Vector3(0,0,-70)), 0.4f));

        baseSprite.spriteId = baseSprite.GetSpriteIdByName("lever_green");

        if (_gate.gameObject.active)
        {
            _gate.StartCoroutine(_gate.openGate());
        }
        else
        {
            dungeonGenerator.use._chest.parentTile.OpenAmbush();
            _gate.StartCoroutine(_gate.openGate());
            dungeonGenerator.use.MonsterNearOpenedChest();
        }

        yield return 0;
    }
}
