/*
 * Central manager for a dungeon run. It wraps the hero's coins, hearts and attack, which are kept
 * in gameState, so that each change also updates achievements, the GUI counters and hurt feedback.
 * It also drives level start, arena entry and exit, quest and dungeon-cleared menus, random rest
 * events, saving, the key and hit effects. Awake publishes the instance through the static use
 * field, and Start builds the effect pools. Pause is held in the static isGamePaused flag, which
 * is set through the gamePaused message; the menu queue and the tile click loop both wait on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The nested keyStruct reaches this instance through the static use field, so use must be set
/// before a key is built.
/// </summary>
public class dungeonManager:MonoBehaviour {

/// <summary>
/// True while the arena is shown; while it is set, assignments to killedEnemies are dropped.
/// </summary>
public bool isArena;

/// <summary>
/// Layer given to every effect sprite spawned by performFx.
/// </summary>
public const int guiLayerId=9;
public const int guiActionBarId=14;
public int openCellsCashed=0;
/// <summary>
/// Cell whose container carries the exit component. ShowDoor reads it, so it must be set before
/// either start handler runs.
/// </summary>
public cellTile exitCellTemp;
/// <summary>
/// Rebuilt by each start handler; createKey later moves it from its off-screen spawn point to a
/// drop point.
/// </summary>
public keyStruct key;
public bool haveMasterKey=false;
/// <summary>
/// Sprite tinted by bloodSplash whenever hearts drop.
/// </summary>
[SerializeField] tk2dSlicedSprite bgSplash;
[SerializeField] Color bloodSplashColor;
[SerializeField] Color normalSplashColor;
/// <summary>
/// Full-screen fade sprite; alpha 1 hides the scene during camera moves and level start.
/// </summary>
public tk2dSlicedSprite blackBg;
public dungeonGenerator dGClass;
public tk2dTextMesh heartAmountT;
public tk2dTextMesh swordAmountT;
public tk2dTextMesh foodAmountT;


/// <summary>
/// Sprite collections; keyStruct takes the key sprite from index 0.
/// </summary>
public tk2dSpriteCollectionData[] sprDatas= new tk2dSpriteCollectionData[5];
public GameObject dustPrefab;
public GameObject splash_swordPrefab;
public GameObject poofPrefab;
public GameObject sparkPrefab;
public GameObject bloodSplashPrefab;
public GameObject spritePrefab;
/// <summary>
/// Prefab instantiated by every performFx overload.
/// </summary>
public GameObject fxAnimPrefab;
public GameObject lootInformerPrefab;
public GameObject textPrefab;
private bool overTemp;

/// <summary>
/// Arena kill count, clamped to 0..8 by arenaKilled; showArena waits until it reaches 8.
/// </summary>
public int _arenaKilled;
/// <summary>
/// Reward values set by the notify methods and read when a quest menu is built, so the most recent
/// notify decides what a queued menu shows.
/// </summary>
public int moneyReward;
public int hpReward;
public int swordReward;
/// <summary>
/// Set to -1 by checkEnemies after the dungeon-clear menu is queued.
/// </summary>
private int _killedEnemies;
private int _pesantSaved;
public bool isOneShot;
public bool magicUsed;
public bool haveLantern;
/// <summary>
/// Grows by one on every killedEnemies assignment outside the arena, whatever value is assigned.
/// </summary>
public int challengeKilledEnemies;
public int _currentWeight;
public float CRIT_RATE;
public int critChance;
public int missChance;
/// <summary>
/// Guard so that only one showQueuedMenu loop works the queue at a time.
/// </summary>
private bool showingMenu;
/// <summary>
/// Indexed by the number after the first underscore in a cell collider's name, as parsed in
/// coTileClick.
/// </summary>
public List<cellTile> TileList=new List<cellTile>();
public List<cellTile> ArenaList=new List<cellTile>();

/// <summary>
/// Set in Awake; if several instances wake, the last one wins.
/// </summary>
public static dungeonManager use;
/// <summary>
/// Written by pauseHandler on each gamePaused broadcast; showQueuedMenu and coTileClick hold off
/// while it is true.
/// </summary>
public static bool isGamePaused;

/// <summary>
/// Created in poolINI from Start, so they are null until Start has run.
/// </summary>
public GameObjectPool dustEffectPool;
public GameObjectPool bloodSplatEffectPool;
public GameObjectPool poofEffectPool;
public GameObjectPool chestEffectPool;
public GameObjectPool splashEffectPool;


/// <summary>
/// Monsters refreshed by checkMobs. showArena and quitArena swap its contents with arenaMobs and
/// tempMonsterContainer.
/// </summary>
public Dictionary<int, monster> activeMobs=new Dictionary<int, monster>();
/// <summary>
/// Its count is the kill total that checkEnemies treats as a cleared dungeon.
/// </summary>
public List<monster> allMobs=new List<monster>();
public Dictionary<int, monster> arenaMobs=new Dictionary<int, monster>();
/// <summary>
/// Holds the main dungeon's active monsters while the arena's set sits in activeMobs.
/// </summary>
public Dictionary<int, monster> tempMonsterContainer=new Dictionary<int, monster>();
/// <summary>
/// Keyed by achievement id; checkMiniAchievements adds each id at most once.
/// </summary>
public Dictionary<string, miniAchievement> miniAchievementList=new Dictionary<string, miniAchievement>();


/// <summary>
/// Raised at the end of every heartAmount assignment, even one that leaves the value unchanged.
/// </summary>
public event eventDelegate heroEvent;
public int activeBarSlots=1;
public int maxWeight=10;
public int initiativeChance=1;

/// <summary>
/// Coins live in gameState. The setter adds only increases to the lifetime coin total: going from
/// 10 to 15 adds 5, while going from 15 to 10 adds 0.
/// </summary>
public int goldAmount{
	get {return gameState.Instance.coins;}
	set {achieveState.Instance.coinTOTAL+=Mathf.Max(0,value-gameState.Instance.coins);gameState.Instance.coins=value;}
}

/// <summary>
/// Hearts live in gameState and are clamped to 0..999 on write.
/// </summary>
public int heartAmount{
	get{ return gameState.Instance.hp;}
	set{
		int prevVal=gameState.Instance.hp;
		gameState.Instance.hp=Mathf.Clamp(value,0,999);
		// Progress for grp.Tank is clamped to 0..251, one above the 250 passed as the goal.
		achieveState.Instance.updateAchieve(Mathf.Clamp(gameState.Instance.hp,0,251),250,"grp.Tank");
		// The splash compares against the requested value, but the hurt block compares against the
		// clamped one. With 0 hearts and a request of -3, the splash plays but the hurt animation
		// does not.
		if(prevVal>value)StartCoroutine(bloodSplash());
		StartCoroutine(guiController.use.addValueHandler(gameState.Instance.hp,guiController.valTYPE.hearts));
		if(prevVal>gameState.Instance.hp){
			// Hurt feedback: a grey blink, the hurt animation and a random sound picked from the
			// hero's hitSoundIDS.
			StartCoroutine(gameState.Instance.hScript.blink(new Color(0.7f,0.7f,0.7f,1),0.1f));
			StartCoroutine(gameState.Instance.hScript.PlayAnim(hero.ANIMTYPE._Hurt));
			gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[gameState.Instance.hScript.hitSoundIDS[Random.Range(0,gameState.Instance.hScript.hitSoundIDS.Length)]]));
			}
		heroEvent();
		}
	}

/// <summary>
/// Displayed attack, clamped to 1..9999. For example, strength 2 with 5 debuffs stores 1, not -3.
/// </summary>
private int _swordAmount;
public int swordAmount{
	get {return _swordAmount;}
	set {
		_swordAmount=Mathf.Clamp(value,1,9999);
		// Progress for grp.Armed is clamped to 0..16 against 15.
		achieveState.Instance.updateAchieve(Mathf.Clamp(_swordAmount,0,16),15,"grp.Armed");
		StartCoroutine(guiController.use.addValueHandler(_swordAmount,guiController.valTYPE.swords));
		}
	} //-----------------EXTRA

/// <summary>
/// Parts of the attack total; calcAttack adds strength, buffs and the weapon bonus and subtracts
/// debuffs.
/// </summary>
private int _atBufs;
private int _atDebufs;
private int _weaponBuff;

public int weaponBuff{
	get {return _weaponBuff;}
	set {_weaponBuff=value;
		calcAttack();
		}
	}

public int atBufs{
	get {return _atBufs;}
	set {_atBufs=value;
		// A non-zero value shows a floating "+ " sword label at the hero before attack is
		// recomputed.
		if (value!=0)guiController.use.createLootInfo(value,"swords",gameState.Instance.hScript.selfTransform.position,"+ ");
		calcAttack();
		}
	}

public int atDebufs{
	get {return _atDebufs;}
	set {_atDebufs=value;
		// A non-zero value shows a "- " sword label at the hero.
		if (value!=0)guiController.use.createLootInfo(value,"swords",gameState.Instance.hScript.selfTransform.position,"- ");
		calcAttack();
		}
	}

/// <summary>
/// Base strength is stored in gameState; setting it recomputes swordAmount.
/// </summary>
public int baseAt{
	get {return gameState.Instance.str;}
	set { gameState.Instance.str=value; calcAttack();}
	}

/// <summary>
/// Sets the attack text colour and recomputes swordAmount. The buff check runs after the debuff
/// check, so green wins when both are active. For example, strength 3, buffs 2, debuffs 1 and
/// weapon 1 give 5.
/// </summary>
public void calcAttack(){
	guiController.use.attackRateText.color=new Color(1,1,1,1);
	if(atDebufs>0)guiController.use.attackRateText.color=new  Color(1.0f,0.282353f,0.0f,1);
	if(atBufs>0)guiController.use.attackRateText.color=new  Color(0.235294f,1.0f,0.0f,1);
	swordAmount=gameState.Instance.str+atBufs-atDebufs+weaponBuff;
	}




/// <summary>
/// Reloads scene 0 after five seconds.
/// </summary>
IEnumerator waitTest(){
	yield return new WaitForSeconds(5);
	Application.LoadLevel(0);
	}

public void GameOver(){
	// overTemp makes this broadcast fire once per manager; calculateOver is routed to
	// gameState.calculateOver in OnEnable.
	if(overTemp)return;
	overTemp=true;
	Messenger.Broadcast("calculateOver");
	}

//-------------WIN/GAMEOVER

public void OnApplicationQuit(){
	// Marks the run as continuable, both in memory and in PlayerPrefs.
	gameState.Instance.continueGame=1;
	PlayerPrefs.SetInt("continueGame",1);
	}

public void OnApplicationPause(){
	gameState.Instance.continueGame=1;
	PlayerPrefs.SetInt("continueGame",1);
	}

public void changeHealth(int val){}

/// <summary>
/// Flashes bgSplash to bloodSplashColor over 0.05 s. It then runs the fade to 0.8 alpha and the
/// return to normalSplashColor together over 0.1 s.
/// </summary>
IEnumerator bloodSplash(){
	StartCoroutine(tween.use.colorChange(bgSplash,bloodSplashColor,0.05f));
	yield return new WaitForSeconds(0.05f);
	StartCoroutine(tween.use.alpha(bgSplash,0.8f,0.1f));
	StartCoroutine(tween.use.colorChange(bgSplash,normalSplashColor,0.1f));
	yield return 0;
	}







public void pauseHandler(bool _act){
	// Reached through the gamePaused message registered in OnEnable.
	isGamePaused=_act;
	}

public int arenaKilled{
	get {return _arenaKilled;}
	set {
		// The clamp stops the count at 8, the value showArena waits for.
		_arenaKilled=Mathf.Clamp(value,0,8);
		}
	}

//==========================ARENA-------------------

public IEnumerator quitArena(){
	// Counts an arena exit and pauses. It fades to black, moves the main camera back to x 0 and
	// fades in before restoring the dungeon's monsters and unpausing.
	achieveState.Instance.gladiator++;
	Messenger.Broadcast<bool>("gamePaused",true);
	yield return new WaitForSeconds(0.1f);
	yield return StartCoroutine(tween.use.alpha(blackBg,1,0.35f));
	Camera.main.gameObject.transform.position=new Vector3(0,0,-10);
	yield return StartCoroutine(tween.use.alpha(blackBg,0,0.35f));
	isArena=false;
	activeMobs.Clear();
	// The copy constructor gives activeMobs its own dictionary of the stored entries, so the next
	// showArena can clear tempMonsterContainer without emptying it.
	activeMobs=new Dictionary<int, monster>(tempMonsterContainer); //Cashed enemies to arena
	Messenger.Broadcast<bool>("gamePaused",false);
	}

/// <summary>
/// Fades out, moves the camera to the arena at x -794, adds doors to the reward chest, fades in and
/// closes the chest door. It then swaps the dungeon's monsters out for a copy of arenaMobs and
/// unpauses.
/// </summary>
public IEnumerator showArena(){
	yield return new WaitForSeconds(0.1f);
	yield return StartCoroutine(tween.use.alpha(blackBg,1,0.35f));
	Camera.main.gameObject.transform.position=new Vector3(-794,0,-10);
	// Needs a spawned object named rewardChest(Clone) that carries a rewardChest component.
	rewardChest chestScript=GameObject.Find("rewardChest(Clone)").GetComponent<rewardChest>();
	chestScript.AddDoors();
	yield return StartCoroutine(tween.use.alpha(blackBg,0,0.35f));
	StartCoroutine(chestScript.scriptDoor.closeDoor());
	tempMonsterContainer.Clear();
	// Copy of the dungeon's monsters, which quitArena puts back.
	tempMonsterContainer=new Dictionary<int, monster>(activeMobs);//Cashed main dungeon enemies
	activeMobs.Clear();
	activeMobs= new Dictionary<int, monster>(arenaMobs); //pasting arena enemies
	isArena=true;
	Messenger.Broadcast<bool>("gamePaused",false);
	// Polls once per frame; the chest door opens only once arenaKilled equals 8, the clamp's
	// maximum.
	while(_arenaKilled!=8){yield return 0;}
	StartCoroutine(chestScript.scriptDoor.openDoor());
	}

public int killedEnemies{
	get {return _killedEnemies;}
	set {
		// Outside the arena, each assignment stores the count and starts a clear check one frame
		// later.
		if(!isArena){
			_killedEnemies=value;
			challengeKilledEnemies++;
			StartCoroutine(checkEnemies());
			}
		}
	}

/// <summary>
/// Each assignment shows the blinking saved count; reaching 3 ends the rescue quest.
/// </summary>
public int pesantSaved{
	get {return _pesantSaved;}
	set {
			_pesantSaved=value;
			StartCoroutine(handleFindPeople());
		}
	}

IEnumerator handleFindPeople(){
	yield return StartCoroutine(tween.use.ShowTextBlinked("Villagers saved :"+_pesantSaved+"/3",new Vector3(320,600,1),1));
	// At 3 the quest_end menu is queued and a pause is broadcast.
	if(_pesantSaved==3){findPeopleEnd(); Messenger.Broadcast<bool>("gamePaused",true);}
	}

public bool questEnd;
public void findPeopleEnd(){
	// questEnd stops the quest_end menu from being queued twice.
	if(questEnd)return;
	questEnd=true;
	AddMenuToQueue("quest_end");
	}

// Have a queue of instantiated menus
public Queue<string> menuQueue = new Queue<string>();
/// <summary>
/// Every call starts a showQueuedMenu coroutine, but a call made while one is already running exits
/// at once and leaves the queue to it.
/// </summary>
public void AddMenuToQueue(string menuID)
{
    menuQueue.Enqueue(menuID);
    StartCoroutine(showQueuedMenu());
}

public IEnumerator showQueuedMenu()
{
    // If there's another menu showing, just return
    // and let that thread handle the rest of the queue.
    if (showingMenu) yield break;
    showingMenu = true;
 
    // While there's still menu's in the queue,
    // keep showing the front one.
    while(menuQueue.Count > 0)
    {

       // While paused the loop only yields a frame and checks again, so queued menus wait for an
       // unpause.
       if(!isGamePaused){
            yield return 0;
            string tempName=menuQueue.Dequeue();
			string tempMenuId=tempName;
			// dungeon_cleared reuses the quest_end prefab but gets its own title and no sword
			// reward.
			if(tempName=="dungeon_cleared")tempMenuId="quest_end";
			GameObject o=Instantiate(res.menus[tempMenuId],new Vector3(320,480,0),Quaternion.identity) as GameObject;
            // Menus are filled from the current reward fields, so a notify that runs before the
            // dequeue changes what this menu shows.
            if(tempName=="quest_end"){
				questEnd script=o.GetComponent<questEnd>();
				script.INI(hpReward,moneyReward,swordReward,"Quest completed!",false);
				// Only the quest_end id counts a completed quest here; dungeon_cleared does not.
				gameState.Instance.questCompleted++;
				}else if(tempName=="quest_message"){
					questMessage script=o.GetComponent<questMessage>();
					script.INI(hpReward,moneyReward,swordReward,"Rescue       x3","peasant");
					dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
					dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["noteQ"]));
				}else if(tempName=="notifyMenu_messageWithSprite"){
					motifyMenu_messageSprite script=o.GetComponent<motifyMenu_messageSprite>();
					script.SetMessageSprite("You've died here last time. Find the fallen hero.",sprDatas[5],"rip");
				}else if(tempName=="dungeon_cleared"){
					questEnd script=o.GetComponent<questEnd>();
					script.INI(hpReward,moneyReward,0,"Dungeon cleared!",false);
				}
            }
        yield return 0;
    } 


    // Cleared only once the queue is empty, so a menu added while the loop runs is shown by this
    // same loop.
    showingMenu = false;
}

public void findPeopleNotify(){ //FindSheep QuestNotify Menu
		// Rewards scale with the dungeon number: dungeon 4 gives 12 coins, 8 hearts and 1 sword.
		// The rescue briefing is then queued.
		moneyReward=3*gameState.Instance.tempDungeonNum;
		hpReward=2*gameState.Instance.tempDungeonNum;
		swordReward=1;
		AddMenuToQueue("quest_message");
	}

public void bossQuestEnd(){ //Boss killed!
		// Only counts the quest; no menu is opened here.
		gameState.Instance.questCompleted++;
	}

public void bossNotify(){ //Boss QuestNotify Menu
		// Unlike findPeopleNotify, it pauses and opens the briefing directly rather than through
		// the queue. Dungeon 4 gives 24 coins and 20 hearts.
		moneyReward=6*gameState.Instance.tempDungeonNum;
		hpReward=5*gameState.Instance.tempDungeonNum;
		swordReward=1;
		Messenger.Broadcast<bool>("gamePaused",true);
		GameObject o=Instantiate(res.menus["quest_message"],new Vector3(320,480,0),Quaternion.identity) as GameObject;
		questMessage script=o.GetComponent<questMessage>();
		script.INI(hpReward,moneyReward,swordReward,"Kill","gobking");
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["noteQ"]));
	 }

IEnumerator checkEnemies(){
	yield return 0; //Wait for kill event handle (it could add more enemies)
	int val=use.allMobs.Count;
	// The dungeon counts as cleared when kills equal allMobs.Count, read after the one-frame wait;
	// for example, the 12th kill with 12 mobs.
	if (killedEnemies==val){
		enemiesKilled ();
		_killedEnemies=-1;
		}
	}

public void enemiesKilled (){ //QuestNotify Menu !!!Dungeon_Clear!!!
	// Sets only the money reward, so dungeon 4 gives 8 coins. The dungeon_cleared menu shows
	// hpReward as left by the last notify, and this path also raises mood and the clear counter.
	moneyReward= 2*gameState.Instance.tempDungeonNum;
	gameState.Instance.moodButton.moodVal++;
	achieveState.Instance.clear++;
	AddMenuToQueue ("dungeon_cleared");
	}
//-------------------Notifications

public void relicNotify(){ //Relic QuestNotify Menu
		// Dungeon 4 gives 12 coins, 4 hearts and 1 sword. Like bossNotify, it pauses and opens the
		// menu directly.
		moneyReward=3*gameState.Instance.tempDungeonNum;
		hpReward=1*gameState.Instance.tempDungeonNum;
		swordReward=1;
		Messenger.Broadcast<bool>("gamePaused",true);
		GameObject o=Instantiate(res.menus["quest_message"],new Vector3(320,480,0),Quaternion.identity) as GameObject;
		questMessage script=o.GetComponent<questMessage>();
		script.INI(hpReward,moneyReward,swordReward,"Find","rostrum1");
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["noteQ"]));
	}

public void relicFind(){ //Relic found!
		// Opens quest_end directly, using whatever reward fields the last notify set.
		Messenger.Broadcast<bool>("gamePaused",true);
		GameObject o=Instantiate(res.menus["quest_end"],new Vector3(320,480,0),Quaternion.identity) as GameObject;
		questEnd script=o.GetComponent<questEnd>();
		script.INI(hpReward,moneyReward,swordReward,"Quest completed!");
		gameState.Instance.questCompleted++;
	}

//----
void OnEnable(){
		// Pause handling is registered before the unpause broadcast, so isGamePaused starts false.
		// calculateOver goes straight to gameState.
		Messenger.AddListener<bool>("gamePaused",pauseHandler);
		Messenger.Broadcast<bool>("gamePaused",false);
		Messenger.AddListener("AddKey",AddKey);
		Messenger.CoAddListener("restartGame",restartGame);
		Messenger.AddListener("calculateOver",gameState.Instance.calculateOver);
	}
void OnDisable(){
		// Only the AddKey listener is removed on disable.
		if(Messenger.eventTable.ContainsKey("AddKey"))
		Messenger.RemoveListener("AddKey",AddKey);
		}
	private void AddKey(){
	}
	
	IEnumerator restartGame(){
		// Reloads scene 0.
		Application.LoadLevel(0);
		yield return 0;}

void Awake(){
	// Caches the dungeonGenerator on the same object and publishes this instance before any Start
	// runs.
	dGClass=GetComponent<dungeonGenerator>();
	use=this;
	}

IEnumerator Start(){
		// The screen starts opaque black; the start handlers fade it out.
		blackBg.color=new Color(0,0,0,1);
		poolINI();
		yield return 0;
	}

public void checkMobs(){
	// Asks each active monster to re-check its cells, skipping ranged, paralized and sheep
	// monsters.
	foreach (monster m in activeMobs.Values) {
		if(m.weaponType!=monster.WEAPONTYPE.ranged && !m.paralized && m.monsterName!=monster.MONSTERNAME.sheep) m.CheckCells();
		}
	}

/// <summary>
/// Same filter as above, also skipping the given monster.
/// </summary>
public void checkMobs(monster exception){
	foreach (monster m in activeMobs.Values) {
		if(m!=exception && m.weaponType!=monster.WEAPONTYPE.ranged && !m.paralized && m.monsterName!=monster.MONSTERNAME.sheep) m.CheckCells();
		}
	}
//----------------Pool handlers

private void initPrefab(GameObject target)
	{
	}

private void initPrefabChestEffect(GameObject target)
	{
		// Chest sparks get an effectHandler set to chestEffect; the other pools pass initPrefab,
		// which adds nothing.
		effectHandler cScript=target.AddComponent<effectHandler>();
		cScript._type=effectHandler.TYPE.chestEffect;
	}

private void poolINI(){
	// Counts passed are 5, 6, 5, 2 and 4. The splash pool takes its prefab from res.tempObjects
	// rather than from an inspector field.
	dustEffectPool = new GameObjectPool(dustPrefab, 5, initPrefab);
	bloodSplatEffectPool = new GameObjectPool(bloodSplashPrefab, 6, initPrefab);
	poofEffectPool = new GameObjectPool(poofPrefab, 5, initPrefab);
	chestEffectPool = new GameObjectPool(sparkPrefab, 2, initPrefabChestEffect);
	splashEffectPool = new GameObjectPool(res.tempObjects["splashEffect"], 4, initPrefab);
	}

public void ShowDoor(){
	// Starts the exit component's CloseDoor coroutine on the container of exitCellTemp.
	exit tempExit=exitCellTemp.container.GetComponent<exit>();
	StartCoroutine(tempExit.CloseDoor()); //opening exit door
	}

public IEnumerator continueGameStartHandler(){
	// Start path for a continued run. It resets the cameras and GUI, fades in, shows the dungeon
	// title, opens the hero's tile, readies the exit and key, and starts tile clicks. It then
	// re-fires effects for an owned lantern, compass or map and restores hearts from health rings.
	// It plays no music, rolls no event, saves nothing and updates no achievements.
	Camera guiCam=GameObject.Find("guiCamera").GetComponent<Camera>();
	Transform cam=GameObject.Find("mainCamera").transform;
	// Expects scene objects named guiCamera, mainCamera, !gui and bgGlow.
	GameObject gui=guiCam.transform.Find("!gui").gameObject;
	Camera.main.transform.position=new Vector3(0,0,-10);
	GameObject bgGlow=cam.Find("bgGlow").gameObject;
	gui.transform.position=new Vector3(327,420,-1);
	bgGlow.active=false;

	StartCoroutine(tween.use.alpha(blackBg,0,0.2f));
	
	StartCoroutine(tween.use.showLogoText("Dungeon "+gameState.Instance.tempDungeonNum, new Color(1.0f,0.635294f,0.396078f,1),new Color(0.803922f,0.0f,0.0f,1)  ));
	tk2dTextMesh dungeonNumText=GameObject.Find("dungeonNumText").GetComponent<tk2dTextMesh>();
	dungeonNumText.text="Dungeon\n-"+gameState.Instance.tempDungeonNum+"-";
	dungeonNumText.Commit();
	
	playerManager.use.currentTile.Open(); //Opening Hero start tile
    ShowDoor();
    key=new keyStruct("key"); //Creating key and exit door
	// Runs playerManager's own tile-click coroutine on the playerManager component.
	playerManager.use.StartCoroutine(playerManager.use.coTileClick());
	if(guiController.use.IfItemExists(item_loot.TYPE.lantern_type))Messenger.CoBroadcast("lantern_type");
   	if(guiController.use.IfItemExists(item_loot.TYPE.compas_type))Messenger.CoBroadcast("compas_type");
   	if(guiController.use.IfItemExists(item_loot.TYPE.treasureMap_type))Messenger.CoBroadcast("treasureMap_type");
   	// The stacked health-ring effect becomes that many hearts through restoreHealth; 0 does
   	// nothing.
   	int healthRingAmount=guiController.use.stackItemEffect(item_loot.TYPE.ringHealth_type);
   		restoreHealth(healthRingAmount);
  	guiController.use.allSameItems();
	
	yield return 0;    
	}

public IEnumerator GameStartHandler(){
	// Start path for a new dungeon. It waits one second behind the black screen, then sets music,
	// title, tiles, key and quest items, rolls a random event, saves and updates achievements.
	blackBg.color=new Color(0,0,0,1);
	yield return new WaitForSeconds(1f);
	
	// Switches to the main soundtrack only if it isn't already the clip, so consecutive dungeons
	// keep the track playing.
	if(soundManager.Instance._audioSorce.clip!=res.music["dungelotost_soundtrack1"]){
		StartCoroutine(soundManager.Instance.switchFadeMusic(0,1,res.music["dungelotost_soundtrack1"],1));
		soundManager.Instance._audioSorce.loop=true;
		}
	StartCoroutine(tween.use.alpha(blackBg,0,0.2f));
	
	StartCoroutine(tween.use.showLogoText("Dungeon "+gameState.Instance.tempDungeonNum, new Color(1.0f,0.635294f,0.396078f,1),new Color(0.803922f,0.0f,0.0f,1)  ));
	tk2dTextMesh dungeonNumText=GameObject.Find("dungeonNumText").GetComponent<tk2dTextMesh>();
	dungeonNumText.text="Dungeon\n-"+gameState.Instance.tempDungeonNum+"-";
	dungeonNumText.Commit();
	
	playerManager.use.currentTile.Open(); //Opening Hero start tile
    ShowDoor();
    key=new keyStruct("key"); //Creating key and exit door
	playerManager.use.StartCoroutine(playerManager.use.coTileClick());

	// Shows the fallen-hero notice once on the dungeon where the hero last died, except dungeon 1;
	// clearing lastDungeon stops it from repeating.
	if(gameState.Instance.tempDungeonNum==gameState.Instance.lastDungeon && gameState.Instance.tempDungeonNum!=1){
		AddMenuToQueue("notifyMenu_messageWithSprite");
		gameState.Instance.lastDungeon=0;
	}  //Notify "you've died last time"

	int healthRingAmount=guiController.use.stackItemEffect(item_loot.TYPE.ringHealth_type);
   		restoreHealth(healthRingAmount);
  	guiController.use.allSameItems();
    // Each quest item re-broadcasts its effect event; this path reads questObjects_loot rather
    // than asking guiController.
    if(gameState.Instance.questObjects_loot.Count!=0){
    	foreach (item_loot tempLoot in gameState.Instance.questObjects_loot.Values)
			{if(tempLoot.type==item_loot.TYPE.lantern_type)Messenger.CoBroadcast("lantern_type");
			else if(tempLoot.type==item_loot.TYPE.compas_type)Messenger.CoBroadcast("compas_type");
			else if(tempLoot.type==item_loot.TYPE.treasureMap_type)Messenger.CoBroadcast("treasureMap_type");
			}
		}
		
	// The event runs before autoSave, so any heart or strength change it makes is saved.
	RandomEvent();
	autoSave();
	// HEROES ACHIEVEMENTS
	achieveState.Instance.updateAchieve(Mathf.Clamp(gameState.Instance.tempDungeonNum,0,26),25,"grp.Adventurer");
	achieveState.Instance.updateAchieve(Mathf.Clamp(gameState.Instance.tempDungeonNum,0,51),50,"grp.Explorering");
	achieveState.Instance.updateAchieve(Mathf.Clamp(gameState.Instance.tempDungeonNum,0,76),75,"grp.Professionale");
	achieveState.Instance.updateAchieve(Mathf.Clamp(gameState.Instance.tempDungeonNum,0,101),100,"grp.HeroDungelot");
	yield return 0;    
	}

public void autoSave(){
	// Writes coins, the continue flag and four strings to PlayerPrefs.
	PlayerPrefs.SetInt("coins",gameState.Instance.coins);
	PlayerPrefs.SetInt("continueGame",1);
	//Vars
	string vars=string.Empty;
	string _class=gameState.Instance.heroType.ToString();
	int _dungeonNum=gameState.Instance.tempDungeonNum;
	int _mood=gameState.Instance.moodVal;
	string _weapon="none";
	if(gameState.Instance._itemWeapon!=null)_weapon=gameState.Instance._itemWeapon.nameID;
	int _hp=gameState.Instance.hp;
	int _sw=gameState.Instance.str;
	int _fl=gameState.Instance.antidotBottles;
	// Fields are joined by underscores. A hero in dungeon 4 with mood 2, no weapon, 10 hearts, 3
	// strength and 1 bottle gives the class name followed by _4_2_none_10_3_1.
	vars=_class+"_"+_dungeonNum+"_"+_mood+"_"+_weapon+"_"+_hp+"_"+_sw+"_"+_fl;
	PlayerPrefs.SetString("saveData_vars",vars);
	//Spell
	string spells=string.Empty;
	foreach(btn_spellLoot tempS in gameState.Instance.inventory_spells){
		// Each spell is written as id|amount followed by an underscore, so the string ends with
		// one; empty slots are skipped.
		if(tempS._item!=null)spells+=tempS._item.nameID+"|"+tempS.amount+"_";
		}	
	PlayerPrefs.SetString("saveData_spells",spells);
	//Loot
	string loot=string.Empty;
	foreach (btn_baseLoot tempL in gameState.Instance.inventory_loot){
		// Loot and quest loot are written as ids, each followed by an underscore.
		if(tempL._item!=null)loot+=tempL._item.nameID+"_";
		}	
	PlayerPrefs.SetString("saveData_loot",loot);
	//QuestLoot
	string questLoot=string.Empty;
	foreach (item_loot tempQL in gameState.Instance.questObjects_loot.Values)
			{questLoot+=tempQL.nameID+"_";
			}	
	PlayerPrefs.SetString("saveData_questLoot",questLoot);
	
	}

public void RandomEvent(){
	// Skipped on dungeon 1.
	if(gameState.Instance.tempDungeonNum==1)return;
	GameObject event_tempGO=null;
	int randEvent=0;
	// The roll is 0..100, and only 0..5 goes on, so an event happens in about 6 of 101 cases.
	if(Random.Range(0,101)>5)return;
	// This roll takes the negative branch unless it lands on 0.
	if(Random.Range(0,101)>0){ //-------------NEGATIVE EVENT
		randEvent=Random.Range(0,3);
		switch(randEvent){
			case 0:
				// Picks a random loot slot; an empty slot ends the event with nothing shown.
				inv_loot stolenItem=gameState.Instance.inventory_loot[Random.Range(0,gameState.Instance.inventory_loot.Count)];
				if(stolenItem._item==null)return;
				else{
					AddMenuToQueue("event_goblins");
					event_tempGO=Instantiate(res.menus["notifyMenu_messageWithSprite"],new Vector3(320,480,-5),Quaternion.identity) as GameObject;
					motifyMenu_messageSprite sprScript=event_tempGO.GetComponent<motifyMenu_messageSprite>();
					sprScript.SetMessageSprite("While you were sleeping a group of sneaky goblins stole "+stolenItem._item.nameID+" from you!",use.sprDatas[6],stolenItem._item.sprID);
					stolenItem.amount--;
					}
				break;
			case 1:
				// Damage is 1 plus a fifth of the dungeon number, rounded down; dungeon 12 gives
				// 3. The event is skipped if it would take all remaining hearts.
				int dammage=1+Mathf.FloorToInt((float)gameState.Instance.tempDungeonNum*0.2f);
				if(heartAmount<=dammage)return;
				event_tempGO=Instantiate(res.menus["noteMenu_message"],new Vector3(320,480,-5),Quaternion.identity) as GameObject;
				notifyMenu_message mScript=event_tempGO.GetComponent<notifyMenu_message>();
				mScript.SetMessage("You ate something that doesn't really agree with your stomach. Health dropped by "+dammage);
				gameState.Instance.moodButton.moodVal--;
				heartAmount-=dammage;
				break;
			case 2:
				event_tempGO=Instantiate(res.menus["noteMenu_message"],new Vector3(320,480,-5),Quaternion.identity) as GameObject;
				mScript=event_tempGO.GetComponent<notifyMenu_message>();
				mScript.SetMessage("You are getting a feeling that eating that funny-looking mushroom wasn't such a great idea after all.You are poisoned.");
				gameState.Instance.hScript.isPoisoned=true;
			break;
			}
	}else{ //------------POSITIVE EVENT
		randEvent=Random.Range(0,2);
		switch(randEvent){
			case 0:
				// Healing is 1 plus 0.3 times the dungeon number, rounded down; dungeon 10 gives
				// 4.
				int regAmount=1+Mathf.FloorToInt((float)gameState.Instance.tempDungeonNum*0.3f);
				event_tempGO=Instantiate(res.menus["noteMenu_message"],new Vector3(320,480,-5),Quaternion.identity) as GameObject;
				notifyMenu_message mScript=event_tempGO.GetComponent<notifyMenu_message>();
				mScript.SetMessage("Yawn! You slept like a log. Health increased by "+regAmount);
				gameState.Instance.moodButton.moodVal++;
				heartAmount+=regAmount;
				break;
			case 1:
				event_tempGO=Instantiate(res.menus["noteMenu_message"],new Vector3(320,480,-5),Quaternion.identity) as GameObject;
				mScript=event_tempGO.GetComponent<notifyMenu_message>();
				mScript.SetMessage("You have found an ancient artifact! You feel stronger already!");
				// Raises base strength, which recomputes attack through calcAttack.
				baseAt++;
			break;
			}
		}
	}

public void restoreHealth(int times){
	// Adds times hearts and spawns fx_hp at the hero, at z -9 so it draws in front.
	if(times==0)return;
	heartAmount+=times;
	Instantiate(res.fxs["fx_hp"],new Vector3(gameState.Instance.hScript.selfTransform.position.x,gameState.Instance.hScript.selfTransform.position.y,-9),Quaternion.identity);
	}


//---------------KEY


public void createKey(Vector3 pos){
	// Returns if the key or its transform is gone. Otherwise it places the key 30 units above pos,
	// plays its spark animation and starts the bobbing loop.
	if(key==null||key.selfTransform==null)return;
	Transform tempTransform=key.selfTransform;
	tempTransform.position=new Vector3(pos.x,pos.y+30,pos.z);
	key.spr.Play("spark_key");
	key.spr.playAutomatically=true;
	StartCoroutine(key.ObjectShake(tempTransform));
	dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["DropKey"]));
}


/// <summary>
/// Key sprite object built from the sprAnimObj resource, with a box collider and an eventObject set
/// to openDoor.
/// </summary>
public class keyStruct{
	public GameObject keyObj;
	public GameObject keyPrefab;
	public tk2dAnimatedSprite spr;
	public Transform selfTransform;
	
	public bool clicked;
	
	public keyStruct( string nullStuct){
		keyPrefab=Resources.Load("sprAnimObj") as GameObject;
		// Spawned at x -9999 so it stays out of view until createKey moves it.
		GameObject tempObj=Instantiate(keyPrefab,new Vector3(-9999,0,0),Quaternion.identity) as GameObject;
		keyObj=tempObj;
		clicked=false;
		selfTransform=keyObj.transform;
		BoxCollider tempBoxCol=tempObj.AddComponent<BoxCollider>();
		// The 100 by 150 collider gives the raycast something to hit.
		tempBoxCol.size=new Vector3(100,150,0.1f);
		
		eventObject tempEvent=tempObj.AddComponent<eventObject>();
		tempEvent.eventName="openDoor";
		tempEvent.isCoroutine=true;
		tempEvent.isDestroy=false;
		
		spr=tempObj.GetComponent<tk2dAnimatedSprite>();
		tempEvent.selfSprite=spr;
		// Reads use.sprDatas[0], so the manager instance must already be published.
		spr.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[0],22);
		spr.anim=Resources.Load("animations/spriteAnimations",typeof(tk2dSpriteAnimation)) as  tk2dSpriteAnimation; 
		}
	
	
	public IEnumerator ObjectShake (Transform tr){
		// Bobs the key up 15 units over 1.4 s and down 15 over 1 s until MoveToExit sets clicked.
		while(!clicked)
		{
	 	 yield return dungeonManager.use.StartCoroutine( SlideOffSet(tr,15f,1.4f));
	 	 yield return dungeonManager.use.StartCoroutine( SlideOffSet(tr,-15f,1f));	 
		 }
		}

	public IEnumerator SlideOffSet(Transform obTransform,float end,float timer){
		if(obTransform==null)yield break;
		float t = 0.0f;
		Vector3 start=obTransform.position;
		while (t < 1.0f)
		{
			// Stops early if the object was destroyed or the key was clicked.
			if(obTransform==null || clicked)yield break;
			// t runs from 0 to 1 over timer seconds. Using 1-cos(t·π/2) eases the motion in: at t
			// 0.5 the key has moved about 0.29 of the offset.
			t += Time.deltaTime * (1.0f/timer);
			obTransform.position=new Vector3(obTransform.position.x,Mathf.Lerp(start.y, start.y+end, 1.0f-Mathf.Cos(t * Mathf.PI * 0.5f)),obTransform.position.z);
			yield return true;
			}
		}

	public IEnumerator MoveToExit(Vector3 exitPos){
		// Setting clicked first stops the bobbing. After the pickup sound and 0.1 s, the key moves
		// to the exit at z -9, with 700 passed to moveAndrot.
		clicked=true;
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["Pickup_Key_01"]));
		yield return new WaitForSeconds(0.1f);
		yield return dungeonManager.use.StartCoroutine(tween.use.moveAndrot(selfTransform,new Vector3(exitPos.x,exitPos.y,-9),700f));
		}
	}

/// <summary>
/// Animation-complete callback that destroys the effect object.
/// </summary>
private void HitCompleteDelegate(tk2dAnimatedSprite sprite, int clipId){ Destroy(sprite.gameObject);}


public IEnumerator performFx(Vector3 pos, string animLib, string fxID, float delay){
		// After delay, spawns fxAnimPrefab 30 units above pos with a random z rotation on the gui
		// layer. It plays fxID from animations/ plus animLib and destroys the object when the clip
		// completes.
		yield return new WaitForSeconds(delay);
		GameObject animSplash=Instantiate(fxAnimPrefab,new Vector3(pos.x,pos.y+30,-9),Quaternion.Euler(new Vector3(0,0,Random.Range(0,360)))) as GameObject;
		tk2dAnimatedSprite splSpr=animSplash.GetComponent<tk2dAnimatedSprite>();
		splSpr.gameObject.layer=guiLayerId;
		splSpr.anim=Resources.Load("animations/"+animLib,typeof(tk2dSpriteAnimation)) as  tk2dSpriteAnimation; 
		splSpr.Play(fxID);
		splSpr.animationCompleteDelegate=HitCompleteDelegate; 
		yield return 0;
	}

public IEnumerator performFx(Vector3 pos, string animLib, string fxID, float scale, float delay){
		// Same as above, with a uniform scale applied.
		yield return new WaitForSeconds(delay);
		GameObject animSplash=Instantiate(fxAnimPrefab,new Vector3(pos.x,pos.y+30,-9),Quaternion.Euler(new Vector3(0,0,Random.Range(0,360)))) as GameObject;
		tk2dAnimatedSprite splSpr=animSplash.GetComponent<tk2dAnimatedSprite>();
		splSpr.gameObject.layer=guiLayerId;
		splSpr.scale=new Vector3(scale,scale,scale);
		splSpr.anim=Resources.Load("animations/"+animLib,typeof(tk2dSpriteAnimation)) as  tk2dSpriteAnimation; 
		splSpr.Play(fxID);
		splSpr.animationCompleteDelegate=HitCompleteDelegate; 
		yield return 0;
	}


public IEnumerator performFx(Vector3 pos, string animLib, string fxID, float scale, float delay, bool fade){
		yield return new WaitForSeconds(delay);
		GameObject animSplash=Instantiate(fxAnimPrefab,new Vector3(pos.x,pos.y+30,-9),Quaternion.Euler(new Vector3(0,0,Random.Range(0,360)))) as GameObject;
		tk2dAnimatedSprite splSpr=animSplash.GetComponent<tk2dAnimatedSprite>();
		splSpr.gameObject.layer=guiLayerId;
		splSpr.scale=new Vector3(scale,scale,scale);
		splSpr.anim=Resources.Load("animations/"+animLib,typeof(tk2dSpriteAnimation)) as  tk2dSpriteAnimation; 
		splSpr.Play(fxID);
		// With fade, the sprite fades to 0 alpha between 0.2 s and 0.4 s after playing; the
		// destroy callback is attached only after that wait.
		if(fade){yield return new WaitForSeconds(0.2f);
				 StartCoroutine(tween.use.alpha(splSpr,0,0.2f));
			yield return new WaitForSeconds(0.2f);
			}
			splSpr.animationCompleteDelegate=HitCompleteDelegate; 
		yield return 0;
		}
	

public IEnumerator coTileClick(){
	// Endless per-frame loop. On a left mouse release while unpaused, a raycast that hits a
	// collider whose name contains "cell" opens that tile and shows its opened sprite, if the tile
	// is not blocked, not yet open and passible.
	while(true){
		if(Input.GetMouseButtonUp(0) && !isGamePaused){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)){
				if(hit.collider.name.Contains("cell")){
					string[] words=hit.collider.name.Split('_');
					// The index is the second underscore-separated part of the collider name, so a
					// collider named cell_12 maps to TileList[12].
					cellTile tempCell=TileList[System.Convert.ToInt32(words[1])];
					if(!tempCell.blocked && !tempCell.opened && tempCell.passible){
						tempCell.Open();
						tempCell.selfSprite.spriteId=(tempCell.selfSprite.GetSpriteIdByName(tempCell.sprOpenedTileID));
  						}
					}
				}
			}
			yield return 0;
		}
	}

///////////----------------MINI ACHIEVEMENT HANDLERS;
public void checkMiniAchievements(){
//EXPLORER ACHIEVE, 100+ STEPS
if(gameState.Instance.cellsOpened>=100 && !miniAchievementList.ContainsKey("explorer"))miniAchievementList.Add("explorer",res.ma_description["explorer"]);
//HERO.ADVENTURER ACHIEVE, DUNGEON 15 DUNGEON/40 DUNGEON/75 DUNGEON
if(gameState.Instance.tempDungeonNum>=75){if(!miniAchievementList.ContainsKey("legend"))miniAchievementList.Add("legend",res.ma_description["legend"]);}
else if (gameState.Instance.tempDungeonNum>=40){if(!miniAchievementList.ContainsKey("hero"))miniAchievementList.Add("hero",res.ma_description["hero"]);}
else if(gameState.Instance.tempDungeonNum>=15)if(!miniAchievementList.ContainsKey("adventurer"))miniAchievementList.Add("adventurer",res.ma_description["adventurer"]);
//UNLUCKY ACHIEVE, 25 TIMES FALL INTO TRAP
if(gameState.Instance.trapsFallen>=25 && !miniAchievementList.ContainsKey("unlucky"))miniAchievementList.Add("unlucky",res.ma_description["unlucky"]);
//SALVAGER ACHIEVE, OPEN 20 BROKEN CHESTS
if(gameState.Instance.salvageNum>=20 && !miniAchievementList.ContainsKey("salvager"))miniAchievementList.Add("salvager",res.ma_description["salvager"]);
//LOOTER.MASTERLOOTER ACHIEVE, OPEN 30/70 CHESTS 
if(gameState.Instance.looterNum>=70){if(!miniAchievementList.ContainsKey("masterLooter"))miniAchievementList.Add("masterLooter",res.ma_description["masterLooter"]);}
else if (gameState.Instance.looterNum>=30){if(!miniAchievementList.ContainsKey("looter"))miniAchievementList.Add("looter",res.ma_description["looter"]);}
//ARMED&DANGEROUS ACHIEVE, 50+ SWORDS
if(use.swordAmount>=50 && !miniAchievementList.ContainsKey("armed&dangerous"))miniAchievementList.Add("armed&dangerous",res.ma_description["armed&dangerous"]);
//MASTERQUEST ACHIEVE, COMPLETE 5 QUESTS
if(gameState.Instance.questCompleted>=5 && !miniAchievementList.ContainsKey("masterQuest"))miniAchievementList.Add("masterQuest",res.ma_description["masterQuest"]);
//ALLY ACHIEVE, SAVE 10 PEASANTS
if(gameState.Instance.allyFind>=10 && !miniAchievementList.ContainsKey("ally"))miniAchievementList.Add("ally",res.ma_description["ally"]);
//MASTERARENA ACHIEVE
if(gameState.Instance.masterArena>=2 && !miniAchievementList.ContainsKey("masterArena"))miniAchievementList.Add("masterArena",res.ma_description["masterArena"]);
//LUCKY ACHIEVE, NO TRAPS FALLEN INTO
if(gameState.Instance.trapsFallen<=0 && !miniAchievementList.ContainsKey("lucky"))miniAchievementList.Add("lucky",res.ma_description["lucky"]);
//MAGE.ARCHIMAGE Achieve, 
if(gameState.Instance.scrollsUsed>=100){if(!miniAchievementList.ContainsKey("archimage"))miniAchievementList.Add("archimage",res.ma_description["archimage"]);}
else if (gameState.Instance.scrollsUsed>=60){if(!miniAchievementList.ContainsKey("mage"))miniAchievementList.Add("mage",res.ma_description["mage"]);}
else if (gameState.Instance.scrollsUsed>=20){if(!miniAchievementList.ContainsKey("disciple"))miniAchievementList.Add("disciple",res.ma_description["disciple"]);}
else if (gameState.Instance.scrollsUsed>=10){if(!miniAchievementList.ContainsKey("appertience"))miniAchievementList.Add("appertience",res.ma_description["appertience"]);}
//MONSTER_SLAYER.
if(gameState.Instance.monstersKilled>=200){if(!miniAchievementList.ContainsKey("monster_slayer"))miniAchievementList.Add("monster_slayer",res.ma_description["monster_slayer"]);}
else if (gameState.Instance.monstersKilled>=100){if(!miniAchievementList.ContainsKey("berseker"))miniAchievementList.Add("berseker",res.ma_description["berseker"]);}
else if (gameState.Instance.monstersKilled>=60){if(!miniAchievementList.ContainsKey("knight"))miniAchievementList.Add("knight",res.ma_description["knight"]);}
else if (gameState.Instance.monstersKilled>=40){if(!miniAchievementList.ContainsKey("warrior"))miniAchievementList.Add("warrior",res.ma_description["warrior"]);}
else if (gameState.Instance.monstersKilled>=20){if(!miniAchievementList.ContainsKey("squire"))miniAchievementList.Add("squire",res.ma_description["squire"]);}
else if (gameState.Instance.monstersKilled>=5){if(!miniAchievementList.ContainsKey("peasant"))miniAchievementList.Add("peasant",res.ma_description["peasant"]);}
}
}
