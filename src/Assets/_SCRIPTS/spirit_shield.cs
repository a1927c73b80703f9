/*
 * An ally shield with three lives that monsters can be redirected to attack. npcAction collects
 * its child sprites and broadcasts switchTarget so monsters aim at it. Each write to lives updates
 * the counter text, plays a random hit sound and flashes the sprites, and at zero or below the
 * shield vanishes and broadcasts switchTarget back to the hero. Clicking it only shows a message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class spirit_shield : npc {
    public bool clickedBool;
    private int _lives = 3;

    public int lives {
        get { 
            return _lives;
        }
        set { 
            _lives = value;
            // Commit applies the changed text to the tk2d text mesh.
            textHit.text = _lives.ToString();
            textHit.Commit();
            StartCoroutine(soundManager.Instance.playSound(res.music[hitSoundIDS[Random.Range(0, hitSoundIDS.Length)]]));
            StartCoroutine(blink(new Color(0.7f,0.7f,0.7f, 1.0f), 0.1f));
            if (_lives <= 0) {
                StartCoroutine(coVanish());    
            }
        }
    }

    [SerializeField]
    private tk2dTextMesh textHit;

    private bool isBlinking;

    protected IEnumerator blink(Color col, float t) {
        // A blink requested while another is running is dropped, not queued.
        if (isBlinking) {
            yield break;
        }
        isBlinking = true;

        for (int i = 0; i < selfSprites.Count; i ++) {
            selfSprites[i].color = col;
        }
        yield return new WaitForSeconds(t);
        for (int i = 0; i < selfSprites.Count; i ++) {
            // After t seconds every collected sprite is set to opaque black, not to its earlier
            // colour.
            selfSprites[i].color = new Color(0,0,0,1);
        }  
        isBlinking = false;
    }

    public string[] hitSoundIDS = new string[2];
    private List<tk2dBaseSprite> selfSprites = new List<tk2dBaseSprite>();

    void Start() {
        StartCoroutine(coClick());
    }

    public override void OnEnable() {
        StartCoroutine(coClick());
        // Resetting the field instead of the lives property skips the hit sound, blink and vanish
        // check.
        _lives = 3;
        textHit.text = _lives.ToString();
        textHit.Commit();
        StartCoroutine(animHandle());
    }

    private void AddSprites(GameObject g) {
        foreach (Transform obj in g.transform) {
            // The method recurses only into children that carry a sprite and are not named shadow
            // or num, so sprites under a plain child object are not collected.
            if (obj.gameObject.GetComponent<tk2dBaseSprite>() && obj.gameObject.name != "shadow" && obj.gameObject.name != "num") {
                selfSprites.Add(obj.gameObject.GetComponent<tk2dBaseSprite>());
                AddSprites(obj.gameObject);
            }
        }
    }

    public override void npcAction() {
        AddSprites(gameObject);
        _lives = 3;
        textHit.text = _lives.ToString();
        textHit.Commit();
        // The broadcast is sent only when Messenger already has an entry for switchTarget.
        if (Messenger.eventTable.ContainsKey("switchTarget")) {
            Messenger.Broadcast<monster.TARGET, GameObject>("switchTarget", monster.TARGET.shield, gameObject);
        }
    }

    public override IEnumerator clicked() {
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
        GameObject _g = (GameObject)Instantiate(res.menus["noteMenu_message"], new Vector3(320, 480, -8), Quaternion.identity);
        _g.GetComponent<notifyMenu_message>().SetMessage("Hello! I will protect you from 3 attacks.");
        yield return 0;
    }

    IEnumerator coVanish() { 
        yield return 0;
        gameState.Instance.allyFind++;
        // This points monsters back at the hero object before the shield is destroyed.
        Messenger.Broadcast<monster.TARGET, GameObject>("switchTarget", monster.TARGET.hero, playerManager.use.heroObj);
        dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -8), Quaternion.identity);
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["Pfuh"]));
        parentTile.filled = false;
        parentTile._contains = cellTile.CONTAINS.nothing;
        playerManager.use.openTilesList.Add(parentTile);
        Destroy(gameObject);   
    }

}
