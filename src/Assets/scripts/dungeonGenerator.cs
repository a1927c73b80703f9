/*
 * Builds a rows-by-columns grid of cellTile objects in the scene, then fills it at random with
 * monsters, items, quest objects and features. A cellsLeft budget stops placement once the grid is
 * used up. createDungeon must run first, because it creates the cells that the neighbour checks
 * and placement loops index by cell id. SetExit puts the exit on the player's tile, and once it
 * has run, checkForStartNode keeps most content off the cells around it. generateDungeon rolls the
 * amount of each kind of content and places it in a fixed order through placeObject or its own
 * retry loops, then marks one mob as key holder and some as elite.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class dungeonGenerator : MonoBehaviour
{

    /// <summary>
    /// Of these prefab fields, cellPrefab and spritePrefab are the only ones instantiated in this
    /// class.
    /// </summary>
    public GameObject enemyStatsPrefab;
    public GameObject cellPrefab;
    public GameObject cellOpenPrefab;
    public GameObject monsterPrefab;
    public GameObject batPrefab;
    public GameObject skeletonPrefab;
    public GameObject exitPrefab;
    public GameObject heartPrefab;
    public GameObject attackPrefab;
    public GameObject foodPrefab;
    public GameObject goldPrefab;
    public GameObject markPrefab;
    public GameObject trapPrefab;
    public GameObject chestPrefab;
    public GameObject lootBagPrefab;
    public GameObject spritePrefab;
    public GameObject biomStopPrefab;
    public GameObject potPrefab;
    public GameObject leverPrefab;
    public GameObject gatesPrefab;
    public GameObject ashPrefab;
    public GameObject anvilPrefab;
    public GameObject fishPrefab;
    public GameObject rostrumPrefab;
    public GameObject slotPrefab;
    public GameObject rewardChestPrefab;
    public GameObject monsterPitPrefab;
    public GameObject shopPrefab;
    public GameObject statuePrefab;
    public GameObject spellBookPrefab;
    public GameObject weaponPrefab;
    public GameObject bannerPrefab;
    public GameObject antidotPrefab;
    public GameObject bossSwitcherPrefab;
    /// <summary>
    /// Grid size: cell ids run from 0 to rows*columns-1 in row-major order, id = columns*row +
    /// column, so with 5 columns, row 2 and column 3 give id 13.
    /// </summary>
    public int rows;
    public int columns;
    /// <summary>
    /// Singleton set in Awake; the neighbour checks read rows and columns through it rather than
    /// through this instance's fields.
    /// </summary>
    public static dungeonGenerator use;
    /// <summary>
    /// Reset by createDungeon to 1 or 2.
    /// </summary>
    public int allowedRangedUnits = 1;
    /// <summary>
    /// Grid cells are added in id order, so list index equals cell id; every lookup by placeID or
    /// id relies on this.
    /// </summary>
    public List<cellTile> cellTilesList = new List<cellTile>();
    /// <summary>
    /// The extra 3×3 cells created by createArena.
    /// </summary>
    public List<cellTile> arenaList = new List<cellTile>();
    public List<monster> monsterList = new List<monster>();
    /// <summary>
    /// Must be set before MonsterNearOpenedChest or checkNearChest run, since both read its
    /// parentTile.
    /// </summary>
    public chest _chest;
    /// <summary>
    /// Budget of cells still free for placement: set to rows*columns-1 in generateDungeon and
    /// lowered by placements, and placement loops stop when it is exactly 0.
    /// </summary>
    int cellsLeft;

    void Awake()
    {
        // Assigning in Awake makes use available before any Start method calls into the generator.
        use = this;
    }

    public void createDungeon()
    {
        // Integer Random.Range excludes its upper bound, so this is 1 or 2.
        allowedRangedUnits = UnityEngine.Random.Range(1, 3);

        // Parent object that groups every grid cell under one scene node.
        var dungeonScene = new GameObject();
        dungeonScene.name = "dungeon";

        // One wall sprite per column, in a row at y = 992 (32*31), with x matching the cell
        // columns below.
        for (int j = 0; j < columns; j++)
        {
            var wallObj = Instantiate(spritePrefab, new Vector3(62.5f + j * 128f, 32 * 31, 100), Quaternion.identity) as GameObject;
            var wallObjSpr = wallObj.GetComponent<tk2dSprite>();
            wallObjSpr.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[1], 0);
            wallObjSpr.spriteId = wallObjSpr.GetSpriteIdByName("biom_1_wall");
            wallObj.name = "biom_wall" + j;
        }

        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                // x = 62.5 + 128*column and y = 240.5 + 128*row, while z drops 0.1 per id, so cell
                // 0 sits at z 100 and cell 12 at z 98.8, giving each cell its own depth.
                GameObject newCell = Instantiate(cellPrefab, new Vector3(62.5f + j * 128f, 240.5f + i * 128f, 100 - (((columns * i) + j) * 0.1f)), Quaternion.identity) as GameObject;

                cellTile cell = new cellTile(newCell, columns * i + j, i, j, cellTile.BIOMTYPE.castle);
                cellTilesList.Add(cell);
                newCell.transform.parent = dungeonScene.transform;
            }
        }
        // Hands the list to dungeonManager; SetExit later reads cells back through TileList.
        dungeonManager.use.TileList = cellTilesList;
    }

    /// <summary>
    /// Builds a separate 3×3 arena away from the grid, with a chest in one cell and monsters in the
    /// others, framed by four rotated wall sprites. The loop indices start at rows and columns, so
    /// the arena's positions and ids follow on from the grid's.
    /// </summary>
    void createArena()
    {
        var arenaBase = new GameObject();
        arenaBase.name = "arena";
        for (int i = rows; i < rows + 3; i++)
        {
            for (int j = columns; j < columns + 3; j++)
            {
                // With columns = 5, j runs 5..7, which gives x = -600, -472 and -344.
                GameObject newCell = Instantiate(cellPrefab, new Vector3(-1240f + j * 128f, -270f + i * 128f, 100 - (((columns * i) + j) * 0.1f)), Quaternion.identity) as GameObject;
                // With rows = columns = 5 these ids run 27..35: row 5 gives 27–29, row 6 gives
                // 30–32 and row 7 gives 33–35, so id 34 is i = 7, j = 6.
                cellTile cell = new cellTile(newCell, columns + 3 * i + j + 2, i, j, cellTile.BIOMTYPE.castle, 1);
                arenaList.Add(cell);
                // Arena cells are also appended to TileList, after the grid cells.
                dungeonManager.use.TileList.Add(cell);

                newCell.transform.parent = arenaBase.transform;

                // The cell whose computed id is 34 gets the chest; every other arena cell gets a
                // monster.
                if (cell.id == 34)
                    cell.AddArenaChest();
                else
                    cell.AddArenaMonster();
            }
        }

        // Each Vector4 packs a wall's position in x, y and z and its z rotation in degrees in w.
        var walls = new Vector4[4];
        {
            //up

            walls[0] = new Vector4(-470, 835, 100, 0);
            //left
            walls[1] = new Vector4(-675, 625, 100, 90);
            //down
            walls[2] = new Vector4(-470, 420, 100, 180);
            //right
            walls[3] = new Vector4(-265, 625, 100, 270);
        }

        for (int i = 0; i < 4; i++)
        {

            var arenaWall = Instantiate(spritePrefab, new Vector3(walls[i].x, walls[i].y, walls[i].z), Quaternion.identity) as GameObject;
            var arenaWallSpr = arenaWall.GetComponent<tk2dSprite>();
            // The x scale of 1.1 stretches each wall sprite slightly along its length.
            arenaWallSpr.scale = new Vector3(1.1f, 1, 1);
            arenaWallSpr.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[1], 0);
            arenaWallSpr.spriteId = arenaWallSpr.GetSpriteIdByName("biom_1_arenaBack");
            arenaWall.transform.parent = arenaBase.transform;
            // The w component becomes the z angle, so the four walls face 0, 90, 180 and 270
            // degrees.
            arenaWall.transform.eulerAngles = new Vector3(0, 0, walls[i].w);
            arenaWall.name = "biom_1_arenaBack_" + i;

        }



    }



    //-----------------
    //check proximity
    //-----------------
    public bool checkForCorner()
    {
        // Four fixed anchor ids: with rows = columns = 5 they are 0, 3, 21 and 24.
        var corner = new int[] { 0, use.rows - 2, use.rows * use.columns - use.rows + 1, use.rows * use.columns - 1 };
        List<cellTile> cellsToCheck = new List<cellTile>();
        // For each anchor, collects the cells at offsets -1, +1, +(rows-1) and -(rows-1), each
        // only when the anchor's column or row guard allows it; the other check methods use the
        // same offsets.
        for (int j = 0; j < corner.Length; j++)
        {
            var cell = cellTilesList[corner[j]];
            if (cell.column > 0)
                cellsToCheck.Add(cellTilesList[corner[j] - 1]);
            if (cell.column < use.columns - 1)
                cellsToCheck.Add(cellTilesList[corner[j] + 1]);
            if (cell.row < use.rows - 1)
                cellsToCheck.Add(cellTilesList[corner[j] + use.rows - 1]);
            if (cell.row > 0)
                cellsToCheck.Add(cellTilesList[corner[j] - use.rows + 1]);
        }


        // The method returns true as soon as at least one collected cell holds a biomStop.
        int counter = 0;
        foreach (cellTile cell in cellsToCheck)
            if (cell._contains == cellTile.CONTAINS.biomStop)
                counter++;

        if (counter < 1)
        {
            return false;
        }
        else
        {
            return true;
        }

    }


    /// <summary>
    /// Returns true when any cell at offsets ±1 or ±(rows-1) from id i holds the exit. Since
    /// SetExit puts the exit on the player's starting tile, placement uses this to keep content off
    /// the cells around the start.
    /// </summary>
    public bool checkForStartNode(int i)
    {
        var curCell = cellTilesList[i];
        List<cellTile> cellsToCheck = new List<cellTile>();
        if (curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - 1]);
        if (curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + 1]);
        if (curCell.row < use.rows - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows - 1]);
        if (curCell.row > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows + 1]);

        foreach (cellTile cell in cellsToCheck)
        {
            if (cell._contains == cellTile.CONTAINS.exit)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Counts monsters at the four offsets and compares the count with Random.Range(0,2), which is
    /// 0 or 1. No monster gives false, one monster gives true half the time, and two or more always
    /// give true.
    /// </summary>
    public bool checkForMonsterNode(int i)
    {
        var curCell = cellTilesList[i];
        List<cellTile> cellsToCheck = new List<cellTile>();
        if (curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - 1]);
        if (curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + 1]);
        if (curCell.row < use.rows - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows - 1]);
        if (curCell.row > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows + 1]);
        int counter = 0;
        foreach (cellTile cell in cellsToCheck)
            if (cell._contains == cellTile.CONTAINS.monster)
                counter++;

        if (counter > UnityEngine.Random.Range(0, 2))
        {

            return true;
        }
        else
        {

            return false;
        }
    }

    /// <summary>
    /// Same random rule as checkForMonsterNode, applied to loot bags: one neighbouring bag rejects
    /// half the time, two or more always.
    /// </summary>
    public bool checkForLootBag(int i)
    {
        var curCell = cellTilesList[i];
        List<cellTile> cellsToCheck = new List<cellTile>();
        if (curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - 1]);
        if (curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + 1]);
        if (curCell.row < use.rows - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows - 1]);
        if (curCell.row > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows + 1]);
        int counter = 0;
        foreach (cellTile cell in cellsToCheck)
            if (cell._contains == cellTile.CONTAINS.lootBag)
                counter++;

        if (counter > UnityEngine.Random.Range(0, 2))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns true on the first offset cell that holds a questObject; findPeople uses it so its
    /// placements avoid cells beside a quest object.
    /// </summary>
    public bool checkForQuestNode(int i)
    {
        var curCell = cellTilesList[i];
        List<cellTile> cellsToCheck = new List<cellTile>();
        if (curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - 1]);
        if (curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + 1]);
        if (curCell.row < use.rows - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows - 1]);
        if (curCell.row > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows + 1]);
        foreach (cellTile cell in cellsToCheck)
        {
            if (cell._contains == cellTile.CONTAINS.questObject)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Alerts monsters around the chest in _chest. To the four usual offsets it adds rows-2, rows,
    /// -rows and -rows+2, then calls CHECKEXEPTION_CHEST on each monster found. With rows = columns
    /// = 5 and the chest at id 12, the cells checked are 11, 13, 16, 8, 15, 17, 7 and 9.
    /// </summary>
    public void MonsterNearOpenedChest()
    {
        // _chest and its parentTile must be set, and parentTile.id is used directly as the list
        // index.
        int i = _chest.parentTile.id;
        var curCell = _chest.parentTile;
        List<cellTile> cellsToCheck = new List<cellTile>();
        if (curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - 1]);
        if (curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + 1]);
        if (curCell.row < use.rows - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows - 1]);
        if (curCell.row > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows + 1]);

        if (curCell.row < use.rows - 1 && curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i + use.rows - 2]);

        if (curCell.row < use.rows - 1 && curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows]);

        if (curCell.row > 0 && curCell.column < use.columns && curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows]);

        if (curCell.row > 0 && curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i - use.rows + 2]);
        foreach (cellTile cell in cellsToCheck)
        {
            if (cell._contains == cellTile.CONTAINS.monster)
            {
                // GetComponent returns null when the container has no monster component, and the
                // call would then throw.
                cell.container.GetComponent<monster>().CHECKEXEPTION_CHEST();
            }
        }


    }

    /// <summary>
    /// Uses the same eight-cell set as MonsterNearOpenedChest and returns true on the first cell
    /// holding a chest, that is, when another chest lies around the one in _chest.
    /// </summary>
    public bool checkNearChest()
    {
        int i = _chest.parentTile.id;
        var curCell = _chest.parentTile;
        List<cellTile> cellsToCheck = new List<cellTile>();
        if (curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - 1]);
        if (curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + 1]);
        if (curCell.row < use.rows - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows - 1]);
        if (curCell.row > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows + 1]);
        if (curCell.row < use.rows - 1 && curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i + use.rows - 2]);

        if (curCell.row < use.rows - 1 && curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows]);

        if (curCell.row > 0 && curCell.column < use.columns && curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows]);

        if (curCell.row > 0 && curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i - use.rows + 2]);

        foreach (cellTile cell in cellsToCheck)
        {
            if (cell._contains == cellTile.CONTAINS.chest)
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Same random rule as checkForMonsterNode: the trap count is compared with 0 or 1.
    /// </summary>
    public bool checkForTraps(int i)
    {
        var curCell = cellTilesList[i];
        List<cellTile> cellsToCheck = new List<cellTile>();
        if (curCell.column > 0)
            cellsToCheck.Add(cellTilesList[i - 1]);
        if (curCell.column < use.columns - 1)
            cellsToCheck.Add(cellTilesList[i + 1]);
        if (curCell.row < use.rows - 1)
            cellsToCheck.Add(cellTilesList[i + use.rows - 1]);
        if (curCell.row > 0)
            cellsToCheck.Add(cellTilesList[i - use.rows + 1]);

        int counter = 0;
        foreach (cellTile cell in cellsToCheck)
            if (cell._contains == cellTile.CONTAINS.trap)
                counter++;

        if (counter > UnityEngine.Random.Range(0, 2))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Picks a uniform id in 0..rows*columns-1 and makes that tile both the player's current tile
    /// and the exit, so the player starts on the exit. Reads tiles through dungeonManager's
    /// TileList, so createDungeon must have run.
    /// </summary>
    public IEnumerator SetExit()
    {
        //get random cell to place exit


        int cellPlaceId = UnityEngine.Random.Range(0, use.columns * use.rows);

        playerManager.use.currentTile = dungeonManager.use.TileList[cellPlaceId];

        playerManager.use.currentTile.AddExit();

        // Yielding 0 waits one frame before the coroutine ends.
        yield return 0;

    }

    /// <summary>
    /// Places the objects for one quest type and registers its Messenger listeners: findRelic and
    /// killBoss place one object, findPeople places three. The while loops have no attempt cap and
    /// run until a cell passes the checks.
    /// </summary>
    public IEnumerator generateQuest(QUESTTYPE typo)
    {
        switch (typo)
        {
            case QUESTTYPE.findRelic:

                // A uniform pick over all grid ids, and in this branch each rejected pick also
                // decrements cellsLeft.
                for (int i = 0; i < 1; i++)
                {
                    while (true)
                    {


                        int placeID = UnityEngine.Random.Range(0, rows * columns);
                        cellTile newCell = cellTilesList[placeID];

                        if (!newCell.filled && !checkForStartNode(placeID))
                        {
                            newCell.AddRostrum();


                            // The listeners are added only after the rostrum is placed.
                            Messenger.AddListener("findRelicQuest", dungeonManager.use.relicFind); // first path
                            Messenger.AddListener("QuestNotify_Relic", dungeonManager.use.relicNotify);//for counter
                            break;
                        }
                        else
                        {
                            cellsLeft--;

                            Mathf.Clamp(cellsLeft, 0, 999);
                        }

                    }
                }
                break;
            case QUESTTYPE.killBoss:
                // Here the listeners are registered before the search, unlike findRelic.
                Messenger.AddListener("bossQuest", dungeonManager.use.bossQuestEnd); // second path
                Messenger.AddListener("QuestNotify_boss", dungeonManager.use.bossNotify);//for counter
                for (int i = 0; i < 1; i++)
                {
                    while (true)
                    {


                        // The seed ranges from 0 or 1 up to rows*columns-1, so there are fewer
                        // than rows*columns distinct seeds, and the pick depends on those seeds
                        // plus the ±1 jitter below.
                        var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                        int x = rand.Next(rows) + UnityEngine.Random.Range(-1, 2);
                        int y = rand.Next(columns) + UnityEngine.Random.Range(-1, 2);

                        // The id is the product x*y minus one, clamped into the grid; CeilToInt
                        // leaves the integer unchanged. With 5×5, x = 3 and y = 4 give 11, while x
                        // = 0 gives -1, which clamps to 0. Only ids one below such a product, or
                        // the clamped ends, can come out.
                        int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                        cellTile newCell = cellTilesList[placeID];

                        // The boss cell must be free, away from the exit, and pass
                        // checkForMonsterNode, which is random when exactly one monster neighbours
                        // the cell.
                        if (!newCell.filled && !checkForStartNode(placeID) && !checkForMonsterNode(placeID))
                        {
                            newCell.AddBoss();

                            // Here cellsLeft drops only on success.
                            cellsLeft--;

                            Mathf.Clamp(cellsLeft, 0, cellsLeft);
                            break;
                        }
                    }
                }
                break;
            case QUESTTYPE.findPeople:

                // Only a notify listener is registered for this type, not a completion one.
                Messenger.AddListener("QuestNotify_findPeople", dungeonManager.use.findPeopleNotify);
                // Three peasants, each found by its own unbounded search.
                for (int i = 0; i < 3; i++)
                {
                    while (true)
                    {
                        var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                        int x = rand.Next(rows) + UnityEngine.Random.Range(-1, 2);
                        int y = rand.Next(columns) + UnityEngine.Random.Range(-1, 2);

                        int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                        cellTile newCell = cellTilesList[placeID];

                        // Each peasant needs a free cell that lies away from the exit and away
                        // from any questObject.
                        if (!newCell.filled && !checkForStartNode(placeID) && !checkForQuestNode(placeID))
                        {
                            newCell.AddPesant();


                            cellsLeft--;

                            Mathf.Clamp(cellsLeft, 0, cellsLeft);
                            break;
                        }
                    }
                }
                break;
        }


        yield return 0;
    }


    /// <summary>
    /// Chooses the extra test placeObject applies after the free-cell check: none adds nothing,
    /// far_from_exit avoids exit neighbours, far_from_exitAndMonster also applies
    /// checkForMonsterNode, and check_corner rejects while checkForCorner is true.
    /// </summary>
    enum PLACE_INSTRUCTIONS { none, far_from_exit, far_from_exitAndMonster, check_corner };
    /// <summary>
    /// Tries to place amount objects, calling action on each chosen cell. Each object gets up to
    /// 100 attempts using the product-based id pick from generateQuest, and an object whose
    /// attempts all fail is skipped. The outer loop stops early once cellsLeft is exactly 0.
    /// </summary>
    void placeObject(Action<cellTile> action, int amount, PLACE_INSTRUCTIONS instruct)
    {
        if (instruct == PLACE_INSTRUCTIONS.none)
        {
            for (int i = 0; i < amount; i++)
            {
                int attemp = 0;

                if (cellsLeft == 0)
                    break;
                for (; attemp < 100; attemp++)
                {
                    var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));
                    // This mode jitters both factors by ±5 and the others by ±3; wider jitter
                    // sends more products outside the grid, where the clamp lands them on id 0 or
                    // the last id.
                    int x = rand.Next(rows) + UnityEngine.Random.Range(-5, 6);
                    int y = rand.Next(columns) + UnityEngine.Random.Range(-5, 6);


                    int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                    cellTile newCell = cellTilesList[placeID];

                    if (!newCell.filled)
                    {
                        // action runs at most once per object, on the first free cell found.
                        action(newCell);
                        break;
                    }
                }
                // In this mode cellsLeft drops after every object, placed or not, while the other
                // modes decrement only inside a successful attempt.
                Mathf.Clamp(cellsLeft--, 0, 999);
            }
        }
        else if (instruct == PLACE_INSTRUCTIONS.far_from_exit)
        {
            for (int i = 0; i < amount; i++)
            {
                int attemp = 0;
                if (cellsLeft == 0)
                    break;
                for (; attemp < 100; attemp++)
                {
                    var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));
                    int x = rand.Next(rows) + UnityEngine.Random.Range(-3, 4);
                    int y = rand.Next(columns) + UnityEngine.Random.Range(-3, 4);


                    int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                    cellTile newCell = cellTilesList[placeID];


                    if (!newCell.filled && !checkForStartNode(placeID))
                    {
                        action(newCell);
                        // The post-decrement is what lowers cellsLeft here.
                        Mathf.Clamp(cellsLeft--, 0, cellsLeft);
                        break;
                    }
                }

            }
        }

        else if (instruct == PLACE_INSTRUCTIONS.far_from_exitAndMonster)
        {
            for (int i = 0; i < amount; i++)
            {
                int attemp = 0;
                if (cellsLeft == 0)
                    break;
                for (; attemp < 100; attemp++)
                {
                    var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                    int x = rand.Next(rows) + UnityEngine.Random.Range(-3, 4);
                    int y = rand.Next(columns) + UnityEngine.Random.Range(-3, 4);


                    int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                    cellTile newCell = cellTilesList[placeID];

                    if (!newCell.filled && !checkForStartNode(placeID) && !checkForMonsterNode(placeID))
                    {
                        action(newCell);
                        Mathf.Clamp(cellsLeft--, 0, cellsLeft);
                        break;
                    }
                }

            }
        }
        else if (instruct == PLACE_INSTRUCTIONS.check_corner)
        {
            for (int i = 0; i < amount; i++)
            {
                int attemp = 0;
                if (cellsLeft == 0)
                    break;
                for (; attemp < 100; attemp++)
                {
                    var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                    int x = rand.Next(rows) + UnityEngine.Random.Range(-3, 4);
                    int y = rand.Next(columns) + UnityEngine.Random.Range(-3, 4);


                    int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                    cellTile newCell = cellTilesList[placeID];


                    // checkForCorner takes no cell, so it gives the same answer for every
                    // candidate; once a corner neighbour holds a biomStop, every attempt in this
                    // pass fails.
                    if (!newCell.filled && !checkForCorner())
                    {
                        action(newCell);
                        Mathf.Clamp(cellsLeft--, 0, cellsLeft);
                        break;
                    }
                }

            }
        }


    }
    /// <summary>
    /// Thin wrappers over cellTile methods, passed to placeObject as Action&lt;cellTile&gt; method
    /// groups.
    /// </summary>
    public void AddSpellBooks(cellTile c)
    {
        c.AddSpellBook();
    }

    public void AddAntidot(cellTile c)
    {
        c.AddAntidot();
    }

    public void AddPot(cellTile c)
    {
        c.AddPot();
    }

    public void AddMonster(cellTile c)
    {
        c.AddMonster();
    }

    public void AddShop(cellTile c)
    {
        c.AddShop();
    }

    public void AddTrap(cellTile c)
    {
        c.AddTrap();
    }

    public void AddMonsterPit(cellTile c)
    {
        c.AddMonsterPit();
    }

    public void AddStop(cellTile c)
    {
        c.AddStop();
    }

    public void AddBoss(cellTile c)
    {
        c.AddBoss();
    }

    public void AddWeapon(cellTile c)
    {
        c.AddWeapon();
    }

    public void AddBanner(cellTile c)
    {
        c.AddBanner();
    }

    public void AddSwords(cellTile c)
    {
        c.AddSword();
    }

    /// <summary>
    /// Rolls how many of each kind of content this floor gets, then places them in a fixed order.
    /// Order matters: each placement fills cells and spends cellsLeft, so content placed late has
    /// fewer free cells and may be skipped once the budget is spent. The findPeople quest, when
    /// rolled, runs as a nested coroutine before any other content.
    /// </summary>
    public IEnumerator generateDungeon()
    {
        int playerStatue_amount = 0;

        // A player statue appears only when the current dungeon number equals lastDungeon and is
        // not 1.
        if (gameState.Instance.tempDungeonNum == gameState.Instance.lastDungeon && gameState.Instance.tempDungeonNum != 1)
        {
            playerStatue_amount = 1;
        }
        //monster
        int monsterRate = 0;
        // All three bands set 11, so monsterAmount below is 7 to 10 on every floor.
        if (gameState.Instance.tempDungeonNum < 5)
            monsterRate = 11;
        else if (gameState.Instance.tempDungeonNum < 10)
            monsterRate = 11;
        else if (gameState.Instance.tempDungeonNum < Mathf.Infinity)
            monsterRate = 11;

        // One less than the grid size; placements decrement it and stop at exactly 0.
        cellsLeft = rows * columns - 1;


        int monsterAmount = UnityEngine.Random.Range(7, monsterRate);
        //heart
        int heartsAmount = UnityEngine.Random.Range(0, 2);
        //gold
        int goldAmount = UnityEngine.Random.Range(0, 4);
        //slot
        var slotAmount = 0;
        // Range(0,101) yields 0..100, 101 values, so < 50 passes with odds 50/101; the other
        // percentage rolls read the same way.
        if (UnityEngine.Random.Range(0, 101) < 50)
            slotAmount = UnityEngine.Random.Range(0, 2);

        //lootbag
        var lootBagAmount = 0;
        if (UnityEngine.Random.Range(0, 101) > 50)
            lootBagAmount = UnityEngine.Random.Range(0, 2);

        //pot
        var potAmount = UnityEngine.Random.Range(0, 5);

        //biom Stop
        var biomStop = UnityEngine.Random.Range(0, 3);

        //spirit
        var spirits = UnityEngine.Random.Range(0, 2);


        //minigames
        var miniGamesAmount = 0;
        // The anvil mini-game appears with odds 5/101.
        if (UnityEngine.Random.Range(0, 101) < 5)
            miniGamesAmount = 1;

        int monsterPitNum = 0;
        // On a 10/101 roll the arena is built at once, and one monster pit is placed later.
        if (UnityEngine.Random.Range(0, 101) < 10)
        {
            monsterPitNum = 1;
            createArena();
        }

        int shopNum = 0;
        // <= 15 covers 16 of 101 values, and the shop count is then 0 or 1, so a shop roll can
        // still place none.
        if (UnityEngine.Random.Range(0, 101) <= 15)
            shopNum = UnityEngine.Random.Range(0, 2);

        //pesant quest
        if (UnityEngine.Random.Range(0, 101) < 5)
        {
            // yield return StartCoroutine waits for the quest coroutine to finish before anything
            // else is placed.
            yield return StartCoroutine(generateQuest(QUESTTYPE.findPeople));

        }

        // Uniform ids with up to 100 attempts; cellsLeft drops only on a successful placement.
        for (int i = 0; i < playerStatue_amount; i++)
        {
            if (cellsLeft == 0) break;
            var attempt = 0;
            while (attempt < 100)
            {
                int placeID = UnityEngine.Random.Range(0, rows * columns);
                cellTile newCell = cellTilesList[placeID];

                if (!newCell.filled && !checkForStartNode(placeID))
                {
                    newCell.AddPlayerStatue();
                    cellsLeft--;

                    Mathf.Clamp(cellsLeft, 0, 999);
                    break;
                }
                attempt++;
            }
        }


        // <= 10 covers 11 of 101 values; this boss goes through placeObject rather than
        // generateQuest, so no quest listeners are registered.
        if (UnityEngine.Random.Range(0, 101) <= 10)
            placeObject(AddBoss, 1, PLACE_INSTRUCTIONS.far_from_exitAndMonster);

        //biom stop
        placeObject(AddStop, biomStop, PLACE_INSTRUCTIONS.check_corner);
        // One to three spell books, with no test beyond a free cell.
        placeObject(AddSpellBooks, UnityEngine.Random.Range(1, 4), PLACE_INSTRUCTIONS.none);

        //monster 



        placeObject(AddMonster, monsterAmount, PLACE_INSTRUCTIONS.far_from_exitAndMonster);

        /*create key*/

        AddKey();
        // AddKey, just above, and AddElite both pick from dungeonManager.use.allMobs, so it must
        // hold mobs by this point; this makes 0 to 2 elites.
        AddElite(UnityEngine.Random.Range(0, 3));


        // Weapons appear only from dungeon 5 on, on a 20/101 roll, and then 0 or 1 of them.
        if (gameState.Instance.tempDungeonNum >= 5)
            if (UnityEngine.Random.Range(0, 101) < 20)
                placeObject(AddWeapon, UnityEngine.Random.Range(0, 2), PLACE_INSTRUCTIONS.far_from_exit);
        // > 25 passes for 75 of 101 values.
        if (UnityEngine.Random.Range(0, 101) > 25)
            placeObject(AddAntidot, 1, PLACE_INSTRUCTIONS.none);

        placeObject(AddPot, potAmount, PLACE_INSTRUCTIONS.none);

        placeObject(AddShop, shopNum, PLACE_INSTRUCTIONS.none);

        // From dungeon 10 on, 0 to 2 traps.
        if (gameState.Instance.tempDungeonNum >= 10)
            placeObject(AddTrap, UnityEngine.Random.Range(0, 3), PLACE_INSTRUCTIONS.none);
        //monster pit

        placeObject(AddMonsterPit, monsterPitNum, PLACE_INSTRUCTIONS.far_from_exit);

        //banner
        if (gameState.Instance.tempDungeonNum >= 10)
            placeObject(AddBanner, UnityEngine.Random.Range(0, 2), PLACE_INSTRUCTIONS.far_from_exit);



        // From dungeon 60 on, a 2/101 roll allows 0 or 1 swords.
        if (gameState.Instance.tempDungeonNum >= 60)
            if (UnityEngine.Random.Range(0, 101) < 2)
                placeObject(AddSwords, UnityEngine.Random.Range(0, 2), PLACE_INSTRUCTIONS.none);

        // The remaining kinds use inline loops with the ±5 product pick, and each decrements
        // cellsLeft after every object whether or not a free cell was found, as placeObject's none
        // mode does.
        for (int i = 0; i < slotAmount; i++)
        {
            int attemps = 0;
            if (cellsLeft == 0) break;
            while (attemps < 100)
            {
                var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                int x = rand.Next(rows) + UnityEngine.Random.Range(-5, 6);
                int y = rand.Next(columns) + UnityEngine.Random.Range(-5, 6);


                int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                cellTile newCell = cellTilesList[placeID];

                if (!newCell.filled)
                {

                    newCell.AddSlt();

                    break;
                }
                attemps++;

            }
            // cellsLeft drops even when all 100 attempts failed.
            cellsLeft--;

            Mathf.Clamp(cellsLeft, 0, 999);
        }

        for (int i = 0; i < spirits; i++)
        {
            int attemps = 0;
            if (cellsLeft == 0) break;
            while (attemps < 100)
            {
                var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                int x = rand.Next(rows) + UnityEngine.Random.Range(-5, 6);
                int y = rand.Next(columns) + UnityEngine.Random.Range(-5, 6);


                int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                cellTile newCell = cellTilesList[placeID];

                if (!newCell.filled)
                {

                    newCell.AddSpirit();
                    break;
                }
                attemps++;

            }
            cellsLeft--;

            Mathf.Clamp(cellsLeft, 0, 999);
        }


        for (int i = 0; i < heartsAmount; i++)
        {
            int attemps = 0;
            if (cellsLeft == 0) break;
            while (attemps < 100)
            {
                var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                int x = rand.Next(rows) + UnityEngine.Random.Range(-5, 6);
                int y = rand.Next(columns) + UnityEngine.Random.Range(-5, 6);


                int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                cellTile newCell = cellTilesList[placeID];

                if (!newCell.filled)
                {

                    newCell.AddHeart();
                    break;
                }
                attemps++;

            }
            cellsLeft--;

            Mathf.Clamp(cellsLeft, 0, 999);
        }

        for (int i = 0; i < goldAmount; i++)
        {
            int attemps = 0;
            if (cellsLeft == 0) break;
            while (attemps < 100)
            {
                var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                int x = rand.Next(rows) + UnityEngine.Random.Range(-5, 6);
                int y = rand.Next(columns) + UnityEngine.Random.Range(-5, 6);


                int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                cellTile newCell = cellTilesList[placeID];

                if (!newCell.filled)
                {

                    newCell.AddGold();
                    break;
                }
                attemps++;

            }
            cellsLeft--;

            Mathf.Clamp(cellsLeft, 0, 999);
        }

        for (int i = 0; i < lootBagAmount; i++)
        {
            int attemps = 0;
            if (cellsLeft == 0) break;
            // Loot bags get 300 attempts, and each candidate must also pass checkForLootBag, which
            // rejects cells beside one bag half the time and beside two or more always.
            while (attemps < 300)
            {
                var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                int x = rand.Next(rows) + UnityEngine.Random.Range(-5, 6);
                int y = rand.Next(columns) + UnityEngine.Random.Range(-5, 6);


                int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                cellTile newCell = cellTilesList[placeID];

                if (!newCell.filled && !checkForLootBag(newCell.id))
                {

                    newCell.AddLootBag();

                    break;
                }
                attemps++;

            }
            cellsLeft--;

            Mathf.Clamp(cellsLeft, 0, 999);
        }



        // miniGamesAmount is 0 or 1, and each placement puts an anvil on the chosen cell.
        for (int i = 0; i < miniGamesAmount; i++)
        {
            int attemps = 0;
            if (cellsLeft == 0) break;
            while (attemps < 100)
            {
                var rand = new System.Random(UnityEngine.Random.Range(UnityEngine.Random.Range(0, 2), rows * columns));

                int x = rand.Next(rows) + UnityEngine.Random.Range(-5, 6);
                int y = rand.Next(columns) + UnityEngine.Random.Range(-5, 6);


                int placeID = Mathf.Clamp(Mathf.CeilToInt((x) * (y) - 1), 0, rows * columns - 1);

                cellTile newCell = cellTilesList[placeID];

                if (!newCell.filled)
                {
                    newCell.AddAnvil();

                    break;
                }
                attemps++;

            }
            cellsLeft--;

            Mathf.Clamp(cellsLeft, 0, 999);
        }

        yield return 0;
    }
    /// <summary>
    /// Turns randomly picked cells with hp 1 into tough blocks, picking uniformly from the whole
    /// list. It ends only after num successful picks, so it returns at once for num &lt;= 0 and
    /// never returns while no cell has hp 1.
    /// </summary>
    public void makeToughTiles(int num)
    {
        while (num > 0)
        {
            cellTile curCell = cellTilesList[UnityEngine.Random.Range(0, cellTilesList.Count)];
            if (curCell.hp == 1)
            {
                curCell.toughBlock();
                num--;
            }
        }
    }

    /// <summary>
    /// Indexes by id, which matches the list index for grid cells from createDungeon.
    /// </summary>
    public void changeCellStatus(int id, cellTile.CONTAINS _contains)
    {
        cellTilesList[id]._contains = _contains;
    }

    /// <summary>
    /// Picks random entries from allMobs, retrying by recursion until one is not a boss, then gives
    /// it the key. allMobs must hold at least one non-boss mob, and an empty list makes the index
    /// access throw.
    /// </summary>
    public void AddKey()
    {
        int i = UnityEngine.Random.Range(0, dungeonManager.use.allMobs.Count);
        // Boss detection here reads monsterName, whereas AddElite reads isBoss.
        if (dungeonManager.use.allMobs[i].monsterName == monster.MONSTERNAME.boss)
        {
            AddKey();
        }
        else
        {
            dungeonManager.use.allMobs[i].hasKey = true;
            print("KEY ADDED");
        }
    }

    /// <summary>
    /// Makes num distinct mobs elite by random picks; bosses and mobs already elite are skipped, so
    /// no mob is chosen twice. The loop ends only after num successes, so num must not exceed the
    /// eligible mobs, and a negative num never reaches 0.
    /// </summary>
    public void AddElite(int num)
    {
        while (num != 0)
        {
            int i = UnityEngine.Random.Range(0, dungeonManager.use.allMobs.Count);
            if (!dungeonManager.use.allMobs[i].isBoss && !dungeonManager.use.allMobs[i].isElite)
            {

                dungeonManager.use.allMobs[i].makeElite();
                num--;
            }
        }
    }
    /// <summary>
    /// Selects which branch generateQuest runs.
    /// </summary>
    public enum QUESTTYPE { findRelic, killBoss, findPeople }
}
