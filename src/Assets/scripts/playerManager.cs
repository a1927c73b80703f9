/*
 * Drives the hero on a grid of tiles. A polling coroutine turns mouse releases on tile colliders
 * into actions, and PathTO runs an A* search over opened, passable tiles to move the hero and lay
 * a footstep trail. Search state lives in shared fields (openTiles, closedTiles, pathList and each
 * cell's G, H, F and parentCell), so PathTO resets it before calling FindPath. The class also
 * creates and places the hero, plays its hit and attack clips, moves all monsters after player
 * actions and slides the camera vertically with hero height.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class playerManager : MonoBehaviour
{
    public enum SIDE
    {
        right,
        left
    }

    public cellTile clickedCell;
    /// <summary>
    /// Static handle set in Awake; other code reaches this manager through it.
    /// </summary>
    public static playerManager use;
    public List<pathDrawen> pathDraws = new List<pathDrawen>();
    public cellTile currentTile;
    public cellTile firstTile;
    public LayerMask layer;
    public SIDE side = SIDE.right;
    [SerializeField]
    private Transform cameraTransform;
    /// <summary>
    /// Pool that spawns footstep objects in drawPath and takes them back in pathDrawen.
    /// </summary>
    public GameObjectPool _p;
    public GameObject heroObj;
    /// <summary>
    /// Open set of the search, keyed by tile id so membership tests are direct.
    /// </summary>
    public Dictionary<int, cellTile> openTiles = new Dictionary<int, cellTile>();
    public List<cellTile> openTilesList = new List<cellTile>();
    public List<cellTile> closedTiles = new List<cellTile>();
    /// <summary>
    /// Found path from the goal back to the start: index 0 is the goal and the last entry is the
    /// start tile.
    /// </summary>
    public List<cellTile> pathList = new List<cellTile>();

    /// <summary>
    /// Ten times the Manhattan distance, which matches the step cost of 10 used in FindPath; for
    /// example, (1,2) to (4,0) gives 10·(3+2) = 50.
    /// </summary>
    public int manhattenMethod(Vector2 current, Vector2 target)
    {
        int finalRes = Convert.ToInt32(10 * (Mathf.Abs(current.x - target.x) + Mathf.Abs(current.y - target.y)));
        return finalRes;
    }

    private void Awake()
    {
        use = this;
    }

    private void Start()
    {

    }


    public void makeMove()
    {
    }

    public IEnumerator hitAnimationHandle()
    {
        // At speed 2 the clip plays in half its length, so the length / 2 wait ends with the clip
        // before the crossfade to idle.
        heroObj.animation["hurt_paladin"].speed = 2;
        heroObj.animation.Play("hurt_paladin");
        yield return new WaitForSeconds(heroObj.animation["hurt_paladin"].length / 2);
        heroObj.animation.CrossFade("idle_paladin");
    }

    public IEnumerator attackAnimationHandle()
    {
        heroObj.animation["attack_paladin"].speed = 2;
        heroObj.animation.Play("attack_paladin");
        yield return new WaitForSeconds(heroObj.animation["attack_paladin"].length / 2);
        heroObj.animation.CrossFade("idle_paladin");
    }

    private void initPoolHandler(GameObject target)
    {
        target.name = "step";
    }

    public IEnumerator createHERO()
    {
        Transform guiPar = GameObject.Find("!gui").transform;
        // The prefab key is the hero type name plus "Hero". The new hero is parented under the
        // "!gui" object, and its script receives the stored initiative and three skill IDs.
        string heroID=gameState.Instance.heroType.ToString()+"Hero";
        heroObj = Instantiate(res.heroes[heroID], new Vector3(0,0,0), Quaternion.identity) as GameObject;
		heroObj.transform.parent=guiPar;
		gameState.Instance.hScript=heroObj.GetComponent<hero>();
		
			

        gameState.Instance.hScript.initiative = gameState.Instance.initiative;
        gameState.Instance.hScript.skill1ID=gameState.Instance.playerHero.skill_1_ID;
        gameState.Instance.hScript.skill2ID = gameState.Instance.playerHero.skill_2_ID;
        gameState.Instance.hScript.skill3ID = gameState.Instance.playerHero.skill_3_ID;

        heroObj.transform.position = new Vector3(55, 75, 35);

        // The assassin sits lower, at y 52 instead of 75.
        if (gameState.Instance.heroType == gameState.HEROTYPE_ENUM.assassin)
        heroObj.transform.position = new Vector3(55, 52, 35);

        print("-----HERO CREATED-----");
        yield return true;
    }

    public IEnumerator placeHero()
    {
        print("PLACE BEGIN------------->");
        // Picks an index from 0 to columns·rows − 1. That tile is marked as the exit, opened and
        // made current before generateDungeon runs.
        int cellPlaceId = UnityEngine.Random.Range(0, (dungeonGenerator.use.columns * dungeonGenerator.use.rows));
        yield return new WaitForSeconds(0.01f);
        dungeonManager.use.TileList[cellPlaceId]._contains = cellTile.CONTAINS.exit;
        dungeonManager.use.TileList[cellPlaceId].Open();
        currentTile = dungeonManager.use.TileList[cellPlaceId];
        currentTile.AddExit();
        yield return new WaitForSeconds(0.01f);
        print("PLACE AFTER------------->");
        dungeonGenerator.use.generateDungeon();

        yield return new WaitForSeconds(0.01f);
    }

    public void checkOffSet(Vector3 pPos)
    {
		// Above y 800 the camera slides to 50 and below 360 back to 0; in between it stays where
		// it is.
		if(pPos.y>800)
		StartCoroutine(tween.use.Slide(cameraTransform,50,0.25f,tween.SIDE.VERT));
		
		else if(pPos.y<360)
		StartCoroutine(tween.use.Slide(cameraTransform,0,0.25f,tween.SIDE.VERT));
		
    }

    public void allMonstersMove()
    {
        foreach (monster m in dungeonManager.use.activeMobs.Values)
        {
            m.makeMove();
        }

        foreach (monster m in dungeonManager.use.arenaMobs.Values)
        {
            m.makeMove();
        }

    }

    /// <summary>
    /// Runs endlessly, checking once per frame for a left-button release while dungeonManager is
    /// not paused, then raycasts from the pointer.
    /// </summary>
    public IEnumerator coTileClick()
    {
        while (true)
        {
            if (Input.GetMouseButtonUp(0) && !dungeonManager.isGamePaused)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;


                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {

                    if (hit.collider.name.Contains("cell"))
                    {

                        // Collider names carry the tile index after an underscore: "cell_14"
                        // selects TileList[14].
                        string[] words = hit.collider.name.Split('_');
                        cellTile _cellTile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];


                        // A blocked, opened tile holding a monster shows "Blocked" and has that
                        // monster check blockers; blocked tiles never reach the branch below.
                        if (_cellTile.blocked && _cellTile._contains == cellTile.CONTAINS.monster && _cellTile.opened == true)
                        {
                            StartCoroutine(tween.use.ShowTextBlinked("Blocked", new Vector3(320, 600, 1), 1));
                            _cellTile.container.GetComponent<monster>().checkBlockingMonsters();
                        }

                        if (!_cellTile.blocked && _cellTile.passible == true)
                        {


                            // Exit tiles act without moving monsters. Filled, opened tiles act and
                            // then all monsters move. An unopened tile becomes clickedCell, loses
                            // one hp and also costs a monster turn.
                            if (_cellTile._contains == cellTile.CONTAINS.exit)
                            {

                                StartCoroutine(_cellTile.bsObjScript.clicked());
                            }

                            else if (_cellTile.filled == true && _cellTile.opened == true)
                            {
                                StartCoroutine(_cellTile.bsObjScript.clicked());
                                allMonstersMove();
                            }
                            else if (_cellTile.opened != true)
                            {
                                clickedCell = _cellTile;
                                _cellTile.hp--;
                                allMonstersMove();
                            }

                        }


                    }


                    else if (hit.collider.name.Contains("arenaBlock"))
                    {
                        string[] words = hit.collider.name.Split('_');
                        cellTile _cellTile = dungeonManager.use.TileList[Convert.ToInt32(words[1])];


                        if (_cellTile.blocked && _cellTile._contains == cellTile.CONTAINS.monster && _cellTile.opened == true)
                        {
                            StartCoroutine(tween.use.ShowTextBlinked("Blocked", new Vector3(320, 600, 1), 1));
                            _cellTile.container.GetComponent<monster>().checkBlockingMonsters();
                        }

                        // Arena blocks react only when filled and opened, and they do not move
                        // monsters.
                        if (!_cellTile.blocked && _cellTile.passible == true && _cellTile.filled == true && _cellTile.opened == true)
                        {
                            StartCoroutine(_cellTile.bsObjScript.clicked());
                        }





                    }






                }




            }
            yield return 0;
        }



    }


    public void PathTO(cellTile startCell, cellTile endCell, int movePiece)
    {
        if (startCell == endCell) return;
        // Resets every tile's parent and scores. makePath follows parentCell until it finds null,
        // so a stale link from an earlier search would extend the path.
        foreach (cellTile c in dungeonManager.use.TileList)
        {
            c.parentCell = null;
            c.H = 0;
            c.F = 0;
            c.G = 0;
        }
        openTiles.Clear();
        closedTiles.Clear();



        firstTile = startCell;

        openTiles.Add(startCell.id, startCell);//adding first tile to open tiles
        //attend monster tile
        if (endCell._contains == cellTile.CONTAINS.monster) endCell.canPass = true;

        FindPath(startCell, endCell);

        if (pathList.Count != 0)
        {

            // movePiece counts back from the goal: 0 moves the hero onto the goal and 1 onto the
            // tile before it. drawPath then lays steps from that tile back to the start. When no
            // path is found, nothing moves.
            moveTO(pathList[movePiece]);
            StartCoroutine(drawPath(movePiece));
        }


        //attended monster tile
        if (endCell._contains == cellTile.CONTAINS.monster) endCell.canPass = false;





    }

    /// <summary>
    /// Linear scan for the lowest F in the open set; on ties the first tile enumerated stays.
    /// Returns null when the set is empty or every F is 100000 or more.
    /// </summary>
    public cellTile FindNearest()
    {

        int tempF = 100000;
        cellTile nearCell = null;
        foreach (KeyValuePair<int, cellTile> cell in openTiles)
        {
            if (cell.Value.F < tempF)
            {
                tempF = cell.Value.F;
                nearCell = cell.Value;

            }

        }
        return nearCell;
    }

    /// <summary>
    /// One A* step, repeated by recursion. Each of the four neighbours is added when it is opened,
    /// passable and in neither list: id ± 1 across, and id ± 6 up and down, so rows are six tiles
    /// wide. A new neighbour gets G = parent G + 10, H from manhattenMethod and F = G + H, and a
    /// tile already open keeps its first parent. The current tile is then closed. Reaching the goal
    /// builds pathList, an empty open list clears it, and otherwise the lowest-F tile is expanded
    /// next.
    /// </summary>
    public void FindPath(cellTile curTile, cellTile lastTile)
    {
        cellTile tempCell = null;

        if (curTile.column > 0)
        {

            if (dungeonManager.use.TileList[curTile.id - 1].opened == true && checkCloseList(dungeonManager.use.TileList[curTile.id - 1]) && openTiles.ContainsKey(curTile.id - 1) == false && dungeonManager.use.TileList[curTile.id - 1].canPass)
            {
                tempCell = dungeonManager.use.TileList[curTile.id - 1];
                openTiles.Add(curTile.id - 1, tempCell);
                tempCell.parentCell = curTile;
                tempCell.G = tempCell.parentCell.G + 10;
                tempCell.H = manhattenMethod(new Vector2(tempCell.column, tempCell.row), new Vector2(lastTile.column, lastTile.row));
                tempCell.F = tempCell.G + tempCell.H;
            }
        }

        if (curTile.column < 5)
        {
            if (dungeonManager.use.TileList[curTile.id + 1].opened == true && checkCloseList(dungeonManager.use.TileList[curTile.id + 1]) && openTiles.ContainsKey(curTile.id + 1) == false && dungeonManager.use.TileList[curTile.id + 1].canPass)
            {
                tempCell = dungeonManager.use.TileList[curTile.id + 1];
                openTiles.Add(curTile.id + 1, tempCell);
                tempCell.parentCell = curTile;
                tempCell.G = tempCell.parentCell.G + 10;
                tempCell.H = manhattenMethod(new Vector2(tempCell.column, tempCell.row), new Vector2(lastTile.column, lastTile.row));
                tempCell.F = tempCell.G + tempCell.H;
            }
        }

        if (curTile.row < dungeonGenerator.use.rows - 1)
        {
            if (dungeonManager.use.TileList[curTile.id + 6].opened == true && checkCloseList(dungeonManager.use.TileList[curTile.id + 6]) && openTiles.ContainsKey(curTile.id + 6) == false && dungeonManager.use.TileList[curTile.id + 6].canPass)
            {
                tempCell = dungeonManager.use.TileList[curTile.id + 6];
                openTiles.Add(curTile.id + 6, tempCell);
                tempCell.parentCell = curTile;
                tempCell.G = tempCell.parentCell.G + 10;
                tempCell.H = manhattenMethod(new Vector2(tempCell.column, tempCell.row), new Vector2(lastTile.column, lastTile.row));
                tempCell.F = tempCell.G + tempCell.H;
            }
        }

        if (curTile.row > 0)
        {
            if (dungeonManager.use.TileList[curTile.id - 6].opened == true && checkCloseList(dungeonManager.use.TileList[curTile.id - 6]) && openTiles.ContainsKey(curTile.id - 6) == false && dungeonManager.use.TileList[curTile.id - 6].canPass)
            {
                tempCell = dungeonManager.use.TileList[curTile.id - 6];
                openTiles.Add(curTile.id - 6, tempCell);
                tempCell.parentCell = curTile;
                tempCell.G = tempCell.parentCell.G + 10;
                tempCell.H = manhattenMethod(new Vector2(tempCell.column, tempCell.row), new Vector2(lastTile.column, lastTile.row));
                tempCell.F = tempCell.G + tempCell.H;
            }
        }


        // Closing happens before the goal test and FindNearest, so the current tile cannot be
        // picked again.
        openTiles.Remove(curTile.id);
        closedTiles.Add(curTile);

        if (curTile.id == lastTile.id)
        {
            pathList.Clear();
            pathList.Add(lastTile);
            makePath(lastTile);
            openTiles.Clear();
            closedTiles.Clear();
            return;
        }

        // No tiles are left to try, so pathList ends empty, which PathTO reads as no path; a
        // monster goal is made impassable again.
        if (openTiles.Count == 0 && curTile.id != lastTile.id)
        {
            openTiles.Clear();
            closedTiles.Clear();
            pathList.Clear();
            if (lastTile._contains == cellTile.CONTAINS.monster) lastTile.canPass = false;
            return;
        }



        cellTile sortedTile = FindNearest();
        FindPath(sortedTile, lastTile);

    }

    /// <summary>
    /// Adds parents one by one, from the given tile back to the tile with no parent, which is the
    /// search start.
    /// </summary>
    public void makePath(cellTile c)
    {
        if (c.parentCell != null)
        {
            pathList.Add(c.parentCell);
            makePath(c.parentCell);
        }
    }

    /// <summary>
    /// Returns true when the tile is not in closedTiles, comparing ids in a linear scan.
    /// </summary>
    public bool checkCloseList(cellTile tile)
    {
        foreach (cellTile c in closedTiles)
        {
            if (c.id == tile.id) return false;
        }
        return true;
    }

    /// <summary>
    /// After 0.1 s, spawns one pooled step at z 100 on each path tile from lastID to the start,
    /// adding a footstep handler where one is missing. Both ends use sprite 10, and the middle
    /// steps shape themselves from their neighbours' colliders. The group then fades out through
    /// pathDrawen.
    /// </summary>
    private IEnumerator drawPath(int lastID)
    {
        GameObject step = null;
        tk2dSprite sprite = null;
        pathDrawen pD = new pathDrawen();
        yield return new WaitForSeconds(0.1f);

        for (int i = lastID; i < pathList.Count; i++)
        {


            step = _p.Spawn(new Vector3(pathList[i].selfObject.transform.position.x, pathList[i].selfObject.transform.position.y, 100), Quaternion.identity);
            sprite = step.GetComponent<tk2dSprite>();
            if (step.GetComponent<path_footStepHandler>() == null) step.AddComponent<path_footStepHandler>();
            pD.scripts.Add(step.GetComponent<path_footStepHandler>());
            pD.selfSprites.Add(sprite);
        }
        if (pD.scripts.Count != 0)
        {
            pD.scripts[0].DrawPiece(pD.selfSprites[0], 10);
            pD.scripts[pD.scripts.Count - 1].DrawPiece(pD.selfSprites[pD.scripts.Count - 1], 10);
            for (int i = 1; i < pD.scripts.Count - 1; i++)
            {
                pD.scripts[i].DrawPiece(pD.selfSprites[i]);
            }
        }

        StartCoroutine(pD.coFade());

    }

    public void moveTO(cellTile _cellTile)
    {
        Vector3 goalV3 = _cellTile.selfObject.transform.position;
        // Hero z is 50 + 2·row (row 3 gives 56), so depth follows the row. The hero sits 15 above
        // the tile, and the shadow takes the tile's own z.
        heroObj.transform.position = new Vector3(goalV3.x, goalV3.y + 15, 50+_cellTile.row*2);
        Transform heroShadow=heroObj.transform.Find("shadow");
        heroShadow.position=new Vector3(heroShadow.position.x,heroShadow.position.y,_cellTile.selfObject.transform.position.z);

        // Above y 700 the camera slides up to 30; otherwise it returns to 0 when it sits above 0.
        if (heroObj.transform.position.y > 700)
		
		
		StartCoroutine(tween.use.Slide(cameraTransform,30,0.45f,tween.SIDE.VERT));
		
		else if(cameraTransform.position.y > 0)
		
		StartCoroutine(tween.use.Slide(cameraTransform,0,0.45f,tween.SIDE.VERT));
		
		
        currentTile = _cellTile;

        // Entering a consumable tile triggers its object at once.
        if(currentTile.consumable)
            StartCoroutine(currentTile.bsObjScript.clicked());
    }

    public void turn(SIDE _side)
    {
        if (_side == SIDE.right)
        {
            heroObj.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (_side == SIDE.left)
        {
            heroObj.transform.localScale = new Vector3(-1, 1, 1);
        }
    }




}
