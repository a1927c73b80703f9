/*
 * Holds the player's saved progress and the state of the current run in one MonoBehaviour reached
 * through Instance, and moves the game between the menu scene and the dungeon scene. startState
 * sets the language, registers message listeners and reads PlayerPrefs. ManageResources fills the
 * shared res dictionaries once, and the start coroutines then read prefabs and sounds from them by
 * key. startGame, startGameGromTutorial and _continueGame fade out the menu, show a loading splash
 * and load scene 2; then iniGAME or iniGAME_continue build the GUI, dungeon and hero in a fixed
 * order, and the continue path also restores the saved inventory. calculateOver ends a run by
 * saving totals, clearing run data and loading scene 1, with saved data kept in PlayerPrefs as
 * integers and underscore-joined strings.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
    Deals the whole game logic - loadin res, initialization of the game itself, states
 */
public class gameState : MonoBehaviour
{
    /// <summary>
    /// Set while a pause dialog is open. closePauseHandeler clears it, and failedToLogFacebook
    /// calls prepareToClose on it, so it must be assigned before that callback runs.
    /// </summary>
    public pauseHandeler tempPauseHandler = null;
    /// <summary>
    /// SetLanguage maps each value to an xmlParser path. A new value needs its own case there, or
    /// the path stays as it was.
    /// </summary>
    public enum LOCALIZATION { en, ru};
    public enum GAMESTATE { menu, game };
    public enum HEROTYPE_ENUM { paladin, vampire, brewer, assassin, alchemist };

    /// <summary>
    /// Equals 1 when a saved run can be resumed. GetPrefs reads it from the "continueGame" key;
    /// startGame and calculateOver reset it to 0, and ErasePrefs hides the menu's continue button
    /// when it is 1.
    /// </summary>
    public int continueGame = 0;
    public GameObjectPool audioPool;
    public LOCALIZATION _localization;
    public GAMESTATE _gameState;
    
    /// <summary>
    /// Start compares this with the stored "gameVersion", which defaults to 1.2 when the key is
    /// missing. A stored value below this one triggers NewVersion once, and is then overwritten
    /// with this value.
    /// </summary>
    public float verNum = 1.5f;
    private string _userID = "Traveler";
    /// <summary>
    /// Backing field for Instance, which creates it on first access if it is still null.
    /// </summary>
    private static gameState instance;
    /// <summary>
    /// Read through the stuff property. checkForGameUpgrade returns true only when this equals 1.
    /// </summary>
    private int _stuff = 1;

    /// <summary>
    /// GetPrefs loads this from "firstTime" with a default of 1, and ErasePrefs sets it back to 1.
    /// While it is 1, startGame shows the small tutorial instead of loading the dungeon.
    /// </summary>
    public int firstTime = 1;
    /// <summary>
    /// Deepest dungeon reached across runs. calculateOver keeps the larger of this and the run's
    /// depth, and SavePrefs stores it under "dungeonLevel".
    /// </summary>
    private int _currentDungeonLevel = 1;
    private int _chestOpenedNum = 0;
    private int _monstersKilledNum = 0;
    private int _str = 0;
    private int _hp = 0;
    private int _initiative = 0;
    private int _critChance = 0;
    private int _coins = 0;
    /// <summary>
    /// Copied into dungeonManager.CRIT_RATE each time a level is set up.
    /// </summary>
    public float CRIT_RATE = 2f;

    /// <summary>
    /// Guards ManageResources, because it fills dictionaries with Add, which throws on a key that
    /// is already present. Every start coroutine sets this to true before loading scene 2.
    /// </summary>
    public bool resManaged = false;
    /// <summary>
    /// Maps a monster index to whether its description has been shown. Start fills it with Add
    /// through GetCheckMonsterDescriptions, SetErasedCheckMonsterDescriptions overwrites it in
    /// place, and showDescription sets single entries.
    /// </summary>
    public Dictionary<int, bool> monsterDescriptionCheck = new Dictionary<int,bool>(); 
    
    /**
        GameObjects for handling.
     */
    public List<InventoryCell> actionBarCells = new List<InventoryCell>(); //contains all cells and its need for assembleActionBarValues function
    /// <summary>
    /// Filled by manageBioms with five stage keys. Every name in it matches a key that
    /// ManageResources puts into res.enemies.
    /// </summary>
    public Dictionary<string, string[]> enemyBiomList  = new Dictionary<string, string[]>(); // contains enemy list for current step of dungeon
    public Dictionary<string, item_loot> questObjects_loot = new Dictionary<string, item_loot>(); // quest object loot 
    /// <summary>
    /// In the continue path, saved spells are written into slot i in order, so the list must hold
    /// at least as many cells as there are saved entries.
    /// </summary>
    public List<btn_spellLoot> inventory_spells = new List<btn_spellLoot>(); //contains spell numbers for current hero type
    /// <summary>
    /// In the continue path, saved loot keys are written into slot i in order, each with an amount
    /// of 1.
    /// </summary>
    public List<inv_loot> inventory_loot = new List<inv_loot>(); // loot for inventory

    /**
         In-Game Vars 
         */
    public int antidotBottles;
    /// <summary>
    /// Start sets red to 30 on every launch; the other two colours are not set in this class.
    /// </summary>
    public int blueCrystalls, redCrystalls, yellowCrystalls;
    /// <summary>
    /// Run-time copies of the crystal counts; Start copies red into tempRedCrystalls right after
    /// setting it.
    /// </summary>
    public int tempBlueCrystalls, tempRedCrystalls, tempYellowCrystalls;

    /// <summary>
    /// Per-run counters that ClearData sets back to 0 at the end of each run.
    /// </summary>
    public int monstersKilled;
    public int cellsOpened;
    public int trapsFallen;
    public int goldBonus;
    public int salvageNum;
    public int looterNum;
    public int questCompleted ;
    public int allyFind;
    public int masterArena;
    public int scrollsUsed;
    /**
        TEMPORARY VARS
     */
    public int tempHp;
    public int tempStr;
    /// <summary>
    /// Depth of the current run. The new-game paths set it to 1 and the continue path reads it from
    /// the save; calculateOver copies it to lastDungeon and uses it to build heroStatue.
    /// </summary>
    public int tempDungeonNum = 1;
    /// <summary>
    /// Saved and loaded under "startDungeon"; ErasePrefs resets it to 1.
    /// </summary>
    public int startDungeon = 1;
    public int lastDungeon = 1;
    public int _modifier_buyAmount;
    public int price_shop = 20; 
    public int modifier_buyTax = 10;
    /// <summary>
    /// Passed to moodButton.calcMood when each level is set up. _continueGame restores it from
    /// field 2 of saveData_vars, and ClearData zeroes it.
    /// </summary>
    public int moodVal;
    public bool ressurected;
    public btn_mood moodButton = null;

    /// <summary>
    /// Taken from heroContainer by hero type name when a run is continued. Its stateInitiative
    /// feeds initiative.
    /// </summary>
    public heroRes playerHero = null;
    /// <summary>
    /// The level setup coroutines set weaponAction on this right after createHERO finishes, so it
    /// must be assigned by then.
    /// </summary>
    public hero hScript = null;
    public HEROTYPE_ENUM heroType= HEROTYPE_ENUM.paladin;
    public heroStatueStruct heroStatue;
    /// <summary>
    /// Snapshot built at the end of a run. For example, a vampire ending at depth 5 gets spriteID
    /// "statue_vampire", hp 10 and coins 15, with at taken from str.
    /// </summary>
    public struct heroStatueStruct{
        public string spriteID;
        public int hp, at, coins;
        public heroStatueStruct(HEROTYPE_ENUM hType, int hp, int at,int coins ){
            spriteID = "statue_"+hType.ToString();
            this.hp = hp; this.at = at; this.coins = coins;
            print (spriteID);
        }
    }

    public bool isGamePaused = false;

    public item_loot _itemWeapon;

    //PROPERTIES /////////////////////////
    //===================================
    public string userID
    {
        // Assigning a name also rewrites the menu's welcome text, but only while in the menu
        // state. Commit applies the new text to the tk2d mesh.
        set
        {
            _userID = value;
            if (_gameState == GAMESTATE.menu)
            {
                mainMenu.use.welcomText.text = "^1Welcome back,\n^0" + _userID;
                mainMenu.use.welcomText.Commit();
            }
        }
        get
        {
            return _userID;
        }
    }

    /// <summary>
    /// stuff is a plain wrapper over _stuff; it is read only by checkForGameUpgrade.
    /// </summary>
    public int stuff
    {
        set
        {
            _stuff = value;
        }
        get
        {
            return _stuff;
        }
    }

    /// <summary>
    /// Plain wrapper; calculateOver raises it through Mathf.Max, so it only grows during a run's
    /// end.
    /// </summary>
    public int currentDungeonLevel
    {
        set
        {
            _currentDungeonLevel = value;
        }
        get
        {
            return _currentDungeonLevel;
        }
    }

    public int monstersKilledNum
    {
        set
        {
            _monstersKilledNum = value;
        }
        get
        {
            return _monstersKilledNum;
        }
    }

    public int chestOpenedNum
    {
        set
        {
            _chestOpenedNum = value;
        }
        get
        {
            return _chestOpenedNum;
        }
    }

    public int critChance
    {
        set { _critChance = value; }
        get { return _critChance; }
    }

    public int initiative
    {
        set { _initiative = value; }
        get { return _initiative; }
    }

    public int str
    {
        set { _str = value; }
        get { return _str; }
    }

    public int hp
    {
        set { _hp = value; }
        get { return _hp; }
    }

    /// <summary>
    /// Every assignment, including the 0 written by ErasePrefs and the value loaded by GetPrefs,
    /// broadcasts UpdateCoinText, but only when Messenger's table already has that event.
    /// </summary>
    public int coins
    {
        set 
        { 
            _coins = value;
            if (Messenger.eventTable.ContainsKey("UpdateCoinText"))
            {
                Messenger.Broadcast("UpdateCoinText");
            }
        }
        get { return _coins; }
    }

    //===================================
    public void closePauseHandeler()
    {
        // Clears the dialog reference, then broadcasts gamePaused false; pauseHandler receives it
        // and sets isGamePaused to false.
        tempPauseHandler = null;
        Messenger.Broadcast<bool>("gamePaused", false);
    }

	public static gameState Instance{
        get{
            // If nothing is stored yet, a new GameObject named "gameState" is created with this
            // component attached, and that component is returned.
            if (instance == null) {
                instance = new GameObject("gameState").AddComponent<gameState>();                
            }
            return instance;
        }
    }

    public void OnApplicationPause()
    {
    }

    public void OnApplicationQuit()
    {
        
    }

    //Loads LEVEL right after continue button was clicked
    public IEnumerator startGameGromTutorial()
    {
        // Starts the dungeon after the tutorial. It runs the same sequence as the else branch of
        // startGame, but does not check firstTime or reset continueGame: switch to game state,
        // play the horn, fade the menu to black, load scene 2 and then run iniGAME.
        _gameState = GAMESTATE.game;
        soundManager.Instance.alarmKill = true;
        StartCoroutine(soundManager.Instance.playSound(res.music["horn"]));
        StartCoroutine(tween.use.alpha(mainMenu.use.bgBlack, 1f, 1.1f));
        // The music fades only when the current clip is not the dungeon soundtrack, so a
        // soundtrack that is already playing keeps going without a gap.
        if (soundManager.Instance._audioSorce.clip != res.music["dungelotost_soundtrack1"])
        {
            yield return StartCoroutine(soundManager.Instance.fadeMusic(0f, 0.5f));
        }
        // Gives the 1.1 s black fade started above time to cover the screen, then waits one more
        // frame before the splash appears.
        yield return new WaitForSeconds(0.85f);
        yield return 0;
        //LOADING LEVEL
        GameObject loadingMenu = Instantiate(res.menus["loadingSplash"], new Vector3(320f, 640f, -5f), Quaternion.identity) as GameObject;
        // Moves the camera back to x = 0 and keeps its y and z, so the splash and the next scene
        // line up with it.
        Transform ct = GameObject.Find("mainCamera").transform;
        ct.position = new Vector3(0f, ct.position.y, ct.position.z);

        yield return StartCoroutine(tween.use.alpha(mainMenu.use.bgBlack, 0f, 0.1f));
        // The splash is marked to survive LoadLevelAsync, so it stays visible while scene 2 loads.
        DontDestroyOnLoad(loadingMenu);
        actionBarCells.Clear();

        // Takes a copy of the base stats before the run starts. A new game also sets the depth to
        // 1 and marks resources as loaded.
        tempHp = hp;
        tempStr = str;
        tempDungeonNum = 1;
        resManaged = true;
        // The one-argument overload always runs iniGAME after the load, so a new game gets no
        // inventory restore.
        StartCoroutine(LoadLevelWithProgress(2));
    }

    public IEnumerator _continueGame()
    {
        // saveData_vars is an underscore-joined record read by position: 0 hero type name, 1
        // depth, 2 mood, 3 weapon key or "none" (read later in iniGAME_continue), 4 hp, 5 str, 6
        // antidote bottles. With the default, a paladin resumes at depth 1 with hp 80 and str 1.
        string desc = PlayerPrefs.GetString("saveData_vars", "paladin_1_0_none_80_1_0");
        string[] descArray = desc.Split('_');

        // Enum.Parse throws if field 0 is not an exact HEROTYPE_ENUM name, and Convert.ToInt32
        // throws on a field that is not numeric, so a bad save record stops the resume here.
        heroType = (HEROTYPE_ENUM)Enum.Parse(typeof(HEROTYPE_ENUM), descArray[0]);
        // playerHero must be set before UpdateSkill is called on it and before stateInitiative is
        // read further down.
        Instance.playerHero = heroContainer.use.heroes[heroType.ToString()];
        Instance.tempDungeonNum = Convert.ToInt32(descArray[1]);
        Instance.moodVal = Convert.ToInt32(descArray[2]);
        playerHero.UpdateSkill();

        hp = Convert.ToInt32(descArray[4]);
        str = Convert.ToInt32(descArray[5]);
        antidotBottles = Convert.ToInt32(descArray[6]);

        // Marks the game paused through the same gamePaused message that pauseHandler listens to.
        // The continue flag is then cleared in PlayerPrefs before loading, so this save cannot be
        // resumed a second time.
        Messenger.Broadcast<bool>("gamePaused", true);
        //REMOVING CONTINUE BUTTON
        PlayerPrefs.SetInt("continueGame", 0);
        //LOAD GAME STATE
        _gameState = GAMESTATE.game;

        // From here on, the transition matches the new-game path: horn, black fade, an optional
        // music fade, the splash and a camera reset.
        soundManager.Instance.alarmKill = true;
        StartCoroutine(soundManager.Instance.playSound(res.music["horn"]));
        StartCoroutine(tween.use.alpha(mainMenu.use.bgBlack, 1f, 1.1f));
        if (soundManager.Instance._audioSorce.clip != res.music["dungelotost_soundtrack1"])
        {
            yield return StartCoroutine(soundManager.Instance.fadeMusic(0f, 0.5f));
        }
        yield return new WaitForSeconds(0.85f);
        yield return 0;

        //LOADING LEVEL
        GameObject loadingMenu = Instantiate(res.menus["loadingSplash"], new Vector3(320f, 640f, -5f), Quaternion.identity) as GameObject;
        Transform ct = GameObject.Find("mainCamera").transform;
        ct.position = new Vector3(0f, ct.position.y, ct.position.z);

        yield return StartCoroutine(tween.use.alpha(mainMenu.use.bgBlack, 0f, 0.1f));
        DontDestroyOnLoad(loadingMenu);
            actionBarCells.Clear();

            tempHp = hp;
            tempStr = str;
            // Only the continue path sets initiative here, from the hero's stateInitiative; the
            // new-game paths leave it as it is.
            initiative = Convert.ToInt32(playerHero.stateInitiative);
            resManaged = true;
            // Passing true makes the overload run iniGAME_continue after scene 2 has loaded.
            StartCoroutine(LoadLevelWithProgress(2, true));    
        
        
    }
    public IEnumerator LoadLevelWithProgress ( int num, bool isContinue)
    {	
        // Checks the async load once per frame until it is done; with isContinue false, nothing
        // runs after the load.
        AsyncOperation async = Application.LoadLevelAsync (num);
        while (!async.isDone) {
            yield return 0;
        }

        if (isContinue == true)
        {
            StartCoroutine(iniGAME_continue());
        }
        
    }

    private void Addquestloot(string name)
    {
        // Skips names that are already present, so a duplicate in the save adds nothing.
        // res.items_loot[name] throws for a name it does not contain.
        if (Instance.questObjects_loot.ContainsKey(name) == false)
        {
            questObjects_loot.Add(name, res.items_loot[name]);
        }
    }

    private IEnumerator iniGAME_continue ()
    {
        // Continue version of iniGAME. It builds the GUI, dungeon and hero in the same order, then
        // restores spells, loot, quest items and the weapon from PlayerPrefs before announcing
        // gameIsLoaded.
        print("LOADED");
        print("======PREPARE GAME======");

        //NOTIFY PAUSE USAGE
        Messenger.AddListener<bool>("gamePaused", pauseHandler);

        // Every manager component is read from the single "manager" object in scene 2. If that
        // object is missing, Find returns null and the next line throws.
        GameObject manager = GameObject.Find("manager");
        dungeonManager dm = manager.GetComponent<dungeonManager>();
        guiController guiM = manager.GetComponent<guiController>();
        dungeonGenerator dgM = manager.GetComponent<dungeonGenerator>();
        playerManager pM = manager.GetComponent<playerManager>();
        runes rM = manager.GetComponent<runes>();
        rM.enabled = true;

        Transform guiParent = GameObject.Find("mainCamera").transform;
        // The GUI bar is parented to the camera and renamed "!gui", so it can be found again by
        // that name after createHERO.
        GameObject guiBar = Instantiate(res.menus["fullGUI"], new Vector3(327f, 420f, -1f), Quaternion.identity) as GameObject;
        guiBar.transform.parent = guiParent;
        guiBar.name = "!gui";

        //GENERATE HILL
        guiM.enabled = true;
        // Each yielded step finishes before the next one starts. The GUI is ready before the
        // dungeon manager is enabled, and the hero exists before the stats are copied into
        // dungeonManager.
        yield return StartCoroutine(guiM.StartGUI());
        dm.enabled = true;
        dgM.createDungeon();

        //GENERATE HERO
        pM.enabled = true;
        print("---CREATING HERO---");
        yield return StartCoroutine(pM.createHERO());
        print("---HERO CREATED---");
        // Resets the hero's weapon action. If the weapon cell already holds an item, INI sets that
        // cell up again.
        hScript.weaponAction = hScript.nullAction;
        GameObject _guiBar = GameObject.Find("!gui");
        btn_weaponLoot cell = _guiBar.transform.Find("inv_weapon").GetComponent<btn_weaponLoot>();
        if (cell._item != null)
        {
            cell.INI();
        }

        moodButton = _guiBar.transform.Find("inv_mood").GetComponent<btn_mood>();
        moodButton.calcMood(moodVal);
        
        /*** FOR SAVING */
        dungeonManager.use.heartAmount = hp;
        // Copies the run's stats into dungeonManager. calcAttack comes after swordAmount is set,
        // so it works from the restored strength.
        dungeonManager.use.swordAmount = str;
        dungeonManager.use.calcAttack();
        dungeonManager.use.goldAmount = coins;
        dungeonManager.use.initiativeChance = initiative;
        dungeonManager.use.CRIT_RATE = CRIT_RATE;


        //SETTING EXIT
        print("---SETING EXIT---");
        // The exit is placed before generateDungeon fills the rest of the map.
        yield return StartCoroutine(dgM.SetExit());

        //GENERATING BIOMS
        print("---GENERATING DUNGEON---");
        yield return StartCoroutine(dgM.generateDungeon());


        //LOADING SPELLS
        string desc = PlayerPrefs.GetString("saveData_spells", string.Empty);
        // saveData_spells has the form "a|2_b|1_". The loop stops at Length - 1, so the empty
        // element after the final underscore is skipped and two slots are filled, here with
        // amounts 2 and 1. Nothing is restored when there are no spell cells or no saved data.
        if (Instance.inventory_spells.Count != 0 && desc != string.Empty)
        {
            
            string[] descArray = desc.Split('_');
            for (int i = 0; i < descArray.Length - 1; i++)
            {
                string[] lArray = descArray[i].Split('|');
                // The slot takes the item object from res, is marked filled, and gets its sprite
                // from the item's sprID.
                Instance.inventory_spells[i]._item = res.items_loot[lArray[0]];
                Instance.inventory_spells[i].state = btn_baseLoot.STATE.filled;
                Instance.inventory_spells[i].amount = Convert.ToInt32(lArray[1]);
                Instance.inventory_spells[i].selfSprite.spriteId = Instance.
                    inventory_spells[i].selfSprite.GetSpriteIdByName(Instance.inventory_spells[i]._item.sprID);
            }
        }

        //LOADING LOOT
        desc = PlayerPrefs.GetString("saveData_loot", string.Empty);
        // saveData_loot holds only item keys, such as "a_b_". Every restored slot gets amount 1,
        // and the trailing empty element is skipped as with spells.
        if (Instance.inventory_loot.Count != 0 && desc != string.Empty)
        {
            string[] descArray = desc.Split('_');
            for (int i = 0; i < descArray.Length - 1; i++)
            {
                Instance.inventory_loot[i]._item = res.items_loot[descArray[i]];
                Instance.inventory_loot[i].state = btn_baseLoot.STATE.filled;
                Instance.inventory_loot[i].amount = 1;
                Instance.inventory_loot[i].selfSprite.spriteId = Instance.
                    inventory_loot[i].selfSprite.GetSpriteIdByName(Instance.inventory_loot[i]._item.sprID);
            }
        }

        //LOADING QUEST ITEMS WITH KEY COLLECTED
        desc = PlayerPrefs.GetString("saveData_questLoot", string.Empty);
        // Quest items are restored only into an empty dictionary, and Addquestloot drops duplicate
        // names.
        if (Instance.questObjects_loot.Count == 0 && desc != string.Empty)
        {
            string[] descArray = desc.Split('_');
            for (int i = 0; i < descArray.Length - 1; i++)
            {
                Addquestloot(descArray[i]);
            }
        }

        // Reads saveData_vars a second time, only for field 3. "none" means no weapon; any other
        // value must be a key in res.items_loot.
        desc = PlayerPrefs.GetString("saveData_vars", "paladin_1_0_none_80_1");
        string[] wA = desc.Split('_');
        if (wA[3] != "none")
        {
            guiController.use.AddWeapon(res.items_loot[wA[3]]);
        }

        // gameIsLoaded is broadcast after all data is restored and before GameStartHandler starts
        // play.
        Messenger.Broadcast("gameIsLoaded");
            //START GAME
            yield return StartCoroutine(dm.GameStartHandler());

            // After 1.2 s, at most one quest notice is sent, chosen by the first registered event
            // in this order: Relic, Enemies, boss, findPeople.
            yield return new WaitForSeconds(1.2f);
            if (Messenger.eventTable.ContainsKey("QuestNotify_Relic"))
            {
                Messenger.Broadcast("QuestNotify_Relic");
            }
            else if (Messenger.eventTable.ContainsKey("QuestNotify_Enemies"))
            {
                Messenger.Broadcast("QuestNotify_Enemies");
            }
            else if (Messenger.eventTable.ContainsKey("QuestNotify_boss"))
            {
                Messenger.Broadcast("QuestNotify_boss");
            }
            else if (Messenger.eventTable.ContainsKey("QuestNotify_findPeople"))
            {
                Messenger.Broadcast("QuestNotify_findPeople");
            }
        
        yield return 0;

    }

    //Loads LEVEL right after continue button was clicked
    public IEnumerator startGame()
    {
        //REMOVING CONTINUE BUTTON
        Instance.continueGame = 0;
        // Clears the continue flag in memory and in PlayerPrefs first, so starting a new game
        // drops any saved run.
        PlayerPrefs.SetInt("continueGame", 0);

        // On a first launch, this only shows the small tutorial after 0.15 s and loads nothing.
        if (firstTime == 1)
        {
            yield return new WaitForSeconds(0.15f);
            Instantiate(res.menus["notify_littleTut"], new Vector3(960, 480, -2f), Quaternion.identity);
        }
        else
        {
            //LOAD GAME STATE
            _gameState = GAMESTATE.game;

            // The non-tutorial path: the same menu-to-dungeon transition as startGameGromTutorial,
            // ending in iniGAME.
            soundManager.Instance.alarmKill = true;
            StartCoroutine(soundManager.Instance.playSound(res.music["horn"]));
            StartCoroutine(tween.use.alpha(mainMenu.use.bgBlack, 1f, 1.1f));
            if (soundManager.Instance._audioSorce.clip != res.music["dungelotost_soundtrack1"])
            {
                yield return StartCoroutine(soundManager.Instance.fadeMusic(0f, 0.5f));
            }
            yield return new WaitForSeconds(0.85f);
            yield return 0;
            //LOADING LEVEL
            GameObject loadingMenu = Instantiate(res.menus["loadingSplash"], new Vector3(320f, 640f, -5f), Quaternion.identity) as GameObject;
            Transform ct = GameObject.Find("mainCamera").transform;
            ct.position = new Vector3(0f, ct.position.y, ct.position.z);

            yield return StartCoroutine(tween.use.alpha(mainMenu.use.bgBlack, 0f, 0.1f));
            DontDestroyOnLoad(loadingMenu);
            actionBarCells.Clear();

            tempHp = hp;
            tempStr = str;
            tempDungeonNum = 1;
            resManaged = true;
            StartCoroutine(LoadLevelWithProgress(2));
        }
    }

    //this coroutine needed when [level ended] loaded
	public IEnumerator LoadLevelWithProgress ( int num)
    {	
        // Checks the async load once per frame until it is done, then always runs iniGAME.
        AsyncOperation async = Application.LoadLevelAsync (num);
        while (!async.isDone) {
            yield return 0;
        }
        StartCoroutine(iniGAME());
    }

    public IEnumerator NextLevel()
    {
        // Reloads scene 2 for the next floor, then runs iniGAME. It does not change
        // tempDungeonNum, tempHp or tempStr.
        AsyncOperation async = Application.LoadLevelAsync(2);
        while (!async.isDone)
        {
            yield return 0;
        }
        StartCoroutine(iniGAME());
        //initiation game
    }

    private IEnumerator iniGAME ()
    {
        // Sets up a freshly loaded scene 2: registers the pause listener, finds the managers on
        // "manager", builds the GUI, dungeon and hero, copies stats into dungeonManager, then sets
        // the exit and generates the dungeon.
        print("LOADED");
        print("======PREPARE GAME======");
        //NOTIFY PAUSE USAGE
        Messenger.AddListener<bool>("gamePaused", pauseHandler);

        GameObject manager = GameObject.Find("manager");
        dungeonManager dm = manager.GetComponent<dungeonManager>();
        guiController guiM = manager.GetComponent<guiController>();
        dungeonGenerator dgM = manager.GetComponent<dungeonGenerator>();
        playerManager pM = manager.GetComponent<playerManager>();
        runes rM = manager.GetComponent<runes>();
        rM.enabled = true;

        Transform guiParent = GameObject.Find("mainCamera").transform;
        // Same GUI prefab and position as the continue path. The "!gui" name is looked up again
        // after the hero is created.
        GameObject guiBar = Instantiate(res.menus["fullGUI"], new Vector3(327f, 420f, -1f), Quaternion.identity) as GameObject;
        guiBar.transform.parent = guiParent;
        guiBar.name = "!gui";

        //GENERATE HILL
        guiM.enabled = true;
        yield return StartCoroutine( guiM.StartGUI() );
        dm.enabled = true;
        dgM.createDungeon();

        //GENERATE HERO
        pM.enabled = true;
        print("---CREATING HERO---");
        yield return StartCoroutine(pM.createHERO());
        print("---HERO CREATED---");
        // The weapon action is reset on every new floor, and a weapon already in the cell is set
        // up again with INI.
        hScript.weaponAction = hScript.nullAction;
        GameObject _guiBar = GameObject.Find("!gui");
        btn_weaponLoot cell = _guiBar.transform.Find("inv_weapon").GetComponent<btn_weaponLoot>();
        if (cell._item != null)
        {
            cell.INI();
        }

        moodButton = _guiBar.transform.Find("inv_mood").GetComponent<btn_mood>();
        moodButton.calcMood(moodVal);

        
        /*** FOR SAVING */
        dungeonManager.use.heartAmount = hp;
        dungeonManager.use.swordAmount = str;
        // calcAttack must follow the swordAmount assignment, or it would work from the previous
        // value.
        dungeonManager.use.calcAttack();
        dungeonManager.use.goldAmount = coins;
        dungeonManager.use.initiativeChance = initiative;
        dungeonManager.use.CRIT_RATE = CRIT_RATE;
        
        //SETTING EXIT
        print("---SETING EXIT---");
        yield return StartCoroutine (dgM.SetExit());

        //GENERATING BIOMS
        print ("---GENERATING DUNGEON---");
        yield return StartCoroutine( dgM.generateDungeon() );

        // Unlike the continue path, no saved inventory is read here; the lists keep whatever the
        // previous floor left in them.
        Messenger.Broadcast("gameIsLoaded");
        //START GAME
        yield return  StartCoroutine( dm.GameStartHandler() );

        yield return new WaitForSeconds(1.2f);
        // Only the first registered quest notice is broadcast, checked in a fixed order.
        if (Messenger.eventTable.ContainsKey("QuestNotify_Relic"))
        {
            Messenger.Broadcast("QuestNotify_Relic");
        }
        else if ( Messenger.eventTable.ContainsKey("QuestNotify_Enemies") )
        {
            Messenger.Broadcast("QuestNotify_Enemies");
        }
        else if ( Messenger.eventTable.ContainsKey("QuestNotify_boss") )
        {
            Messenger.Broadcast("QuestNotify_boss");
        }
        else if ( Messenger.eventTable.ContainsKey("QuestNotify_findPeople") )
        {
            Messenger.Broadcast("QuestNotify_findPeople");
        }
        
        yield return 0;
    }

    public IEnumerator GAMEINI()
    {
        // Logs a message and yields one frame.
        print("GAME STARTED");
        yield return 0;
    }

    public bool checkForGameUpgrade()
    {
        // Returns true exactly when stuff is 1; every other value gives false.
        if (stuff == 1)
        {
            return true;
        }
        return false;
    }

    void OnEnable()
    {

    }
    void OnDisable()
    {

    }

    public void failedToLogFacebook(string er)
    {
        // Shows a fixed error message through the open pause dialog; the er text is not shown.
        StartCoroutine(tempPauseHandler.prepareToClose("An error occurred!"));
    }

    //Check internet connection for iOS
    public bool checkInternetConnectionForIOS()
    {
        // Application.internetReachability reports only whether a network type is available, not
        // whether a server can be reached.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }
    
	public void Start () {
        // The monster flags are loaded with Dictionary.Add, so this must run only once per
        // component.
        GetCheckMonsterDescriptions();
        
        //CHECK VERSION
        float val = PlayerPrefs.GetFloat("gameVersion", 1.2f);
        // If "gameVersion" is missing it reads as 1.2, so a first install with verNum 1.5 also
        // gets NewVersion.
        if (val < verNum)
        {
            PlayerPrefs.SetFloat("gameVersion", verNum);
            Messenger.Broadcast("NewVersion");
        }

        // Red crystals are reset to 30 on every launch, and the temp copy is kept equal to them.
        redCrystalls = 30;
        tempRedCrystalls = redCrystalls;
        // The audio pool is built from the audioPrefab resource and gets initPrefab as its
        // callback, which does nothing with the object.
        audioPool = new GameObjectPool((GameObject)Resources.Load("prefabs/audioPrefab"), 0, initPrefab, true);
    }

    public IEnumerator upgradeGame()
    {
        // Yields one frame and does nothing else.
        yield return 0;
    }
    
    public void initPrefab(GameObject temp)
    {
    }

    public void eraseProfile()
    {
        // Registered for the "eraseProfile" message in startState. It zeroes the chest counter and
        // mirrors it to the main menu.
        chestOpenedNum = 0;
        mainMenu.use.chestOpenedNum = chestOpenedNum;
    }
    
    public void LoadRes()
    {
        // Delegates to ManageResources, which does nothing once resManaged is true.
        ManageResources();
    }

    public void startState(){
        
        // The language is set first, so xmlParser has a path before anything else runs.
        SetLanguage(LOCALIZATION.en);

        print("Creating a new game state");
        // Registers listeners before broadcasting gamePaused false, so pauseHandler receives that
        // value. Saved totals are then loaded with GetPrefs and a resManager is created.
        Messenger.AddListener<bool>("gamePaused", pauseHandler);
        Messenger.AddListener("eraseProfile", eraseProfile);
        Messenger.CoAddListener("startGame", startGame);
        Messenger.Broadcast<bool>("gamePaused", false);
        heroContainer.use.heroCollectionINI();
        GetPrefs();

        new resManager();
    }

    public void SetLanguage(LOCALIZATION _localization)
    {
        // Stores the choice and points xmlParser at the matching localization folder.
        this._localization = _localization;
        switch (_localization)
        {
            case LOCALIZATION.en:
                xmlParser.Instance.currentPath = "localization/eng";
                break;
            case LOCALIZATION.ru:
                xmlParser.Instance.currentPath = "localization/ru";
                break;
        }
    }

    //CHECK GAME USAGE 
    public void pauseHandler(bool val)
    {
        // Listener for gamePaused; it only copies the flag into isGamePaused.
        isGamePaused = val;
    }

    public void ManageResources()
    {
        // Loads every prefab, clip and achievement entry into res by key. Dictionary.Add throws on
        // repeated keys, so this must run only while resManaged is false. Resources.Load with "as"
        // gives null for a missing or wrongly typed asset, and that null is stored without error.
        if (resManaged == false)
        {
            /*******************************************/
            /*******  FACEBOOK HIGHSCORE  **************/
            /*****************************************/
            res.facebookHero_dict.Add("paladin", new heroFacebookContainer("faceBook_hero_paladin.png", "paladin"));
            // Keys are the HEROTYPE_ENUM names, each paired with its own image file name.
            res.facebookHero_dict.Add("vampire", new heroFacebookContainer("faceBook_hero_vampire.png", "vampire"));
            res.facebookHero_dict.Add("brewer", new heroFacebookContainer("faceBook_hero_brewer.png", "brewer"));
            res.facebookHero_dict.Add("assassin", new heroFacebookContainer("faceBook_hero_assassin.png", "assassin"));
            res.facebookHero_dict.Add("alchemist", new heroFacebookContainer("faceBook_hero_alchemist.png", "alchemist"));


            //NOTIFY MENU
            res.menus.Add("noteMenu_eraseProfile", Resources.Load("noteMenus/notifyMenu_eraseProfile") as GameObject);
            // Menu keys such as "loadingSplash", "fullGUI" and "notify_littleTut" are the ones the
            // start coroutines instantiate later.
            res.menus.Add("noteMenu_message", Resources.Load("noteMenus/notifyMenu_message") as GameObject);

            //Loading
            res.menus.Add("loadingSplash", Resources.Load("prefabs/loadingSplash") as GameObject);

            //Full GUI
            res.menus.Add("fullGUI", Resources.Load("prefabs/fullGUI") as GameObject);

            //Tips
            res.menus.Add("tip_anvil", Resources.Load("tips/tip_anvil") as GameObject);
            res.menus.Add("tip_fish", Resources.Load("tips/tip_fish") as GameObject);

            //miniGames
            res.menus.Add("miniGame_anvil", Resources.Load("prefabs/miniGame_anvil") as GameObject);
            res.menus.Add("miniGame_fish", Resources.Load("prefabs/miniGame_fishing") as GameObject);

            //quest menu
            res.menus.Add("quest_end", Resources.Load("noteMenus/questEnd") as GameObject);
            res.menus.Add("quest_message", Resources.Load("noteMenus/questMessage") as GameObject);

            //OPTION MENUS
            res.menus.Add("menu_greedyDoor", Resources.Load("noteMenus/menu_greedyDoor") as GameObject);
            res.menus.Add("menu_challengeDoor", Resources.Load("noteMenus/menu_challengeDoor") as GameObject);

            //ARENA MENUS
            res.menus.Add("menu_arenaFinished", Resources.Load("noteMenus/menu_arenaFinished") as GameObject);
            res.menus.Add("arenaMenu", Resources.Load("noteMenus/menu_arena") as GameObject);

            
            res.menus.Add("notify_wantToQuit", Resources.Load("noteMenus/notify_wantToQuit") as GameObject);
            res.menus.Add("menu_weaponUpgrade", Resources.Load("noteMenus/menu_weaponUpgrade") as GameObject);

            //HELP MENU
            res.menus.Add("helpMenu_crystalls", Resources.Load("noteMenus/helpMenu_crystalls") as GameObject);

            //LOAD HANDLER
            res.menus.Add("loadHandler", Resources.Load("prefabs/loadHandler") as GameObject);

            //TRANSACT MENU
            res.menus.Add("notifyMenu_transact", Resources.Load("noteMenus/notify_restoreBuyMenu") as GameObject);
            res.menus.Add("notifyMenu_inGameUpgrade", Resources.Load("noteMenus/notifyMenu_inGameUpgrade") as GameObject);

            //LITTLE TUTORIAL
            res.menus.Add("notify_littleTut", Resources.Load("noteMenus/notify_littleTut") as GameObject);

            //RATE APP
            res.menus.Add("notify_rate_app", Resources.Load("noteMenus/notify_rate_app") as GameObject);

            //LOGIN TO FACEBOOK
            res.menus.Add("notify_loginFacebook", Resources.Load("noteMenus/notify_loginFacebook") as GameObject);

            //SYNC STATUE
            res.menus.Add("notify_statue", Resources.Load("noteMenus/notify_statue") as GameObject);

            //MES WITH SPRITE NOTIFYER
            res.menus.Add("notifyMenu_messageWithSprite", Resources.Load("noteMenus/notifyMenu_messageWithSprite") as GameObject);
            res.menus.Add("event_goblins", Resources.Load("noteMenus/event_goblins") as GameObject);

            //MESS WITH  MONSTER OBJECT NOTIFYER
            res.menus.Add("notifyMenu_monsterHandbook", Resources.Load("noteMenus/notifyMenu_monsterHandbook") as GameObject);
            //MESS WITH WEAPON INFORMATION
            res.menus.Add("notifyMenu_weaponInfo", Resources.Load("noteMenus/notifyMenu_weaponInfo") as GameObject);

            //achievement prefab
            res.menus.Add("achievement", Resources.Load("noteMenus/achievementPrefab") as GameObject);

            //HERO PREFABS
            res.heroes.Add("paladinHero", Resources.Load("!heroes/paladin") as GameObject);
            // Hero prefab keys are the hero type name plus "Hero".
            res.heroes.Add("vampireHero", Resources.Load("!heroes/vampire") as GameObject);
            res.heroes.Add("brewerHero", Resources.Load("!heroes/brewer") as GameObject);
            res.heroes.Add("assassinHero", Resources.Load("!heroes/assassin") as GameObject);
            res.heroes.Add("alchemistHero", Resources.Load("!heroes/alchemist") as GameObject);

            //ENEMIES
            //basic enemyes
            res.enemies.Add("meatman", Resources.Load("!mobs/meatman") as GameObject);
            // Enemy keys must match the names in manageBioms. "enemySpirit" maps to the file
            // "spirit", so the key and the file name differ.
            res.enemies.Add("bat", Resources.Load("!mobs/bat") as GameObject);
            res.enemies.Add("skeleton", Resources.Load("!mobs/skeleton") as GameObject);
            res.enemies.Add("rogue", Resources.Load("!mobs/rogue") as GameObject);
            res.enemies.Add("spirit_fire", Resources.Load("!mobs/spirit_fire") as GameObject);
            res.enemies.Add("sheep", Resources.Load("!mobs/sheep") as GameObject);
            res.enemies.Add("spirit_shield", Resources.Load("!mobs/spirit_shield") as GameObject);
            res.enemies.Add("zombie", Resources.Load("!mobs/zombie") as GameObject);
            res.enemies.Add("goblin", Resources.Load("!mobs/goblin") as GameObject);
            res.enemies.Add("goblinArcher", Resources.Load("!mobs/goblinArcher") as GameObject);
            res.enemies.Add("skeletonMage", Resources.Load("!mobs/skeletonMage") as GameObject);
            res.enemies.Add("sliz", Resources.Load("!mobs/sliz") as GameObject);
            res.enemies.Add("black_knight", Resources.Load("!mobs/black_knight") as GameObject);
            res.enemies.Add("golem_stone", Resources.Load("!mobs/golem_stone") as GameObject);
            res.enemies.Add("zombieCow", Resources.Load("!mobs/zombieCow") as GameObject);
            res.enemies.Add("spirit_healer", Resources.Load("!mobs/spirit_healer") as GameObject);
            res.enemies.Add("demonPig", Resources.Load("!mobs/demonPig") as GameObject);
            res.enemies.Add("enemySpirit", Resources.Load("!mobs/spirit") as GameObject);
            res.enemies.Add("pet_mob", Resources.Load("!mobs/pet_mob") as GameObject);
            res.enemies.Add("evilMushroom", Resources.Load("!mobs/evilMushroom") as GameObject);

            //unique enemyes
            res.enemiesUnique.Add("ogreKing", Resources.Load("!mobs/ogre") as GameObject);
            // Unique enemies go into a separate dictionary and are not listed in any biome stage.
            res.enemiesUnique.Add("goblinKing", Resources.Load("!mobs/gobKing") as GameObject);
            res.enemiesUnique.Add("pesant", Resources.Load("!mobs/pesant") as GameObject);


            //FXs
            res.fxs.Add("hero_levelUp", Resources.Load("fx/fx_levelUp") as GameObject);
            // Effect prefabs are keyed by name; several keys differ from their file names, such as
            // "batSwarm" and "holyShield".
            res.fxs.Add("holyStrike", Resources.Load("fx/fx_holyStrike") as GameObject);
            res.fxs.Add("holyShield", Resources.Load("fx/fx_shield") as GameObject);
            res.fxs.Add("ressurection", Resources.Load("fx/fx_ressurection") as GameObject);
            res.fxs.Add("bloodDrain", Resources.Load("fx/fx_bloodDrain") as GameObject);
            res.fxs.Add("undeadSympathy", Resources.Load("fx/fx_undeadSympathy") as GameObject);
            res.fxs.Add("batSwarm", Resources.Load("fx/fx_batman") as GameObject);
            res.fxs.Add("skull", Resources.Load("fx/fx_skull") as GameObject);

            res.fxs.Add("fx_fireAOE", Resources.Load("fx/fx_fireAOE") as GameObject);
            res.fxs.Add("fx_thunder", Resources.Load("fx/fx_thunder") as GameObject);
            res.fxs.Add("fx_wreck", Resources.Load("fx/fx_wreck") as GameObject);
            res.fxs.Add("fx_hp", Resources.Load("fx/fx_hp") as GameObject);
            res.fxs.Add("fx_berseker", Resources.Load("fx/fx_berseker") as GameObject);
            res.fxs.Add("fx_key", Resources.Load("fx/fx_key") as GameObject);
            /*** Temporary objects **/
            res.tempObjects.Add("goblinAxe", Resources.Load("prefabs/goblinAxe") as GameObject);
            // Objects spawned during play, including the inventory cell prefabs for spells and
            // loot.
            res.tempObjects.Add("mageSkeletonBolt", Resources.Load("prefabs/mageSkeletonBolt") as GameObject);

            //door challenge dungeon prefab
            res.tempObjects.Add("challengeDoor", Resources.Load("prefabs/challengeDoor") as GameObject);

            //door greedy dungeon prefab
            res.tempObjects.Add("greedyDoor", Resources.Load("prefabs/greedyDoor") as GameObject);
            res.tempObjects.Add("arenaDoor", Resources.Load("prefabs/arenaDoor") as GameObject);

            //PARTICLE EFFECT
            res.tempObjects.Add("particle", Resources.Load("prefabs/particle") as GameObject);
            //RANDOM SPLASH EFECT
            res.tempObjects.Add("splashEffect", Resources.Load("prefabs/splashEffect") as GameObject);

            //GOOGLE ADDB
            res.tempObjects.Add("AdMobAdapter", Resources.Load("prefabs/AdMobAdapter") as GameObject);
            

            //SPELL INVENTORY
            res.tempObjects.Add("spell_inventoryCell", Resources.Load("prefabs/inv_spell") as GameObject);

            //LOOT INVENTORY
            res.tempObjects.Add("loot_inventoryCell", Resources.Load("prefabs/inv_loot") as GameObject);

            //GENERATE BIOMS
            manageBioms();

            /*** SOUNDS **/
            //MUSIC
            res.music.Add("titleMusic", Resources.Load("sounds/dungelot_ost_titles") as AudioClip);
            //GUI
            res.music.Add("horn", Resources.Load("sounds/Start 3") as AudioClip);
            //CHEST
            res.music.Add("dungelotost_soundtrack1", Resources.Load("sounds/soundtrack2") as AudioClip);
            // The "dungelotost_soundtrack1" key loads soundtrack2. The start coroutines compare
            // the playing clip against this entry.
            res.music.Add("chestOpen", Resources.Load("sounds/chestOpen") as AudioClip);
            res.music.Add("chestOpen2", Resources.Load("sounds/chestOpen2") as AudioClip);
            //BTNS
            res.music.Add("block1", Resources.Load("sounds/Blok1") as AudioClip);
            res.music.Add("block2", Resources.Load("sounds/Blok2") as AudioClip);
            //SLING SHOT
            res.music.Add("axeThrow", Resources.Load("sounds/axeThrow") as AudioClip);
            //HITS
            res.music.Add("hit_meat1", Resources.Load("sounds/hit_meat1") as AudioClip);
            res.music.Add("hit_meat2", Resources.Load("sounds/hit_meat2") as AudioClip);
            res.music.Add("Vzmah", Resources.Load("sounds/Vzmah") as AudioClip);
            res.music.Add("armorHit1", Resources.Load("sounds/armorHit1") as AudioClip);
            res.music.Add("armorHit2", Resources.Load("sounds/armorHit2") as AudioClip);
            //DOORS
            res.music.Add("closeDoor", Resources.Load("sounds/close_door") as AudioClip);
            res.music.Add("Vorota_close", Resources.Load("sounds/Vorota_close") as AudioClip);
            res.music.Add("Vorota_open", Resources.Load("sounds/Vorota_open") as AudioClip);
            //COINS
            res.music.Add("coins_1", Resources.Load("sounds/coins_1") as AudioClip);
            res.music.Add("coin_drop2", Resources.Load("sounds/coin_drop2") as AudioClip);
            //SCROLL
            res.music.Add("scroll", Resources.Load("sounds/scroll") as AudioClip);
            // "DropKey" and "Drop_Gem_01" load the same clip under two keys.
            res.music.Add("DropKey", Resources.Load("sounds/Drop_Gem_01") as AudioClip);
            res.music.Add("Pickup_Key_01", Resources.Load("sounds/Pickup_Key_01") as AudioClip);

            res.music.Add("shade", Resources.Load("sounds/shade15") as AudioClip);
            res.music.Add("Drop_Gem_01", Resources.Load("sounds/Drop_Gem_01") as AudioClip);
            res.music.Add("Drop_Gem_02", Resources.Load("sounds/Drop_Gem_02") as AudioClip);
            res.music.Add("sword-unsheathe", Resources.Load("sounds/sword-unsheathe") as AudioClip);
            res.music.Add("clik", Resources.Load("sounds/clik") as AudioClip);
            res.music.Add("noteQ", Resources.Load("sounds/noteQ") as AudioClip);
            //ANWIL
            res.music.Add("anvil1", Resources.Load("sounds/blacksmith1") as AudioClip);
            res.music.Add("anvil2", Resources.Load("sounds/blacksmith2") as AudioClip);

            //fish
            res.music.Add("fishing", Resources.Load("sounds/fishing") as AudioClip);
            res.music.Add("cast", Resources.Load("sounds/cast") as AudioClip);
            res.music.Add("Pfuh", Resources.Load("sounds/Pfuh") as AudioClip);

            res.music.Add("heartBeat", Resources.Load("sounds/heartBeat") as AudioClip);
            res.music.Add("ressurection", Resources.Load("sounds/ressurection") as AudioClip);

            //init miniachievement desc
            res.ma_description.Add("explorer",  new miniAchievement("explorer", 25, "explorer"));
            // In every entry, the key is the same as the third constructor argument.
            res.ma_description.Add("adventurer", new miniAchievement("adventurer", 40, "adventurer"));
            res.ma_description.Add("hero", new miniAchievement("hero", 80, "hero"));
            res.ma_description.Add("legend", new miniAchievement("legend", 150, "legend"));

            res.ma_description.Add("unlucky", new miniAchievement("unlucky", 15, "unlucky"));
            res.ma_description.Add("salvager", new miniAchievement("salvager", 25, "salvager"));
            res.ma_description.Add("looter", new miniAchievement("looter", 40, "looter"));
            res.ma_description.Add("armed&dangerous", new miniAchievement("dangerous", 75, "armed&dangerous"));
            res.ma_description.Add("masterLooter", new miniAchievement("master looter", 80, "masterLooter"));
            res.ma_description.Add("masterQuest", new miniAchievement("helpful", 100, "masterQuest"));
            res.ma_description.Add("ally", new miniAchievement("ally", 50, "ally"));
            res.ma_description.Add("masterArena", new miniAchievement("gladiator", 150, "masterArena"));
            res.ma_description.Add("lucky", new miniAchievement("lucky", 150, "lucky"));

            res.ma_description.Add("appertience", new miniAchievement("apprentice", 35, "appertience"));
            res.ma_description.Add("disciple", new miniAchievement("disciple", 50, "disciple"));
            res.ma_description.Add("mage", new miniAchievement("mage", 75, "mage"));
            res.ma_description.Add("archimage", new miniAchievement("archimage", 100, "archimage"));

            res.ma_description.Add("peasant", new miniAchievement("peasant", 15, "peasant"));
            res.ma_description.Add("squire", new miniAchievement("squire", 30, "squire"));
            res.ma_description.Add("warrior", new miniAchievement("warrior", 60, "warrior"));
            res.ma_description.Add("knight", new miniAchievement("knight", 90, "knight"));
            res.ma_description.Add("berseker", new miniAchievement("berserker", 120, "berseker"));
            res.ma_description.Add("monster_slayer", new miniAchievement("monster slayer", 160, "monster_slayer"));
        }
        // This line prints even when loading was skipped.
        print("Resorces Loaded.....gameState.cs");
    }

    private void changeLayer(GameObject g, int layerVal)
    {
        // Sets the layer on g, then recurses into each child, so every object under g, at any
        // depth, ends up on layerVal.
        g.layer = layerVal;
        foreach (Transform child in g.transform)
        {
            child.gameObject.layer = layerVal;
            changeLayer(child.gameObject, layerVal);
        }
    }

    public IEnumerator showObject(item_loot _item, Vector3 p)
    {
        // Spawns a black icon one unit in front of p on layer 15, using the sprite collection in
        // sprDatas[6]. It animates the icon, blinks it, and destroys it.
        Vector3 pos = p;
        GameObject o = Instantiate(guiController.use.miskObjects["icon"], new Vector3(pos.x, pos.y, pos.z - 1), Quaternion.identity) as GameObject;
        Transform tr = o.transform;
        tk2dSprite iconSprite = o.GetComponent<tk2dSprite>();
        
        changeLayer(o, 15);

        iconSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[6], 0);
        iconSprite.color = new Color(0, 0, 0, 1f);  
        iconSprite.spriteId = iconSprite.GetSpriteIdByName(_item.sprID);
        
        // Below y 900 the icon rises 80 units in 0.4 s. Otherwise it bounces by +100, -110, +30
        // and -35, a net drop of 15 units over 0.4 s.
        if (pos.y < 900f)
        {
            yield return StartCoroutine(tween.use.SlideOffSet(tr, 80f, 0.4f, tween.SIDE.VERT));
        }
        else
        {
            yield return StartCoroutine(tween.use.SlideOffSet(tr, 100f, 0.1f, tween.SIDE.VERT));
            yield return StartCoroutine(tween.use.SlideOffSet(tr, -110f, 0.1f, tween.SIDE.VERT));
            yield return StartCoroutine(tween.use.SlideOffSet(tr, 30f, 0.1f, tween.SIDE.VERT));
            yield return StartCoroutine(tween.use.SlideOffSet(tr, -35f, 0.1f, tween.SIDE.VERT));
        }
        yield return new WaitForSeconds(0.2f);
        // The blink intervals shrink as t counts down: t = 4, 3, 2, 1 gives 0.08, 0.06, 0.04 and
        // 0.02 s per half, 0.4 s in all.
        int t = 4;
        while (t > 0)
        {
            iconSprite.color = new Color(0, 0, 0, 0f);
            yield return new WaitForSeconds(t * 0.02f);
            iconSprite.color = new Color(0, 0, 0, 1f);
            yield return new WaitForSeconds(t * 0.02f);
            t--;
        }
        iconSprite.color = new Color(0, 0, 0, 0f);
        yield return new WaitForSeconds(0.2f);
        Destroy(o);
    }

    public void showDescription(int id, string descID, GameObject objPrefab)
    {
        //SHOW THIS MONSTER DESCRIPTION
        GameObject obj = Instantiate(res.menus["notifyMenu_monsterHandbook"],
                new Vector3(320f, 480, 0f), Quaternion.identity) as GameObject;

        // For the entry descID, element 1 is passed first and element 0 second. The seen flag for
        // id is then set in memory and written to PlayerPrefs.
        notifyMenu_monsterBook menu = obj.GetComponent<notifyMenu_monsterBook>();
        menu.SetMessageMob(res.monstersDescriptionsText_ENG[descID][1], res.monstersDescriptionsText_ENG[descID][0], objPrefab);
        monsterDescriptionCheck[id] = true;
        saveMonsterDescription(id);
    }
    
    //DICTIONARY FOR GENERATING BIOMS, ENEMIES LEVEL STEPS
    private void manageBioms()
    {
        // Five enemy pools of growing size. Every name must be a key of res.enemies.
        enemyBiomList.Add("start",  new string[] { "bat", "goblin", "skeleton" });
        enemyBiomList.Add("mid",    new string[] { "bat", "goblin", "skeleton", "sliz", "demonPig" });
        enemyBiomList.Add("mid2",   new string[] { "goblin", "skeleton", "goblinArcher", "sliz", "meatman", "zombie", "demonPig", "enemySpirit", "evilMushroom" });
        enemyBiomList.Add("mid3",   new string[] { "goblin", "skeleton", "goblinArcher", "sliz", "meatman", "zombie", "skeletonMage", "rogue", "enemySpirit", "demonPig", "evilMushroom" });
        enemyBiomList.Add("high",   new string[] { "skeleton", "goblinArcher", "sliz", "meatman", "zombie", "skeletonMage", "rogue", "zombieCow", "black_knight", "golem_stone" ,"goblin", "enemySpirit", "demonPig", "evilMushroom"});
    }

    //COUNTER
    public IEnumerator counter(int amount, tk2dTextMesh curText, int currentValue, Vector2 scaleSize)
    {
        // The timer runs from 0 to 0.5 s, and t = timer * 2 sweeps from 0 to 1. With 10 going to
        // 20, a timer of 0.25 gives Lerp 15, shown as 15. The last frame can push t past 1; Lerp
        // clamps it, so the text ends on amount. The text then scales to scaleSize.y and back to
        // scaleSize.x.
        float timer = 0;
        int val = 0;
        while (timer < 0.5f)
        {
            timer += Time.deltaTime * 1f;
            val = Mathf.CeilToInt(Mathf.Lerp(currentValue, amount, timer * 2));
            curText.text = "" + val;
            curText.Commit();
            yield return 0;
        }
        yield return StartCoroutine(tween.use.tk2dScaleText(curText, scaleSize.y, 0.1f));
        yield return StartCoroutine(tween.use.tk2dScaleText(curText, scaleSize.x, 0.1f));
    }

    //CLEAR GAME DATA
    public void ClearData()
    {
        // Resets only per-run data: counters, mood, antidotes, the weapon and the three item
        // collections. Coins, hp, str, crystals and the depth fields are kept.
        Instance.monstersKilled = 0;
        Instance.trapsFallen = 0;
        Instance.cellsOpened = 0;
        Instance.moodVal = 0;
        Instance.goldBonus = 0;
        Instance.salvageNum = 0;
        Instance.looterNum = 0;
        Instance.questCompleted = 0;
        Instance.allyFind = 0;
        Instance.masterArena = 0;
        Instance.scrollsUsed = 0;
        Instance.ressurected = false;
        
        antidotBottles = 0;

        _itemWeapon = null;
        inventory_spells.Clear();
        inventory_loot.Clear();
        questObjects_loot.Clear();
    }

    //END OF RUN
    public void calculateOver()
    {
        // The statue is built and the totals saved before ClearData runs. At depth 7 with a best
        // of 5, the statue gets hp 14 and coins 21, and currentDungeonLevel becomes 7.
        lastDungeon = tempDungeonNum;
        heroStatue = new heroStatueStruct(heroType, 2 * tempDungeonNum, str, 3 * tempDungeonNum);
        currentDungeonLevel = Mathf.Max(currentDungeonLevel, tempDungeonNum);
        continueGame = 0;
        PlayerPrefs.SetInt("continueGame", 0);
        SavePrefs();
        audioPool.Clear();
        ClearData();
        StartCoroutine(returnToMenu());
    }

    private IEnumerator returnToMenu()
    {
        // Loads scene 1 and increases rateManager's game count only after the load is done.
        AsyncOperation async = Application.LoadLevelAsync(1);
        while (!async.isDone)
        {
            yield return 0;
        }
        rateManager.use.gameCounts++;
    }

    //SAVE and LOAD GAME
    public void SavePrefs()
    {
        // Writes the same four keys that GetPrefs reads and ErasePrefs resets.
        PlayerPrefs.SetInt("coins", Instance.coins);
        PlayerPrefs.SetInt("dungeonLevel", Instance.currentDungeonLevel);
        PlayerPrefs.SetInt("monstersKilledNum", Instance.monstersKilledNum);
        PlayerPrefs.SetInt("startDungeon", Instance.startDungeon);
        Debug.Log("SAVED");
    }
    
    public void SaveSkills(int sk1, int sk2, int sk3, int sk4, string ID)
    {
        // Stores four skill levels under the hero ID plus "H_skills". For example, ID "paladin"
        // gives the key "paladinH_skills" with the value "3_2_1_4".
        string val = "" + sk1 + "_" + sk2 + "_" + sk3 + "_" + sk4;
        PlayerPrefs.SetString(ID + "H_skills", val);
    }

    public void SaveHeroToContinue(int curLevel)
    {
        // Stores the hero type name and the level under "cGS", for example "vampire_4";
        // LoadHeroToContinue reads the same key.
        string val = "";
        //save data type_level
        val = heroType.ToString() + "_" + curLevel;
        PlayerPrefs.SetString("cGS", val);
    }

    public void LoadHeroToContinue()
    {
        // With no save, this resumes a paladin at depth 1. An unknown type name makes Enum.Parse
        // throw.
        string desc = PlayerPrefs.GetString("cGS", "paladin_1");
        string[] descArray = desc.Split('_');
        heroType = (HEROTYPE_ENUM)Enum.Parse(typeof(HEROTYPE_ENUM), descArray[0]);
        Instance.tempDungeonNum = Convert.ToInt32(descArray[1]);
    }

    public void saveMonsterDescription(int num)
    {
        // Marks entry num as seen and joins the parts again with underscores. With num 2, the
        // default becomes "0_0_1_0_…". A num at or above the number of entries (17 in the default)
        // throws.
        string desc = PlayerPrefs.GetString("_monsterDescription", "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0");
        string[] temp = desc.Split('_');
        temp[num] = "1";
        string result = string.Empty;
        for (int i = 0; i < temp.Length; i++)
        {
            if (i == temp.Length - 1)
            {
                result += temp[i];
            }
            else
            {
                result = result + temp[i] + "_";
            }
        }
        PlayerPrefs.SetString("_monsterDescription", result);
    }

    public void GetCheckMonsterDescriptions()
    {
        // Convert.ToBoolean on an int is true for any non-zero value. Add throws if an index is
        // already present, which is why Start calls this only once.
        string desc = PlayerPrefs.GetString("_monsterDescription", "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0");
        string[] temp = desc.Split('_');
        for (int i = 0; i < temp.Length; i++)
        {
            monsterDescriptionCheck.Add(i, Convert.ToBoolean(Convert.ToInt32(temp[i])));      
        }
    }

    public void SetErasedCheckMonsterDescriptions()
    {
        // Uses the indexer, which overwrites existing entries and adds missing ones, so calling
        // this more than once is allowed.
        string desc = PlayerPrefs.GetString("_monsterDescription", "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0");
        string[] temp = desc.Split('_');
        for (int i = 0; i < temp.Length; i++)
        {
            monsterDescriptionCheck[i] = Convert.ToBoolean(Convert.ToInt32(temp[i]));
        }
    }

    public bool returnMonsterDescriptionVal(int num)
    {
        // Reads PlayerPrefs directly instead of monsterDescriptionCheck, so it reflects the last
        // saved state.
        bool result = false;
        string desc = PlayerPrefs.GetString("_monsterDescription", "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0");
        string[] temp = desc.Split('_');
        result = Convert.ToBoolean(Convert.ToInt32(temp[num]));
        return result;
    }

    public void eraseSkills()
    {
        // Resets every hero's skills to the same "1_1_1_1" that LoadSkills uses when nothing is
        // saved.
        PlayerPrefs.SetString("paladinH_skills", "1_1_1_1");
        PlayerPrefs.SetString("vampireH_skills", "1_1_1_1");
        PlayerPrefs.SetString("brewerH_skills", "1_1_1_1");
        PlayerPrefs.SetString("assassinH_skills", "1_1_1_1");
        PlayerPrefs.SetString("alchemistH_skills", "1_1_1_1");
    }
    public int[] LoadSkills(string ID)
    {
        // Needs exactly four numeric fields; fewer throw. Every load also checks the skill
        // achievement.
        string desc = ID + "H_skills";
        string val = PlayerPrefs.GetString(desc, "1_1_1_1");
        string[] temp = val.Split('_');
        int[] result = new int[] { Convert.ToInt32(temp[0]), Convert.ToInt32(temp[1]), Convert.ToInt32(temp[2]), Convert.ToInt32(temp[3]) };

        checkAchieve(result);

        return result;
    }
    public void checkAchieve(int[] nums)
    {
        // Sums the skill levels and reports the achievement when the total is exactly 16. For
        // example, 4, 4, 4, 4 qualifies, as does 5, 5, 5, 1.
        int val = 0;
        for (int i = 0; i < nums.Length; i++)
        {
            val += nums[i];
        }
        if(val == 16){
            achieveState.Instance.updateAchieve(1, 1f, "grp.SexedUp");
        }
    }

    public void GetPrefs()
    {
        // Default values apply when a key is missing. Setting coins broadcasts UpdateCoinText if
        // that event is registered.
        Instance.coins = PlayerPrefs.GetInt("coins", 0);
        Instance.currentDungeonLevel = PlayerPrefs.GetInt("dungeonLevel", 1);
        Instance.monstersKilledNum = PlayerPrefs.GetInt("monstersKilledNum", 0);
        Instance.startDungeon = PlayerPrefs.GetInt("startDungeon", 1);
        Instance.firstTime = PlayerPrefs.GetInt("firstTime", 1);
        Instance.continueGame = PlayerPrefs.GetInt("continueGame", 0);
        Debug.Log("Loaded");
    }

    public void ErasePrefs()
    {
        // Resets the saved totals first. The continue button is hidden only when a run was
        // resumable in memory; then the monster flags are reset in PlayerPrefs and reloaded into
        // the dictionary.
        PlayerPrefs.SetInt("coins", 0);
        PlayerPrefs.SetInt("dungeonLevel", 1);
        PlayerPrefs.SetInt("monstersKilledNum", 0);
        PlayerPrefs.SetInt("startDungeon", 1);
        if (Instance.continueGame == 1)
        {
            mainMenu.use.buttonContinue.SetActiveRecursively(false);
        }
        PlayerPrefs.SetInt("continueGame", 0);
        PlayerPrefs.SetString("_monsterDescription", "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0");
        SetErasedCheckMonsterDescriptions();
        Instance.startDungeon = 1;
        // Resets the in-memory totals and every hero's skills to match the values just written.
        coins = 0;
        currentDungeonLevel = 1;
        monstersKilledNum = 0;
        firstTime = 1;
        eraseSkills();
        Debug.Log("Erased");
    }
}
