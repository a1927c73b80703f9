/*
 * A door that asks the hero to meet one randomly chosen challenge. The first click picks the
 * challenge, pauses the game and opens a gui_challengeDoor menu; SetChallenge also starts one
 * polling coroutine that checks a dungeonManager value every frame and calls openDoor once it is
 * met and no menu is open. openDoor animates the two door halves apart, puts parentObj back at its
 * tempPos, unpauses, unlocks it and destroys the door.
 */
using System.Collections;
using UnityEngine;

public class challengeDoor : baseObject
{

    /// <summary>
    /// The object behind the door; openDoor moves it to its stored tempPos and unlocks it.
    /// </summary>
    public baseObject parentObj;

    public qTYPE qType = qTYPE.none;

    public string spriteID;
    public string txt;
    public int qVal;

    [SerializeField]
    private Transform doorPiece1, doorPiece2;

    public CHALLENGETYPE challengeType = CHALLENGETYPE.none;

    public IEnumerator _splash()
    {
        // Tweens both halves to light grey over 0.25 s, then to black over 0.1 s; the caller waits
        // only 0.26 s.
        StartCoroutine(blink(new Color(0.7f, 0.7f, 0.7f, 1f), 0.25f));
        yield return new WaitForSeconds(0.26f);
        StartCoroutine(blink(new Color(0.0f, 0.0f, 0.0f, 1f), 0.1f));
    }

    private IEnumerator blink(Color col, float t)
    {
        tk2dBaseSprite spr1 = doorPiece1.GetComponent<tk2dBaseSprite>();
        tk2dBaseSprite spr2 = doorPiece2.GetComponent<tk2dBaseSprite>();

        StartCoroutine(tween.use.colorChange(spr1, col, t));
        StartCoroutine(tween.use.colorChange(spr2, col, t));

        yield return new WaitForSeconds(t);
    }

    public IEnumerator openDoor()
    {
        // Setting isClicked first makes the pollers and clicked ignore the door while it opens.
        isClicked = true;
        yield return new WaitForSeconds(0.3f);
        tk2dBaseSprite spr1 = doorPiece1.GetComponent<tk2dBaseSprite>();
        tk2dBaseSprite spr2 = doorPiece2.GetComponent<tk2dBaseSprite>();

        yield return StartCoroutine(_splash());
        StartCoroutine(tween.use.alpha(spr1, 0, 0.45f));
        StartCoroutine(tween.use.alpha(spr2, 0, 0.45f));

        // The halves slide 64 units apart horizontally while fading out over 0.45 s.
        StartCoroutine(tween.use.SlideOffSet(doorPiece1, -64, 0.35f, tween.SIDE.HOR));
        StartCoroutine(tween.use.SlideOffSet(doorPiece2, 64, 0.35f, tween.SIDE.HOR));
        yield return new WaitForSeconds(0.45f);
        parentObj.gameObject.transform.position = parentObj.GetComponent<baseObject>().tempPos;
        Messenger.Broadcast<bool>("gamePaused", false);
        parentObj.locked = false;
        // Destroying the door also ends its own running coroutines.
        Destroy(this.gameObject);
        yield return 0;
    }

    public IEnumerator returnBackToDoor()
    {
        // Closing the menu without opening clears isClicked, so pollers resume and the door can be
        // clicked again.
        isClicked = false;
        Messenger.Broadcast<bool>("gamePaused", false);
        yield return 0;
    }

    public void SetChallenge()
    {
        // Integer range 1..8 skips none, so every other challenge type can be picked.
        challengeType = (CHALLENGETYPE)Random.Range(1, 9);
        switch (challengeType)
        {
            case CHALLENGETYPE.killAll:
                StartCoroutine(checkKilled());
                qType = qTYPE.quest;
                txt = "I will open the door if you kill all monsters on the dungeon floor.";
                break;
            case CHALLENGETYPE.exploreAllMap:
                StartCoroutine(checkOpenMap());
                qType = qTYPE.quest;
                txt = "I will open the door if you explore all dungeon floor.";
                break;
            case CHALLENGETYPE.oneShot:
                StartCoroutine(oneShot());
                qType = qTYPE.quest;
                txt = "I will open the door if you kill a monster in one strike.";
                break;
            case CHALLENGETYPE.useMagic:
                StartCoroutine(checkMagic());
                qType = qTYPE.quest;
                txt = "I will open the door if you show me some magic.";
                break;

            case CHALLENGETYPE.wealthy:
                StartCoroutine(checkCash());
                qType = qTYPE.stats;
                txt = "I will open the door only to a rich hero.";
                // At tempDungeonNum 7 this asks for 70 gold.
                qVal = 10 * gameState.Instance.tempDungeonNum;
                spriteID = "goldenCoin_0";
                break;
            case CHALLENGETYPE.healthy:
                StartCoroutine(checkHealth());
                qType = qTYPE.stats;
                txt = "I will open the door only to a healthy hero.";
                // At tempDungeonNum 7: 50 + floor(3.5) = 53.
                qVal = 50 + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.5f);
                spriteID = "heart_gui";
                break;
            case CHALLENGETYPE.dangerous:
                StartCoroutine(checkAttack());
                qType = qTYPE.stats;
                txt = "I will open the door only to well armed hero.";
                // At tempDungeonNum 7: 1 + floor(1.75) = 2.
                qVal = 1 + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.25f);
                spriteID = "grandSword";
                break;
            case CHALLENGETYPE.lantern:
                StartCoroutine(checkLantern());
                qType = qTYPE.loot;
                txt = "It's very dark. Bring me a lantern.";
                spriteID = "loot/6";
                break;
        }
    }

    public override IEnumerator clicked()
    {
        if (isClicked) yield break;
        else if (!isClicked) isClicked = true;
        // The challenge is chosen lazily on the first click, so its poller only starts then.
        if (challengeType == CHALLENGETYPE.none) SetChallenge();

        // Pausing here is undone by openDoor or returnBackToDoor.
        Messenger.Broadcast<bool>("gamePaused", true);
        
        GameObject o = Instantiate(res.menus["menu_challengeDoor"], new Vector3(320f, 480, 0f), Quaternion.identity) as GameObject;
        o.GetComponent<gui_challengeDoor>().INI(qType.ToString(), txt, spriteID, qVal, this);

        yield return 0;
    }

    //challenges
    public IEnumerator checkOpenMap()
    {
        // Counts non-trap tiles once, when the challenge starts, and compares them with the cached
        // open-cell total.
        int valToExplore = 0;
        foreach (cellTile c in dungeonGenerator.use.cellTilesList)
        {
            if (c._contains != cellTile.CONTAINS.trap) valToExplore++;
        }

        while (true)
        {
            // The !isClicked check keeps pollers waiting while the menu is open.
            if (dungeonManager.use.openCellsCashed >= valToExplore && !isClicked)
            {         
                StartCoroutine(openDoor());
                yield break;
            }
            yield return 0;
        }
    }

    public IEnumerator oneShot()
    {
        while (true)
        {
            if (dungeonManager.use.isOneShot && !isClicked)
            {
                StartCoroutine(openDoor());
                break;
            }
            yield return 0;
        }
        yield return new WaitForSeconds(0.1f);
        // Resets the shared flag 0.1 s later; openDoor takes over a second, so this runs before
        // the door is destroyed.
        dungeonManager.use.isOneShot = false;
    }

    public IEnumerator checkKilled()
    {
        // Monster count is taken once at start; the door opens once challengeKilledEnemies reaches
        // it.
        int val = dungeonManager.use.allMobs.Count;
        while (true)
        {
            if (val <= dungeonManager.use.challengeKilledEnemies && !isClicked)
            {
                StartCoroutine(openDoor());
                yield break;
            }
            yield return 0;
        }
    }

    public IEnumerator checkMagic()
    {
        while (true)
        {
            if (dungeonManager.use.magicUsed && !isClicked)
            {
                StartCoroutine(openDoor());
                break;
            }
            yield return 0;
        }
        yield return new WaitForSeconds(0.1f);
        dungeonManager.use.magicUsed = false;
    }

    public IEnumerator checkCash()
    {
        while (true)
        {
            // Cash, health and sword checks compare against the qVal set in SetChallenge.
            if (dungeonManager.use.goldAmount >= qVal && !isClicked)
            {
                StartCoroutine(openDoor());
                yield break;
            }
            yield return 0;
        }
    }

    public IEnumerator checkHealth()
    {

        while (true)
        {
            if (dungeonManager.use.heartAmount >= qVal && !isClicked)
            {
                StartCoroutine(openDoor());
                yield break;
            }
            yield return 0;
        }
    }

    public IEnumerator checkAttack()
    {
        while (true)
        {
            if (dungeonManager.use.swordAmount >= qVal && !isClicked)
            {
                StartCoroutine(openDoor());
                yield break; 
            }
            yield return 0;
        }
    }

    public IEnumerator checkLantern()
    {
        while (true)
        {
            // Any lantern held opens it; no qVal is used.
            if (dungeonManager.use.haveLantern && !isClicked)
            {
                StartCoroutine(openDoor());
                yield break;
            }
            yield return 0;
        }
    }

    public enum CHALLENGETYPE
    {
        /// <summary>
        /// Order matters: SetChallenge casts 1..8 to these values, so none must stay first.
        /// </summary>
        none,killAll,oneShot,exploreAllMap,useMagic,wealthy,healthy,dangerous,lantern
    }

    public enum qTYPE
    {
        /// <summary>
        /// Its name is sent to the menu as a string.
        /// </summary>
        none,quest,stats,loot
    }
}
