/*
 * Reward chest on an arena tile: AddDoors covers it with an arena door, and a click opens it once,
 * pauses the game and shows the arena-finished menu.
 */
using UnityEngine;
using System.Collections;

public class rewardChest : baseObject
{
    public arenaDoor scriptDoor;
    public bool opened;
    //-------
    public override void OnEnable()
    {

    }
    //-------
    public void AddDoors()
    {
        tempPos = gameObject.transform.position;
        Vector3 pos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, parentTile.selfObject.transform.position.z - 0.2f);
        // The chest ends up 3 units below the door and 0.1 further along z than it.
        gameObject.transform.position = pos + new Vector3(0, -3, 0.1f);
        GameObject go = Instantiate(res.tempObjects["arenaDoor"], pos, Quaternion.identity) as GameObject;
        arenaDoor scriptDoor = go.GetComponent<arenaDoor>();
        scriptDoor.StartCoroutine(scriptDoor.coClick());
        scriptDoor.isActive = true;
        scriptDoor.parentTile = parentTile;
        scriptDoor.parentObj = GetComponent<baseObject>();
        // The local door variable shadows the field, so this line is what keeps the door on the
        // chest.
        this.scriptDoor = scriptDoor;
    }
    //-------
    public override IEnumerator  clicked()
    {
        // The opened flag makes every later click return at once.
        if (opened)
        {
           yield break;
        }
       
        opened = true;
        StartCoroutine(soundManager.Instance.playSound(res.music["chestOpen"]));
        Messenger.Broadcast<bool>("gamePaused", true);
        
        
        selfSprite.spriteId = selfSprite.GetSpriteIdByName("rewardChestOpened");
		dungeonManager.use.chestEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 20, -9.9f), Quaternion.identity);
        // The menu appears 0.3 s after the open sprite and the effect.
        yield return new WaitForSeconds(0.3f);
        Instantiate(res.menus["menu_arenaFinished"], new Vector3(-475f,480f,0f),Quaternion.identity);

        
       
        yield return 0;
    }
}
