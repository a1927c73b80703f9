/*
 * Models one dungeon grid cell: its tile sprites, hit points, open and passable state, and the
 * object (monster, item, exit, npc and so on) placed on it. Generation code calls one of the Add
 * methods, which spawns the object, usually hidden, and records its kind in _contains. Setting hp
 * to zero or below calls Open, which swaps in the floor sprite and reveals and initialises the
 * object; passibleHandler then makes the orthogonal neighbours reachable. Neighbours are found by
 * id arithmetic on the shared dungeonManager.use.TileList, bounded by dungeonGenerator.use.rows
 * and columns. A revealed melee monster marks the surrounding closed cells as blocked through
 * monsterBlock and blockedFunc, and a ranged monster's cell opens on the next mouse click through
 * checkRanged and OpenAmbush.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Plain C# class, not a MonoBehaviour: it drives Unity objects through selfObject and container,
/// reads and writes shared grid and game state through static singletons (dungeonManager.use,
/// dungeonGenerator.use, gameState.Instance), and borrows their StartCoroutine for every coroutine
/// it starts.
/// </summary>
public class cellTile
{
    /// <summary>
    /// Icon drawn over the closed cell; Open destroys it, while OpenAmbush leaves it in place.
    /// </summary>
    public GameObject iconSpriteObj;
    /// <summary>
    /// Starts at 1, so an ordinary cell opens on the first assignment of 0 or less; toughBlock
    /// raises it to 4.
    /// </summary>
    private int _hp = 1;

    /// <summary>
    /// Every assignment reacts at once: 0 or below opens the cell and hides the crack overlay, and
    /// any positive value redraws the crack through Harm. After toughBlock, assigning 3, 2 and 1
    /// shows crack_1, crack_2 and crack_3, and 0 opens the cell. The setter does not look at
    /// opened, so assigning 0 again runs Open again.
    /// </summary>
    public int hp
    {
        get
        { return _hp; }
        set
        {
            _hp = value;

            if (hp <= 0)
            {
                Open();

                // The crack overlay is hidden once the block breaks so only the floor sprite
                // remains.
                if (crackSprite != null && crackSprite.gameObject.active)
                {
                    crackSprite.gameObject.active = false;
                }
            }
            else
            {
                Harm();
            }
        }

    }
	/// <summary>
	/// Its integer value is inserted into every tile sprite name; castle (1) yields names starting
	/// with biom_1_.
	/// </summary>
	public enum BIOMTYPE
	{
		none=0,
		castle=1	
	}
	/// <summary>
	/// Kind of object on the cell, set by the Add methods. Several adders share one value (lootBag
	/// covers weapon, banner, loot bag, spell book and arena chest; lever covers lever, monster
	/// pit, shop and statue), so it tells this code how to treat the cell, not which prefab was
	/// spawned.
	/// </summary>
	public enum CONTAINS
	{
		nothing=0,
		monster=1,
		sword=2,
		heart=3,
		coin=4,
		exit=5,
		food=6,
		trap=7,
		chest=8,
		starterNode=9,
		lootBag=10,
		biomStop=11,
		npc=12,
		lever=13,
		minigame=14,
		questObject=15,
		barrel=16,
		slot=17
	}
	/// <summary>
	/// Scene object of the tile; the constructors rename it and read its tileSprite,
	/// incognitaSprite and shadow children.
	/// </summary>
	public GameObject selfObject;
	/// <summary>
	/// Object spawned on this cell by an Add method; most adders deactivate it until Open or
	/// OpenAmbush reactivates it.
	/// </summary>
	public GameObject container;	
	public tk2dSprite selfSprite;
    public tk2dSprite incognitaSprite;

	/// <summary>
	/// baseObject component of container, cached by every adder except AddGates.
	/// </summary>
	public baseObject bsObjScript;
    /// <summary>
    /// Both names are picked once at construction; Open and OpenAmbush show sprOpenedTileID, and
    /// toughBlock overwrites sprClosedTileID.
    /// </summary>
    public string  sprOpenedTileID;
    public string sprClosedTileID;
    public int id;
    public int row;
    public int column;
    /// <summary>
    /// Defaults to nothing; Open and OpenAmbush add only such empty cells to
    /// playerManager.use.openTilesList.
    /// </summary>
    public CONTAINS _contains;
    public bool filled;
    public bool opened;
    /// <summary>
    /// Set by blockedFunc when an adjacent revealed monster marks this closed cell; only
    /// deblockedFunc clears it.
    /// </summary>
    public bool blocked;
    /// <summary>
    /// Set by passibleHandler on this cell and on its neighbours once an adjacent cell opens; the
    /// arena constructor starts it true.
    /// </summary>
    public bool passible;
    /// <summary>
    /// Stays true until a monster is revealed here; OpenAmbush re-runs passibleHandler for a chest
    /// only while it is still true.
    /// </summary>
    public bool canPass=true;
	/// <summary>
	/// Set by the pickup adders: sword, heart, stop, weapon, gold and food.
	/// </summary>
	public bool consumable;
    /// <summary>
    /// When a neighbour's passibleHandler reaches a cell with this flag, it clears the flag and
    /// spreads passibility from that cell as well.
    /// </summary>
    public bool openedFromAmbush;
    public cellTile parentCell;
    /// <summary>
    /// Null until toughBlock creates it; Harm and the hp setter skip it while it is null.
    /// </summary>
    public tk2dSprite crackSprite;
    /// <summary>
    /// Disabled on ordinary cells and enabled on arena blocks at construction; passibleHandler
    /// enables it once the cell borders an open one.
    /// </summary>
    public BoxCollider bCollider;
    public BIOMTYPE biomType;
    public List<GameObject> markPrefab = new List<GameObject>();
#region A* *************
    #region variables
    /// <summary>
    /// Path-search scores; this file only stores them behind the F, G and H properties and never
    /// assigns them.
    /// </summary>
    private int _F;
    private int _G;
    private int _H;
    #endregion
    #region Property

    public int F
    {
        get
        {
            return _F;
        }
        set
        {
            _F = value;
        }
    }
    public int G
    {
        get
        {
            return _G;
        }
        set
        {
            _G = value;
        }
    }
    public int H
    {
        get
        {
            return _H;
        }
        set
        {
            _H = value;
        }
    }
    #endregion
#endregion A*

    #region ini   
    /// <summary>
    /// Builds a closed cell with a random grey tint, a random quarter-turn rotation, the tile, fog
    /// and shadow sprites scaled to 1.2, and a box collider sized from the tile sprite's bounds
    /// that stays disabled until passibleHandler enables it.
    /// </summary>
    public cellTile(GameObject selfObject,int id, int row, int column,BIOMTYPE biomType)
    {
        this.selfObject = selfObject;
        this.id = id;
        this.row = row;
        this.column = column;
        selfSprite = selfObject.transform.Find("tileSprite").GetComponent<tk2dSprite>();
        incognitaSprite = selfObject.transform.Find("incognitaSprite").GetComponent<tk2dSprite>();
        this.selfObject.name = "cell_" + this.id;
        // One shade for r, g and b keeps the tint grey, between 0.6 and 0.9, with alpha fixed at
        // 1.
        float val = UnityEngine.Random.Range(0.6f, 0.9f);
        selfSprite.color = new Color(val, val, val,1f);

        // Integer Random.Range excludes its upper bound, so the angle is 0, 90, 180 or 270.
        this.selfObject.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0,4) * 90);
        this.biomType = biomType;
        selfSprite.scale = new Vector3(1.2f, 1.2f, 1.2f);
        incognitaSprite.scale = new Vector3(1.2f, 1.2f, 1.2f);

        tk2dSprite shadow = selfObject.transform.Find("shadow").GetComponent<tk2dSprite>();
         
        shadow.scale = new Vector3(1.2f, 1.2f, 1.2f);
        BoxCollider bC= this.selfObject.AddComponent<BoxCollider>();
        bC.extents = selfSprite.GetBounds().extents;
        bCollider = bC;
        bCollider.enabled = false;

        int count = 0;
        // Rolls 0 to 100: 0–55 gives variant 0, 56–85 variant 1 and 86–100 variant 2 (56, 30 and
        // 15 of 101 outcomes). The second if overrides the first, so a roll of 90 gives 2 and, for
        // castle, the floor name biom_1_floor_2.
        int random =UnityEngine.Random.Range(0, 101);
        if (random > 55)
        {  count = 1; }
        if (random > 85)
        { count = 2; }
        sprOpenedTileID = "biom_" + (int)biomType + "_floor_" + count;

        count = 0;
        // An independent roll picks the closed-wall variant the same way, so the floor and wall
        // variants of one cell need not match.
        random = UnityEngine.Random.Range(0, 101);
        if (random > 55)
        { count = 1; }
        if (random > 85)
        { count = 2; }
        sprClosedTileID = "biom_" + (int)biomType + "_cell_" + count;
        // Closed cells show the wall sprite; Open swaps in the floor sprite.
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprClosedTileID);
    }

    /// <summary>
    /// Builds an arena block that is already open. It makes the same random tint, rotation and
    /// variant rolls, but it enables its collider, shows the floor sprite, and is marked opened,
    /// unblocked and passible. It also gets the z shift and the shadow and fog hiding that Open
    /// applies.
    /// </summary>
    public cellTile(GameObject selfObject, int id, int row, int column, BIOMTYPE biomType, int nullVal)
    {
        this.selfObject = selfObject;
        this.id = id;
        this.row = row;
        this.column = column;
        selfSprite = selfObject.transform.Find("tileSprite").GetComponent<tk2dSprite>();
        incognitaSprite = selfObject.transform.Find("incognitaSprite").GetComponent<tk2dSprite>();
        this.selfObject.name = "arenaBlock_" + this.id;
        float shade = UnityEngine.Random.Range(0.6f, 0.9f);
        selfSprite.color = new Color(shade, shade, shade, 1f);

        this.selfObject.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 4) * 90);
        this.biomType = biomType;
        selfSprite.scale = new Vector3(1.2f, 1.2f, 1.2f);
        incognitaSprite.scale = new Vector3(1.2f, 1.2f, 1.2f);

        tk2dSprite shadowSprite = selfObject.transform.Find("shadow").GetComponent<tk2dSprite>();
        shadowSprite.scale = new Vector3(1.2f, 1.2f, 1.2f);

        BoxCollider collider = this.selfObject.AddComponent<BoxCollider>();
        collider.extents = selfSprite.GetBounds().extents;
        bCollider = collider;
        // Enabled at once here, whereas the closed-cell constructor leaves it disabled.
        bCollider.enabled = true;

        int variant = 0;
        int roll = UnityEngine.Random.Range(0, 101);
        if (roll > 55)
        { variant = 1; }
        if (roll > 85)
        { variant = 2; }
        sprOpenedTileID = "biom_" + (int)biomType + "_floor_" + variant;

        variant = 0;
        roll = UnityEngine.Random.Range(0, 101);
        if (roll > 55)
        { variant = 1; }
        if (roll > 85)
        { variant = 2; }
        sprClosedTileID = "biom_" + (int)biomType + "_cell_" + variant;

        // arena blocks start already opened
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprOpenedTileID);
        opened = true;
        blocked = false;
        passible = true;
        // Same shift as Open: opened tiles sit 5 units further along z than closed ones.
        selfObject.transform.position += new Vector3(0, 0, 5);
        selfObject.transform.Find("shadow").gameObject.active = false;
        incognitaSprite.gameObject.active = false;
    }
    #endregion

    #region helpers
    /// <summary>
    /// Shows the crack overlay and picks crack_1, crack_2 or crack_3 for hp 3, 2 or 1. Any other
    /// positive hp activates the overlay but leaves its sprite unchanged. It returns at once when
    /// no crack sprite exists, which is the case for cells that never went through toughBlock.
    /// </summary>
    private void Harm()
    {
        if (crackSprite == null) return;
        crackSprite.gameObject.active = true;
        switch (hp)
        {
            case 3:
                crackSprite.spriteId = crackSprite.GetSpriteIdByName("crack_1");
               break;
            case 2:
                crackSprite.spriteId = crackSprite.GetSpriteIdByName("crack_2");
                break;
            case 1:
                crackSprite.spriteId = crackSprite.GetSpriteIdByName("crack_3");
                break;
        }
    }

    /// <summary>
    /// Runs passibleHandler on this cell once for each orthogonal neighbour that is already opened.
    /// It does nothing when none is open, and when several are it repeats the same work and the fog
    /// tweens. A biomStop cell is skipped entirely.
    /// </summary>
    public void passibleHandlerArcherException() {
        if (_contains == CONTAINS.biomStop) return;

        if (column > 0 && dungeonManager.use.TileList[id - 1].opened)
        {
            passibleHandler();
        }
        if (column < dungeonGenerator.use.columns - 1 && dungeonManager.use.TileList[id + 1].opened)
        {
            passibleHandler();
        }
        if (row < dungeonGenerator.use.rows - 1 && dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1].opened)
        {
            passibleHandler();
        }
        if (row > 0 && dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1].opened)
        {
            passibleHandler();
        }    
    }

    /// <summary>
    /// For each orthogonal neighbour in range, it fades the neighbour's fog sprite, marks the
    /// neighbour passible and enables its collider, and does the same for this cell. The bounds
    /// checks test column against columns and row against rows before TileList is indexed. A
    /// biomStop cell returns without changing anything.
    /// </summary>
    public void passibleHandler()
    {
        if (_contains == CONTAINS.biomStop) return;

        // The left neighbour, id − 1, is used only when column > 0.
        if (column > 0)
        {
            // cellTile cannot start coroutines itself, so the tween coroutine runs on
            // dungeonGenerator.
            dungeonGenerator.use.StartCoroutine(tween.use.alpha(dungeonManager.use.TileList[id - 1].incognitaSprite, 0.15f, 0.2f));
            dungeonManager.use.TileList[id - 1].passible = true;
            passible = true;
            bCollider.enabled = true;
            dungeonManager.use.TileList[id - 1].bCollider.enabled = true;

            // The flag is cleared before recursing, so each ambush-opened cell spreads passibility
            // only once; otherwise two adjacent ambush cells would keep calling each other. A
            // chain of three such cells next to an opened cell is reached one after another, each
            // one adding its own neighbours.
            if (dungeonManager.use.TileList[id - 1].openedFromAmbush)
            {
                dungeonManager.use.TileList[id - 1].openedFromAmbush = false;
                dungeonManager.use.TileList[id - 1].passibleHandler();
            }
        }
        if (column < dungeonGenerator.use.columns - 1)
        {
            dungeonGenerator.use.StartCoroutine(tween.use.alpha(dungeonManager.use.TileList[id + 1].incognitaSprite, 0.15f, 0.2f));

            dungeonManager.use.TileList[id + 1].passible = true;
            passible = true;
            bCollider.enabled = true;
            dungeonManager.use.TileList[id + 1].bCollider.enabled = true;

            if (dungeonManager.use.TileList[id + 1].openedFromAmbush)
            {
                dungeonManager.use.TileList[id + 1].openedFromAmbush = false;
                dungeonManager.use.TileList[id + 1].passibleHandler();
            }
        }
        // The cell at id + rows − 1 is taken as the next row and id − rows + 1 as the previous
        // one; every neighbour lookup in this file uses that same stride.
        if (row < dungeonGenerator.use.rows - 1)
        {
            dungeonGenerator.use.StartCoroutine(tween.use.alpha(dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1].incognitaSprite, 0.15f, 0.2f));

            dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1].passible = true;
            passible = true;
            bCollider.enabled = true;
            dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1].bCollider.enabled = true;

            if (dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1].openedFromAmbush)
            {
                dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1].openedFromAmbush = false;
                dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1].passibleHandler();
            }

        }
        if (row > 0)
        {
            dungeonGenerator.use.StartCoroutine(tween.use.alpha(dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1].incognitaSprite, 0.15f, 0.2f));

            dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1].passible = true;
            passible = true;
            bCollider.enabled = true;
            dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1].bCollider.enabled = true;

            if (dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1].openedFromAmbush) {
                dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1].openedFromAmbush = false;
                dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1].passibleHandler();
            }
        }
    }

    /// <summary>
    /// Returns true as soon as an in-range orthogonal neighbour holds the exit, checking left,
    /// right, next row and previous row in that order, and false otherwise.
    /// </summary>
    public bool isExit()
    {
        if (column > 0 && dungeonManager.use.TileList[id - 1]._contains == CONTAINS.exit)
        {
            return true;
        }
        if (column < dungeonGenerator.use.columns - 1 && dungeonManager.use.TileList[id + 1]._contains == CONTAINS.exit)
        {
            return true;
        }
        if (row < dungeonGenerator.use.rows - 1 && dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1]._contains == CONTAINS.exit)
        {
            return true;
        }
        if (row > 0 && dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1]._contains == CONTAINS.exit)
        {
            return true;
        }
        return false;

    }
    #endregion

    #region block with crack 
    /// <summary>
    /// Turns the cell into a four-hit block. On the first call hp is set while crackSprite is still
    /// null, so that assignment goes through Harm and returns early. The wall sprite is forced to
    /// variant 3, and a crack overlay is spawned from the sprObj resource, parented to the cell and
    /// kept inactive until the next hit.
    /// </summary>
    public void toughBlock()
    {
        hp = 4;

        sprClosedTileID = "biom_" + (int)biomType + "_cell_" + 3;
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprClosedTileID);

        GameObject sprObj = Resources.Load("sprObj") as GameObject;
        GameObject cSpr = UnityEngine.Object.Instantiate(sprObj, selfObject.transform.position, Quaternion.identity) as GameObject;
        cSpr.name = "crackSPrite";
        // Offset by 0.5 along −z from the cell so the overlay and the tile do not share one depth.
        cSpr.transform.position -= new Vector3(0, 0, 0.5f);
        crackSprite = cSpr.GetComponent<tk2dSprite>();
        // Collection and sprite index come from dungeonManager's sprite data; Harm later replaces
        // the sprite by name.
        crackSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[1], 14);
        cSpr.transform.parent = selfObject.transform;
        cSpr.active = false;
    }
    #endregion 


    #region totall open
    /// <summary>
    /// Fully opens the cell once its hp reaches zero. It updates the open-cell counters, plays a
    /// block sound, swaps in the floor sprite with a dust effect and notifies the hero script. It
    /// then reveals and initialises the contained object and finally spreads passibility to the
    /// neighbours.
    /// </summary>
    public void Open()
    {
		// Both counters rise on every call, so opening the same cell again counts it twice.
		dungeonManager.use.openCellsCashed++;
        if (iconSpriteObj != null) UnityEngine.Object.Destroy(iconSpriteObj);
		string[] blockSoundKeys = {"block1","block2"};
		// Random.Range(0,2) on ints returns 0 or 1, choosing block1 or block2 with equal chance.
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music[blockSoundKeys[UnityEngine.Random.Range(0,2)]]));
		gameState.Instance.cellsOpened++;
       
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprOpenedTileID);
        // The dust effect comes from a pool and is placed at the cell's x and y with z fixed at
        // −8.5.
        dungeonManager.use.dustEffectPool.Spawn(new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, -8.5f),Quaternion.identity);


        if (gameState.Instance.hScript != null)
        {
            gameState.Instance.hScript.moveEventWrapper();
        }
        // Only cells with nothing on them are recorded as open tiles for playerManager.
        if (_contains == CONTAINS.nothing)
        {
            playerManager.use.openTilesList.Add(this);
        }

        
        opened = true;
       
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprOpenedTileID);
        // Moves the opened tile 5 units along z, the same shift the arena constructor applies.
        selfObject.transform.position += new Vector3(0, 0, 5);
        selfObject.transform.Find("shadow").gameObject.active = false;
        incognitaSprite.gameObject.active = false;
        
		
        if (container != null)
        {
             
            container.SetActiveRecursively(true);
					
			// baseINI receives true only when the container is a monster.
			if(_contains!= CONTAINS.monster) container.GetComponent<baseObject>().baseINI(false); else container.GetComponent<baseObject>().baseINI(true);

            container.GetComponent<baseObject>().isActive = true;

            if (_contains == CONTAINS.monster)
            {
                monster mS = container.GetComponent<monster>();
                
                // Rolls 0 to 100, so values 0–3 (4 in 101) show a badMood loot info at the monster
                // and cost one mood point.
                if(UnityEngine.Random.Range(0,101)<4){
			
 					guiController.use.createLootInfo(1,"badMood",mS.gameObject.transform.position,"- ");
					gameState.Instance.moodButton.moodVal--;
				}

                mS.ShadowHandler(id);
                // Registers the monster under this cell's id; canPass false then marks the cell as
                // occupied.
                dungeonManager.use.activeMobs.Add(id, mS);
                canPass = false;

               
                mS._monsterEvents();
                // Marks the surrounding cells through blockedFunc, unless one of monsterBlock's
                // early returns applies, for example for ranged monsters or sheep.
                monsterBlock();
            }
            else if (_contains == CONTAINS.trap)
            {

            }
            else if (_contains == CONTAINS.npc)
            {
                npc nS = container.GetComponent<npc>();
                nS.npcAction();
            }
        }

        // Runs for every opened cell, including ones that now hold a monster, and is what makes
        // the surrounding closed cells reachable.
        passibleHandler();
    }
	#endregion 
    /// <summary>
    /// Reveals the cell like Open, and is the path checkRanged uses. Unlike Open, it does not
    /// destroy the icon, notify the hero, roll the mood penalty or call monsterBlock, and it
    /// enables the collider through GetComponent. Neighbours become passible only when the cell
    /// holds a chest and canPass is still true.
    /// </summary>
    public void OpenAmbush()
    {
		string[] blockSoundKeys = {"block1","block2"};
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music[blockSoundKeys[UnityEngine.Random.Range(0,2)]]));
		gameState.Instance.cellsOpened++;

		 dungeonManager.use.openCellsCashed++;
        
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprOpenedTileID);
        dungeonManager.use.dustEffectPool.Spawn(new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, -8.5f), Quaternion.identity);
         

        selfObject.GetComponent<BoxCollider>().enabled = true;
        if (_contains == CONTAINS.nothing)
        {
            playerManager.use.openTilesList.Add(this);
        }

        
        opened = true;
        
        selfSprite.spriteId = selfSprite.GetSpriteIdByName(sprOpenedTileID);
        selfObject.transform.position += new Vector3(0, 0, 5);
        selfObject.transform.Find("shadow").gameObject.active = false;
        incognitaSprite.gameObject.active = false;
        
		
        if (container != null)
        {
             
            container.SetActiveRecursively(true);
					
			if(_contains!= CONTAINS.monster) container.GetComponent<baseObject>().baseINI(false); else container.GetComponent<baseObject>().baseINI(true);

            container.GetComponent<baseObject>().isActive = true;
             
            if (_contains == CONTAINS.monster)
            {
                monster mS = container.GetComponent<monster>();
				
                mS.ShadowHandler(id);

                // The ContainsKey guard keeps a monster that is already registered under this id,
                // as AddMonsterBarrel does at placement, from being added a second time.
                if (!dungeonManager.use.activeMobs.ContainsKey(id))
                dungeonManager.use.activeMobs.Add(id, mS);
                canPass = false;

                mS._monsterEvents();
            }
            else if (_contains == CONTAINS.trap)
            {

            }
            else if (_contains == CONTAINS.npc)
            {
                npc nS = container.GetComponent<npc>();
                nS.npcAction();
            }
        }
               
        if(_contains == CONTAINS.chest && canPass){
			passibleHandler();
		}
    }

    /// <summary>
    /// Lets a revealed melee monster mark the eight cells around it through blockedFunc. Nothing is
    /// marked when the monster has perished, the hero is invisible, the monster is ranged or a
    /// sheep, or it is dizzed. Diagonals use the same stride as the orthogonal neighbours: with
    /// rows = 8 and id = 20 the cells are 19, 21, 27, 13, 26, 28, 12 and 14, each used only when
    /// its bounds check passes.
    /// </summary>
    public void monsterBlock()
    {
        monster mS = container.GetComponent<monster>();

        if (mS.isPerished) return;

        if (mS.heroInvisible) return;
        if (mS.weaponType == monster.WEAPONTYPE.ranged ||mS.monsterName == monster.MONSTERNAME.sheep) return;
        if (mS.dizzed) return;

        if (column > 0)
        {
            dungeonManager.use.TileList[id - 1].blockedFunc(mS);


        }
        if (column < dungeonGenerator.use.columns - 1)
        {
            dungeonManager.use.TileList[id + 1].blockedFunc(mS);

         
        }
        if (row < dungeonGenerator.use.rows - 1)
        {
            dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 1].blockedFunc(mS);

        
        }
        if (row > 0)
        {
            dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 1].blockedFunc(mS);

            
        }

        if (row < dungeonGenerator.use.rows - 1&&column>0)
        {
            dungeonManager.use.TileList[id + dungeonGenerator.use.rows - 2].blockedFunc(mS);

        
        }

        if (row < dungeonGenerator.use.rows - 1&&column<dungeonGenerator.use.columns-1)
        {
            dungeonManager.use.TileList[id + dungeonGenerator.use.rows].blockedFunc(mS);

        
        }
        if (row > 0&&column<dungeonGenerator.use.columns&&column>0)
        {
            dungeonManager.use.TileList[id - dungeonGenerator.use.rows].blockedFunc(mS);

         
        }

        if (row > 0 && column < dungeonGenerator.use.columns-1)
        {
            dungeonManager.use.TileList[id - dungeonGenerator.use.rows + 2].blockedFunc(mS);

         
        }
    }

    /// <summary>
    /// Called on each cell around monster s. If this cell holds a ranged monster, s is added to
    /// that monster's blockingMonsters and the opened/blocked check is skipped, so the cell can
    /// still be marked below. Otherwise an opened or already blocked cell is left alone, which also
    /// prevents a second mark when two monsters share a neighbour.
    /// </summary>
    public void blockedFunc(monster s)
    {
        if (_contains == CONTAINS.monster && container.GetComponent<monster>().weaponType == monster.WEAPONTYPE.ranged)
        {
            monster mS = container.GetComponent<monster>();
            mS.blockingMonsters.Add(s);
        }
        else if (opened || blocked) return;

        // An invisible hero stops the marking even after a ranged monster has recorded s.
        if (s.heroInvisible) return;

        // The marked cell is listed in s.blockedArea, and its mark object is kept in
        // s.markPrefabs, so the monster's lists hold everything this call created.
        blocked = true;
        s.blockedArea.Add(this);
        
        // The mark is spawned at z 80 over the cell's x and y and animated by crossAnim.
        GameObject mPrefab = UnityEngine.Object.Instantiate(dungeonGenerator.use.markPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 80), Quaternion.identity) as GameObject;
        tk2dSprite spr = mPrefab.transform.Find("Sprite").GetComponent<tk2dSprite>();
        
        dungeonManager.use.StartCoroutine(crossAnim(spr));

        s.markPrefabs.Add(mPrefab);
    }

    /// <summary>
    /// Starts the mark at scale 0, then runs ScaleSprite with 340 and 0.2 followed by 320 and 0.1.
    /// Yielding each StartCoroutine makes the second tween wait until the first finishes.
    /// </summary>
    public IEnumerator crossAnim(tk2dSprite spr) {
        spr.scale = new Vector2(0f,0f);
        yield return dungeonManager.use.StartCoroutine(tween.use.ScaleSprite(spr, 340f, 0.2f, tween.OBJSTATE.None));
        yield return dungeonManager.use.StartCoroutine(tween.use.ScaleSprite(spr, 320f, 0.1f, tween.OBJSTATE.None));
    }

    /// <summary>
    /// Only clears the flag; the mark object and the entry in the monster's blockedArea are left
    /// unchanged.
    /// </summary>
    public void deblockedFunc()
    {
        blocked = false;
    }

    /// <summary>
    /// Polls once per frame and opens the cell through OpenAmbush on the first left mouse press,
    /// then ends. The press is not tested against this cell's position, and the loop keeps running
    /// until that press even if the cell has been opened another way.
    /// </summary>
    public IEnumerator checkRanged()
    {
        do
        {
            if (Input.GetMouseButtonDown(0))
            {
                OpenAmbush();
                yield break;
            }
            // Yielding 0 waits one frame before the next check.
            yield return 0;
        } while (true);
    }

    #region Spirit

    /// <summary>
    /// Places one of three spirit prefabs, picked with equal chance, as an npc; Open later calls
    /// its npcAction. Like the monster adders it uses z = 50 + row * 2 and hides the object until
    /// the cell opens.
    /// </summary>
    public void AddSpirit()
    {
        filled = true;
        _contains = CONTAINS.npc;
        GameObject spiritPrefab=null;
        string[] mS ={ "spirit_shield", "spirit_fire", "spirit_healer"};

        spiritPrefab = res.enemies[mS[UnityEngine.Random.Range(0, mS.Length)]];
        container = UnityEngine.Object.Instantiate(spiritPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 50 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        container.name = "spirit_ " + id;
        bsObjScript = container.GetComponent<baseObject>();

        container.SetActiveRecursively(false);
    }
    #endregion


    #region Monsters
    
    /// <summary>
    /// Maps the dungeon number to an enemy tier key: up to 7 gives start, 8–15 mid, 16–30 mid2,
    /// 31–45 mid3, and anything above 45 high. For example, 20 gives mid2.
    /// </summary>
    private string returnMonsterType(int num){
        string mS="start";
        if(num<=7){ mS ="start";}
        else if(num<=15){ mS="mid";}
        else if(num<=30){mS="mid2";}
        else if(num<=45){mS ="mid3";}
        else if(num<=float.PositiveInfinity){mS ="high";}
        return mS;
        
    }

    /// <summary>
    /// Draws a random prefab from the tier list for gameState's tempDungeonNum. Ranged prefabs draw
    /// on allowedRangedUnits: at 0 or below the method calls itself to draw again, so it repeats
    /// until a non-ranged prefab comes up. Otherwise the counter is decremented and clamped to 0–4.
    /// The monster is spawned hidden, initialised with this cell id and listed in allMobs, and a
    /// ranged one starts checkRanged.
    /// </summary>
    public void AddMonster(){
        filled = true;
        _contains = CONTAINS.monster;
        GameObject monPrefab=null;
        string[] mS = gameState.Instance.enemyBiomList[returnMonsterType(gameState.Instance.tempDungeonNum)];
        monPrefab = res.enemies[mS[UnityEngine.Random.Range(0, mS.Length)]];
        monster ms = monPrefab.GetComponent<monster>();
        if(ms.weaponType == monster.WEAPONTYPE.ranged){
            if(dungeonGenerator.use.allowedRangedUnits<=0){
                AddMonster();
                return;
                
            } else {
                // The -= inside Clamp assigns first and the clamped result is assigned again, so 3
                // becomes 2 and 6 becomes 4.
                dungeonGenerator.use.allowedRangedUnits =  Mathf.Clamp(dungeonGenerator.use.allowedRangedUnits-=1, 0, 4);
            }
            

        }
        // z = 50 + row * 2 puts monsters one unit below items on the same row (51 + row * 2), and
        // both shift by 2 per row.
        container = UnityEngine.Object.Instantiate(monPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 50 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        container.name = "mMan_ " + id;
        monster monS= container.GetComponent<monster>();
        monS.ini(id);
        

        bsObjScript = container.GetComponent<baseObject>();
        if (monS.weaponType == monster.WEAPONTYPE.ranged) dungeonGenerator.use.StartCoroutine(checkRanged());
        container.SetActiveRecursively(false);

        dungeonManager.use.allMobs.Add(container.GetComponent<monster>());

    }

    /// <summary>
    /// Same draw and quota rules as AddMonster, but the monster is also put in activeMobs right
    /// away, before the cell is opened.
    /// </summary>
    public void AddMonsterBarrel()
    {
        filled = true;
        _contains = CONTAINS.monster;
        GameObject monPrefab = null;
        string[] mS = gameState.Instance.enemyBiomList[returnMonsterType(gameState.Instance.tempDungeonNum)];
        monPrefab = res.enemies[mS[UnityEngine.Random.Range(0, mS.Length)]];
        monster ms = monPrefab.GetComponent<monster>();
        if (ms.weaponType == monster.WEAPONTYPE.ranged)
        {
            if (dungeonGenerator.use.allowedRangedUnits <= 0)
            {
                AddMonsterBarrel();
                return;

            }
            else
            {
                dungeonGenerator.use.allowedRangedUnits = Mathf.Clamp(dungeonGenerator.use.allowedRangedUnits -= 1, 0, 4);
            }


        }
        container = UnityEngine.Object.Instantiate(monPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 50 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        container.name = "mMan_ " + id;
        monster monS = container.GetComponent<monster>();
        monS.ini(id);


        bsObjScript = container.GetComponent<baseObject>();
        if (monS.weaponType == monster.WEAPONTYPE.ranged) dungeonGenerator.use.StartCoroutine(checkRanged());
        container.SetActiveRecursively(false);

        dungeonManager.use.allMobs.Add(container.GetComponent<monster>());
        dungeonManager.use.activeMobs.Add(id,container.GetComponent<monster>());
    }

    /// <summary>
    /// Same draw and quota rules as AddMonster, and it also stores hasKey on the spawned monster.
    /// </summary>
    public void AddMonster(bool hasKey)
    {
        filled = true;
        _contains = CONTAINS.monster;
        GameObject monPrefab=null;
        string[] mS = gameState.Instance.enemyBiomList[returnMonsterType(gameState.Instance.tempDungeonNum)];
        monPrefab = res.enemies[mS[UnityEngine.Random.Range(0, mS.Length)]];
        monster ms = monPrefab.GetComponent<monster>();
        if (ms.weaponType == monster.WEAPONTYPE.ranged)
        {
            if (dungeonGenerator.use.allowedRangedUnits <= 0)
            {
                AddMonster(hasKey);
                return;

            }
            else
            {
                dungeonGenerator.use.allowedRangedUnits = Mathf.Clamp(dungeonGenerator.use.allowedRangedUnits -= 1, 0, 4);
            }


        }
        container = UnityEngine.Object.Instantiate(monPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 50 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        container.name = "mMan_ " + id;
        monster mSs= container.GetComponent<monster>();
        mSs.ini(id);
        if (mSs.weaponType == monster.WEAPONTYPE.ranged) dungeonGenerator.use.StartCoroutine(checkRanged());

        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
        container.GetComponent<monster>().hasKey = hasKey;

        if (hasKey) Debug.Log("KEY");

        dungeonManager.use.allMobs.Add(container.GetComponent<monster>());

    }
  
    /// <summary>
    /// Spawns one of two unique bosses with equal chance, bypassing the ranged quota and
    /// checkRanged.
    /// </summary>
    public void AddBoss(){
        filled = true;
        _contains = CONTAINS.monster;
        GameObject monPrefab=null;

        string[] bosses = {"goblinKing", "ogreKing" };
        monPrefab = res.enemiesUnique[bosses[UnityEngine.Random.Range(0, bosses.Length)]];
        
        container = UnityEngine.Object.Instantiate(monPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 50 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        container.name = "mMan_ " + id;
        container.GetComponent<monster>().ini(id);

        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);

        dungeonManager.use.allMobs.Add(container.GetComponent<monster>());
    }

    #endregion
    

    /// <summary>
    /// The exit stays active from the start instead of being hidden, sits at z 100, and becomes
    /// dungeonManager's exitCellTemp, so a later AddExit replaces that reference.
    /// </summary>
    public void AddExit()
    {
        filled = true;
        _contains = CONTAINS.exit;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.exitPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 100), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(true);

        dungeonManager.use.exitCellTemp = this ;
    }

	/// <summary>
	/// The pickup adders share one pattern: set consumable and filled, set _contains, spawn the
	/// prefab at z = 51 + row * 2 with parentTile pointing back here, cache baseObject, and hide
	/// the object until the cell opens.
	/// </summary>
	public void AddSword()
	{
        consumable = true;
		filled=true;
		_contains=CONTAINS.sword;
		container = UnityEngine.Object.Instantiate(dungeonGenerator.use.attackPrefab,new Vector3(selfObject.transform.position.x,selfObject.transform.position.y,51+row*2),Quaternion.identity) as GameObject;	
		container.GetComponent<baseObject>().parentTile = this;
		bsObjScript = container.GetComponent<baseObject>();
		container.SetActiveRecursively(false);
	}
	
    public void AddHeart()
    {
        consumable = true;
		filled = true;
		_contains = CONTAINS.heart;
		container = UnityEngine.Object.Instantiate(dungeonGenerator.use.heartPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
		container.GetComponent<baseObject>().parentTile = this;
		bsObjScript = container.GetComponent<baseObject>();
		container.SetActiveRecursively(false);
	}
	public void AddStop()
    {
        consumable = true;
		filled = true;
		_contains = CONTAINS.biomStop;
		container = UnityEngine.Object.Instantiate(dungeonGenerator.use.biomStopPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
		container.GetComponent<baseObject>().parentTile = this;
		bsObjScript = container.GetComponent<baseObject>();
		container.SetActiveRecursively(false);
	}

    public void AddWeapon()
    {
        consumable = true;
        filled = true;
        _contains = CONTAINS.lootBag;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.weaponPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddGold()
    {
        consumable = true;
		filled = true;
		_contains = CONTAINS.coin;
		container = UnityEngine.Object.Instantiate(dungeonGenerator.use.goldPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
		container.GetComponent<baseObject>().parentTile = this;
		bsObjScript = container.GetComponent<baseObject>();
		container.SetActiveRecursively(false);
	}

    public void AddFood()
    {
        consumable = true;
        filled = true;
        _contains = CONTAINS.food;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.foodPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }
    /// <summary>
    /// Shares the lootBag kind with the weapon adder but does not set consumable.
    /// </summary>
    public void AddBanner()
    {
        filled = true;
        _contains = CONTAINS.lootBag;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.bannerPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddTrap()
    {
        filled = true;
        _contains = CONTAINS.trap;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.trapPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddSlt()
    {
        filled = true;
        _contains = CONTAINS.slot;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.slotPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    /// <summary>
    /// Stores the chest on dungeonGenerator._chest, which AddGates reads, so a chest must be added
    /// before its gates.
    /// </summary>
    public void AddChest()
    {
        filled = true;
        _contains = CONTAINS.chest;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.chestPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);

        dungeonGenerator.use._chest = container.GetComponent<chest>();
    }

    /// <summary>
    /// Spawns gates 2 units lower on z than the items on this row, links them to the chest most
    /// recently added, and returns them hidden. The cell's container, filled and _contains stay as
    /// they were.
    /// </summary>
    public GameObject AddGates()
    {
        GameObject gates = UnityEngine.Object.Instantiate(dungeonGenerator.use.gatesPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2 - 2f), Quaternion.identity) as GameObject;
        dungeonGenerator.use._chest._gates = gates.GetComponent<gates>();

        gates.SetActiveRecursively(false);
        return gates;
    }

    public void AddLootBag()
    {
        filled = true;
        _contains = CONTAINS.lootBag;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.lootBagPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }
    
    public void AddSpellBook()
    {
        filled = true;
        _contains = CONTAINS.lootBag;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.spellBookPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddAntidot()
    {
        filled = true;
        _contains = CONTAINS.barrel;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.antidotPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddPot()
    {
        filled = true;
        _contains = CONTAINS.barrel;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.potPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddAnvil()
    {
        filled = true;
        _contains = CONTAINS.minigame;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.anvilPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    /// <summary>
    /// The fish is placed 30 units higher on y than the cell; AddRostrum uses the same offset.
    /// </summary>
    public void AddFish()
    {
        filled = true;
        _contains = CONTAINS.minigame;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.fishPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y + 30, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddRostrum()
    {
        filled = true;
        _contains = CONTAINS.questObject;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.rostrumPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y + 30, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    /// <summary>
    /// Uses a unique enemy prefab but the questObject kind, so it is not added to allMobs and
    /// Open's monster branch does not run for it.
    /// </summary>
    public void AddPesant()
    {
        filled = true;
        _contains = CONTAINS.questObject;
        GameObject monPrefab = res.enemiesUnique["pesant"];
        container = UnityEngine.Object.Instantiate(monPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 50 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddLever()
    {
        filled = true;
        _contains = CONTAINS.lever;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.leverPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    /// <summary>
    /// Uses the lever kind, as do the shop and statue adders, so none of Open's monster, trap or
    /// npc branches run for it.
    /// </summary>
    public void AddMonsterPit()
    {
        filled = true;
        _contains = CONTAINS.lever;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.monsterPitPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    public void AddShop()
    {
        filled = true;
        _contains = CONTAINS.lever;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.shopPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }
    public void AddPlayerStatue()
    {
        filled = true;
        _contains = CONTAINS.lever;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.statuePrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
        container.SetActiveRecursively(false);
    }

    #region Arena objects Ini

    /// <summary>
    /// Unlike the dungeon adders, it leaves the container active.
    /// </summary>
    public void AddArenaChest()
    {
        filled = true;
        _contains = CONTAINS.lootBag;
        container = UnityEngine.Object.Instantiate(dungeonGenerator.use.rewardChestPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 51 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        bsObjScript = container.GetComponent<baseObject>();
    }

    /// <summary>
    /// Draws again while the prefab is ranged and allowedRangedUnits is 0 or below, but unlike the
    /// other monster adders it never decrements that counter. The monster stays active, is flagged
    /// isArena, refreshes its icon, and is registered in arenaMobs by cell id instead of allMobs.
    /// </summary>
    public void AddArenaMonster()
    {
        filled = true;
        _contains = CONTAINS.monster;
        GameObject monPrefab = null;
        string[] mS = gameState.Instance.enemyBiomList[returnMonsterType(gameState.Instance.tempDungeonNum)];
        monPrefab = res.enemies[mS[UnityEngine.Random.Range(0, mS.Length)]];
        monster ms = monPrefab.GetComponent<monster>();
        if (ms.weaponType == monster.WEAPONTYPE.ranged && dungeonGenerator.use.allowedRangedUnits <= 0)
        {
            AddArenaMonster();
            return;
        }
        container = UnityEngine.Object.Instantiate(monPrefab, new Vector3(selfObject.transform.position.x, selfObject.transform.position.y, 50 + row * 2), Quaternion.identity) as GameObject;
        container.GetComponent<baseObject>().parentTile = this;
        container.name = "mMan_ " + id;
        monster monS = container.GetComponent<monster>();
        monS.ini(id);
        monS.checkIconState();
        bsObjScript = container.GetComponent<baseObject>();
        monS.isArena = true;
        dungeonManager.use.arenaMobs.Add(id,monS);
    }



    #endregion
}
