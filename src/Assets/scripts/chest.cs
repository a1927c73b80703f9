/*
 * A chest tile object that, when clicked with no gates attached, opens once: it marks the tile
 * unfilled, swaps to the opened sprite, plays an effect and sound, then shows a crystal icon
 * rising and blinking out before reporting one crystal of its type to the GUI. The crystall struct
 * maps a type index to a sprite name and health or attack bonus. openChest is a separate instant
 * path that only counts a looted bag.
 */
using System.Collections;
using UnityEngine;

public class chest : baseObject
{
    public bool opened;
    public gates _gates;
    public crystall _crystall;

    private void Start()
    {

    }

    public override IEnumerator clicked()
    {
        yield return 0;
        // opened is set at the start of performOpenChest, so later clicks stop here; a chest with
        // gates never opens this way.
        if (opened) yield break;
        if (_gates != null) yield break;

        StartCoroutine(performOpenChest());
    }



    public override void OnEnable()
    {
        if (_gates != null)
            _gates.gameObject.SetActiveRecursively(true);
    }

    public struct crystall
    {
        public enum TYPE
        {
            life, attack, hibrid
        }
        public string sprID;
        public TYPE _type;
        public int hp;
        public int at;

        /// <summary>
        /// Index 0 red gives 1 hp, 1 yellow 1 attack, 2 blue both; other values keep the empty
        /// sprite and zero bonuses.
        /// </summary>
        public crystall(int val)
        {
            sprID = string.Empty;
            hp = 0;
            at = 0;
            _type = (TYPE)val;
            switch (val)
            {
                case 0:
                    sprID = "crystall_red";
                    hp = 1;
                    break;
                case 1:
                    sprID = "crystall_yellow";
                    at = 1;
                    break;
                case 2:
                    sprID = "crystall_blue";
                    hp = 1;
                    at = 1;
                    break;
            }
        }
    }

    IEnumerator showObject()
    {
        Vector3 pos = selfSprite.gameObject.transform.position;
        GameObject prefab = Resources.Load("sprite") as GameObject;
        GameObject o = Instantiate(prefab, new Vector3(pos.x, pos.y, pos.z - 1), Quaternion.identity) as GameObject;
        Transform tr = o.transform;

        tk2dSprite iconSprite = o.GetComponent<tk2dSprite>();
        // Sprite collection 5 of dungeonManager.sprDatas is where the crystal name is looked up.
        iconSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5], 0);
        iconSprite.spriteId = iconSprite.GetSpriteIdByName(_crystall.sprID);


        // Below y 900 the icon rises 80 units; higher up it bounces, netting 100 - 110 + 30 - 35 =
        // -15 units.
        if (pos.y < 900f)//appear
            yield return StartCoroutine(tween.use.SlideOffSet(tr, 80, 0.4f, tween.SIDE.VERT));
        else
        {
            yield return StartCoroutine(tween.use.SlideOffSet(tr, 100, 0.1f, tween.SIDE.VERT));
            yield return StartCoroutine(tween.use.SlideOffSet(tr, -110, 0.1f, tween.SIDE.VERT));
            yield return StartCoroutine(tween.use.SlideOffSet(tr, 30, 0.1f, tween.SIDE.VERT));
            yield return StartCoroutine(tween.use.SlideOffSet(tr, -35, 0.1f, tween.SIDE.VERT));
        }

        yield return new WaitForSeconds(0.2f);//wait
        // Blinks with shrinking gaps: off and on for 0.08, 0.06, 0.04 and 0.02 s each, 0.4 s in
        // total.
        int t = 4;
        while (t > 0)
        {
            iconSprite.color = new Color(0, 0, 0, 0);
            yield return new WaitForSeconds(t * 0.02f);
            iconSprite.color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(t * 0.02f);
            t--;
        }

        iconSprite.color = new Color(0, 0, 0, 0);//disposing

        yield return new WaitForSeconds(0.2f);
        Destroy(tr.gameObject);
    }

    public IEnumerator performOpenChest()
    {


        // Type is fixed at 0, so each opening yields a red life crystal.
        int crystallType = 0;
        _crystall = new crystall(crystallType);

        opened = true;
        parentTile.filled = false;
        selfSprite.spriteId = selfSprite.GetSpriteIdByName("chestSilverOpened");
        dungeonManager.use.chestEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 20, -9.9f), Quaternion.identity);
        StartCoroutine(soundManager.Instance.playSound(res.music["chestOpen"]));

        //show ico
        yield return StartCoroutine(showObject());

        switch (_crystall._type)
        {
            case crystall.TYPE.life:
                guiController.use.createCurrencyInformer(1, "redCrystalls");
                break;
            case crystall.TYPE.attack:
                guiController.use.createCurrencyInformer(1, "yellowCrystalls");
                break;
            case crystall.TYPE.hibrid:
                guiController.use.createCurrencyInformer(1, "blueCrystalls");
                break;
        }

        yield return 0;
    }

    public void openChest()
    {
        gameState.Instance.looterNum++;
        opened = true;
        parentTile.filled = false;
        selfSprite.spriteId = selfSprite.GetSpriteIdByName("consumableBag_open");
    }
}
