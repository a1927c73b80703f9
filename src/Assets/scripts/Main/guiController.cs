/*
 * Drives the in-dungeon GUI through a singleton set in Awake, which the rest of the game reaches
 * as guiController.use. StartGUI must run before the pooled text splashes or the inventory are
 * used, because it finds the heart and sword labels, builds the damage-text pool and rebuilds the
 * spell and loot grids. Picked-up loot goes through AddLootToInventory to the scroll, weapon or
 * loot slot lists kept on gameState.Instance, and stat bonuses are applied at pickup. Currency
 * pickups update the run totals and queue animated informers in curInformerStack, which one
 * coroutine drains at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class guiController : MonoBehaviour {
	public Transform guiCamTransform;
	public GameObject curr_res;
	public GameObject lootInfo_res;
	/// <summary>
	/// Singleton handle, assigned in Awake; the other classes and the coroutines below use it to
	/// start tweens.
	/// </summary>
	public static guiController use;
	public tk2dTextMesh currentWeight;
	public tk2dSlicedSprite weightBar;
	public inventoryObject _masterKeyStruct;
	/// <summary>
	/// Queue of visible currency informers; at most one informer per currency type is added, and
	/// later pickups of that type update its amount instead.
	/// </summary>
	public List<currencyController> curInformerStack =new List<currencyController>();
	/// <summary>
	/// Prefabs loaded in Awake and keyed by event or menu name, not by the resource path.
	/// </summary>
	public Dictionary<string,GameObject> note_menus= new Dictionary<string,GameObject>();
	public Dictionary<string,GameObject>  miskObjects= new Dictionary<string,GameObject>();
	public btn_potion antidotPotions;
	public tk2dTextMesh livesText;
	public tk2dTextMesh attackRateText;
	public List<InventoryCell> actionBarCells= new List<InventoryCell>();
	public GameObjectPool damagePool;
	
	public enum bubleTYPE{red,yellow,purple};

	public enum valTYPE{hearts,swords,food};
	
	public struct inventoryObject{
		public tk2dSprite selfSprite;
		public enum STATE{empty,filled};
		public enum TYPE{key,pike,helmet};
		public TYPE _type;
		/// <summary>
		/// A struct is not a MonoBehaviour, so the nested scale tweens are run through
		/// guiController.use; the sprite is greyed when empty, and the key type also swaps sprites,
		/// then it pulses to 1.2 and back to 1 over 0.1 seconds each.
		/// </summary>
		public IEnumerator ChangeSTATE(STATE state){
			if (state == inventoryObject.STATE.empty)
				selfSprite.color = new Color(0.6862745f,0.6862745f,0.6862745f,1);
			else selfSprite.color = new Color(1,1,1,1);

			switch (_type) {
			case inventoryObject.TYPE.key:
				if (state ==inventoryObject.STATE.empty)
					selfSprite.spriteId=selfSprite.GetSpriteIdByName("masterKeyGrey");
				if (state ==  inventoryObject.STATE.filled)
					selfSprite.spriteId=selfSprite.GetSpriteIdByName("masterKeyNormal");
				break;
			default:
				break;
			}
			yield return guiController.use.StartCoroutine(tween.use.ScaleSprite(selfSprite,1.2f,0.1f,tween.OBJSTATE.None));
			yield return guiController.use.StartCoroutine(tween.use.ScaleSprite(selfSprite,1,0.1f,tween.OBJSTATE.None));
		}
		
	}
	public enum CURTYPE{none,coins,blueCrystalls,redCrystalls,yellowCrystalls,food,hearts,swords,mood,badMood}
	void OnEnable(){
		// The dungeon-passed handler is a coroutine, so it is registered with the coroutine form
		// of the listener.
		Messenger.CoAddListener("menu_dungeonPassed", menu_dungeonPassed);
		Messenger.AddListener("AddKey", AddKey);
	}
	void OnDisable(){
		if (Messenger.eventTable.ContainsKey("AddKey"))
			Messenger.RemoveListener("AddKey", AddKey);
	}
	void AddKey(){
		StartCoroutine(_masterKeyStruct.ChangeSTATE(inventoryObject.STATE.filled));
	}
	/// <summary>
	/// Only swords and hearts map to a label; the value is written while the label scales up to 1,
	/// and after 0.1 seconds it scales back to 0.8.
	/// </summary>
	public IEnumerator addValueHandler(int val,valTYPE type){
		tk2dTextMesh _text = null;
		
		switch (type) {
		case valTYPE.swords:
			_text = attackRateText; break;
		case valTYPE.hearts:
			_text = livesText; break;
		}

		use.StartCoroutine(tween.use.tk2dScaleText(_text,1,0.1f));
			_text.text = val+string.Empty;
		_text.Commit();
		yield return new WaitForSeconds(0.1f);
			use.StartCoroutine(tween.use.tk2dScaleText(_text,0.8f,0.1f));
		yield return 0;
	}
	void Awake () {
		use = this;
		// The key is the name callers look up, which can differ from the resource it loads, for
		// example menu_dungeonPassed loads menu_dungeonFinished.
		note_menus.Add ("note_addExtraCell",(GameObject)Resources.Load("noteMenus/addExtraSlotMenu"));
		note_menus.Add ("menu_takeConsumable",(GameObject)Resources.Load("noteMenus/menu_takeConsumable"));
		note_menus.Add ("menu_useConsumable",(GameObject)Resources.Load("noteMenus/menu_useConsumable"));
		note_menus.Add ("menu_salvage",(GameObject)Resources.Load("noteMenus/menu_salvage"));
		note_menus.Add ("menu_dungeonPassed",(GameObject)Resources.Load("noteMenus/menu_dungeonFinished"));

		miskObjects.Add("icon",(GameObject)Resources.Load("icon"));
		miskObjects.Add("sprObj",(GameObject)Resources.Load("sprite"));
	}

	/// <summary>
	/// The pool is created before the action bar so that damage and text splashes can be spawned
	/// once the GUI is up.
	/// </summary>
	public IEnumerator StartGUI(){
		livesText = GameObject.Find("heartText").GetComponent<tk2dTextMesh>();
		attackRateText = GameObject.Find("swordText").GetComponent<tk2dTextMesh>();
		poolINI();
		createGuiActionBar();
		yield return 0;
	}
	/// <summary>
	/// Setup applied to objects of the damage-text pool: it moves them to the GUI layer, assigns
	/// the game font and sets the orange (1, 156/255, 0) base colour.
	/// </summary>
	void initDamagePrefab(GameObject target){
		target.layer = dungeonManager.guiLayerId;
		tk2dTextMesh _text =target.GetComponent<tk2dTextMesh>();
		GameObject fontHolder = (GameObject)Resources.Load("collections/dungelot_fontdata");
		_text.font = fontHolder.GetComponent<tk2dFontData>();
		_text.color = new Color(255.0f/255, 156.0f/255, 0.0f/255,1);
		_text.Commit();
		target.name = "damageNumText";
	}
	void poolINI(){
		GameObject damagePrefab =(GameObject)Resources.Load("textObj");
		damagePool = new GameObjectPool(damagePrefab,7,initDamagePrefab);
	}
	/// <summary>
	/// The bar is 345 units at full weight, so each weight unit is 345/maxWeight; with maxWeight 10
	/// and curW 4 each unit is 34.5 and the bar tweens to 138.
	/// </summary>
	public IEnumerator changeWeightBar(int curW){
		currentWeight.text = curW.ToString()+"/"+dungeonManager.use.maxWeight.ToString();
		currentWeight.Commit();

		float piece = 345f/dungeonManager.use.maxWeight;
		StartCoroutine(tween.use.ScaleSpriteSide(weightBar,piece*curW,0.2f));
		yield return 0;
	}
	/// <summary>
	/// The screen fades to black first, so the pooled texts are cleared and the next level starts
	/// behind it; NextLevel runs on gameState.Instance so its life is tied to that object rather
	/// than to this one.
	/// </summary>
	public IEnumerator menu_dungeonPassed(){
		yield return  StartCoroutine(tween.use.alpha(dungeonManager.use.blackBg,1,0.2f));
		damagePool.DestroyAll();
		gameState.Instance.tempDungeonNum++;
		gameState.Instance.StartCoroutine(gameState.Instance.NextLevel());

	}


	/// <summary>
	/// Three sprites burst to random points within about 80 units of fP, then after 0.15 seconds
	/// fly to the heart or sword counter for 0.5 seconds and are destroyed; any other valTYPE
	/// leaves the target at the origin and the sprite name empty.
	/// </summary>
	public IEnumerator createBubles(valTYPE vTYPE,Vector3 fP){
		Vector3 toPosition = new Vector3(0,0,0);

		string sprID = string.Empty;
		float sc = 1;
		switch (vTYPE) {
		case valTYPE.hearts:
			toPosition = new Vector3(275,160,-9);
			sprID = "bloodSmall";
			sc = 2.5f;
			break;
		case valTYPE.swords:
			toPosition = new Vector3(275,95,-9);
			sprID = "buble_yellow";
			sc = 1.4f;
			break;
		default:
			break;
		}

		GameObject sprPrefab = (GameObject)Resources.Load("sprObj");
		List<GameObject> oList = new List<GameObject>();
		for (int i =0; i<3; i++) {
			GameObject o = (GameObject)Instantiate(sprPrefab,fP,Quaternion.identity);
			tk2dSprite spr = o.GetComponent<tk2dSprite> ();
			// Collection index 2 of dungeonManager.sprDatas holds the bubble sprites looked up by
			// name on the next line.
			spr.SwitchCollectionAndSprite (dungeonManager.use.sprDatas [2], 0);
			spr.spriteId = spr.GetSpriteIdByName (sprID);
			oList.Add(o);
			o.layer = dungeonManager.guiLayerId;
			o.transform.position = new Vector3(o.transform.position.x,o.transform.position.y,-9);
			spr.scale = new Vector3(sc,sc,sc);

			StartCoroutine(tween.use.moveByTime(o.transform,new Vector3 (fP.x+Random.Range(-80,80),fP.y+Random.Range(-80,80),-9),0.1f));
		}
		yield return new WaitForSeconds(0.15f);

		foreach(GameObject _o in oList){
			StartCoroutine(tween.use.moveByTime(_o.transform,new Vector3(toPosition.x,toPosition.y,-8),0.5f));
		}
		yield return new WaitForSeconds(0.5f);
		foreach(GameObject _o in oList){
			Destroy(_o);
		}

	}
	/// <summary>
	/// curType must be the exact name of a CURTYPE member, or Enum.Parse throws; food sets only a
	/// sprite name and leaves the collection null.
	/// </summary>
	public void createLootInfo(int amount,string curType,Vector3 _pos,string t){

		string sprID = null;
		tk2dSpriteCollectionData sprRes= null;
		CURTYPE _type = (CURTYPE)System.Enum.Parse(typeof(CURTYPE),curType);
		switch (_type) {
		case CURTYPE.badMood:
			sprID = "mood_bad";
			sprRes = dungeonManager.use.sprDatas[6];
			break;
		case CURTYPE.mood:
			sprID = "mood_smile";
			sprRes = dungeonManager.use.sprDatas[6];
			break;
		case CURTYPE.coins:
			sprID = "goldenCoin_0";
			sprRes = dungeonManager.use.sprDatas[5];
			break;
		case CURTYPE.food:
			sprID = "food";
			break;
		case CURTYPE.hearts:
			sprID = "heart_gui";
			sprRes = dungeonManager.use.sprDatas[5];
			break;
		case CURTYPE.swords:
			sprID = "grandSword";
			sprRes = dungeonManager.use.sprDatas[5];
			break;
		case CURTYPE.blueCrystalls:
			sprID = "crystall_blue";
			sprRes = dungeonManager.use.sprDatas[5];
			break;
		case CURTYPE.redCrystalls:
			sprID = "crystall_red";
			sprRes = dungeonManager.use.sprDatas[5];
			break;
		case CURTYPE.yellowCrystalls:
			sprID = "crystall_yellow";
			sprRes = dungeonManager.use.sprDatas[5];
			break;
		}
		// The informer is offset 30 left and 60 up from the loot position and placed at z -9 in
		// front of the scene.
		GameObject o = (GameObject)Instantiate(lootInfo_res,new Vector3(_pos.x-30,_pos.y+60,-9),Quaternion.identity);

		lootInformerController _lC= o.GetComponent<lootInformerController>();
		_lC.INI(sprID,amount,sprRes,t);
	}
	/// <summary>
	/// Takes a pooled text, fades it in while tinting it white, rises 110 units, then turns orange
	/// and bounces between 20 below and 10 above the start, holds for 0.2 seconds, fades out and
	/// goes back to the pool.
	/// </summary>
	public IEnumerator showDamage(Vector3 pos,int dmg){
		GameObject o = damagePool.Spawn(new Vector3(pos.x,pos.y,-1),Quaternion.identity);
		o.layer=13;
		tk2dTextMesh _text = o.GetComponent<tk2dTextMesh>();
		_text.text = dmg+string.Empty;
		_text.scale = new Vector3(1,1,1);
		_text.Commit();

		StartCoroutine(tween.use.alpha(_text,0,1,0.2f,true));
		StartCoroutine(tween.use.colorChange(_text,new Color(1,1,1,1),0.2f));
		yield return StartCoroutine(tween.use.Slide(o.transform,pos.y,pos.y+110,0.4f,tween.SIDE.VERT));
		StartCoroutine(tween.use.colorChange(_text,new Color(1, 80.0f/255, 0.0f/255,1),0.4f));
		yield return StartCoroutine(tween.use.Slide(o.transform,pos.y+110,pos.y-20,0.2f,tween.SIDE.VERT));
		yield return StartCoroutine(tween.use.Slide(o.transform,pos.y-20,pos.y+10,0.2f,tween.SIDE.VERT));
		yield return StartCoroutine(tween.use.Slide(o.transform,pos.y+10,pos.y-20,0.2f,tween.SIDE.VERT));
		yield return new WaitForSeconds(0.2f);
		// The fade-out runs on gameState.Instance, so it belongs to that object's coroutines.
		yield return gameState.Instance.StartCoroutine(tween.use.alpha(_text,1,0,0.2f,true));

		damagePool.Destroy(o);
		yield return 0;
	}
	/// <summary>
	/// Same pooled splash as showDamage at half scale and slightly nearer the camera, with a single
	/// rise and no bounce before it fades and returns to the pool.
	/// </summary>
	public IEnumerator showTextSplash(Vector3 pos,string text){
		GameObject o = damagePool.Spawn(new Vector3(pos.x,pos.y,-8.5f),Quaternion.identity);
		
		o.layer=13;
		tk2dTextMesh _text = o.GetComponent<tk2dTextMesh>();
		_text.scale = new Vector3(0.5f,0.5f,0.5f);
		_text.text = text;
		_text.Commit();
		StartCoroutine(tween.use.alpha(_text,0,1,0.2f,true));
		
		StartCoroutine(tween.use.colorChange(_text,new Color(1,1,1,1),0.2f));
		
		yield return StartCoroutine(tween.use.Slide(o.transform,pos.y,pos.y+110,0.4f,tween.SIDE.VERT));
		
		StartCoroutine(tween.use.colorChange(_text,new Color(1, 80.0f/255, 0.0f/255,1),0.4f));

		yield return new WaitForSeconds(0.2f);
		yield return StartCoroutine(tween.use.alpha(_text,1,0,0.2f,true));

		damagePool.Destroy(o);
		yield return 0;
	}
	/// <summary>
	/// Shows the current total of a currency without changing it, starting from that total with a
	/// second value of 0, and returns the controller so the caller can handle it; types without a
	/// case show 0.
	/// </summary>
	public currencyController showCurrency(int amount,string curType){
		
		int _amount = 0;
		CURTYPE _type = (CURTYPE)System.Enum.Parse(typeof(CURTYPE),curType);
		switch (_type) {
		case CURTYPE.coins:
			_amount = dungeonManager.use.goldAmount;
			break;
		case CURTYPE.blueCrystalls:
			_amount = gameState.Instance.blueCrystalls;
			break;
		case CURTYPE.redCrystalls:
			_amount = gameState.Instance.tempRedCrystalls;
			break;
		case CURTYPE.yellowCrystalls:
			_amount = gameState.Instance.yellowCrystalls;
			break;
		case CURTYPE.hearts:
			_amount = dungeonManager.use.heartAmount;
			break;
		case CURTYPE.swords:
			_amount = dungeonManager.use.swordAmount;
			break;
		default:
			break;
		}
	
		// Fixed screen position and layer 15, unlike createCurrencyInformer, which places the
		// informer relative to the main camera.
		GameObject o = (GameObject)Instantiate(curr_res,new Vector3(-350,880,-9.6f),Quaternion.identity);
		o.layer=15;
		currencyController _cC= o.GetComponent<currencyController>();
		_cC.INI(_amount,0,curType);
		StartCoroutine( _cC.coShowFixed());
		return _cC;
	}

	/// <summary>
	/// Adds amount to the run total of the currency and shows the change; for example gold 10 plus
	/// 5 gives initAmount 10 and _amount 15.
	/// </summary>
	public void createCurrencyInformer(int amount,string curType){
		bool isContains = false;
		
		int _amount = 0;
		int initAmount = 0;
		CURTYPE _type = (CURTYPE)System.Enum.Parse(typeof(CURTYPE),curType);
		string[] _sounds = new string[]{
			"Drop_Gem_02",
			"Drop_Gem_01"
		};
		switch (_type) {
		case CURTYPE.coins:
			initAmount = dungeonManager.use.goldAmount;
			dungeonManager.use.goldAmount+=amount;
			_amount = dungeonManager.use.goldAmount;
			break;
		case CURTYPE.blueCrystalls:
			// Crystal pickups play one of the two drop sounds at random; Random.Range with ints
			// excludes the upper bound, so the index is 0 or 1.
			StartCoroutine(soundManager.Instance.playSound(res.music[
				_sounds[Random.Range(0,_sounds.Length)]
				]));

			initAmount = gameState.Instance.tempBlueCrystalls;
			gameState.Instance.tempBlueCrystalls+=amount;
			_amount = gameState.Instance.tempBlueCrystalls;
			// Crystals also raise the combat stats: blue gives +1 sword and +1 heart, red +2
			// hearts and yellow +1 sword; coins change only gold.
			dungeonManager.use.swordAmount+=1;
			dungeonManager.use.heartAmount+=1;
			break;
		case CURTYPE.redCrystalls:
			StartCoroutine(soundManager.Instance.playSound(res.music[
				_sounds[Random.Range(0,_sounds.Length)]
				]));
			initAmount = gameState.Instance.tempRedCrystalls;

			gameState.Instance.tempRedCrystalls+=amount;
			_amount = gameState.Instance.tempRedCrystalls;
			dungeonManager.use.heartAmount+=2;
			break;
		case CURTYPE.yellowCrystalls:
			StartCoroutine(soundManager.Instance.playSound(res.music[
				_sounds[Random.Range(0,_sounds.Length)]
				]));
			initAmount = gameState.Instance.tempYellowCrystalls;
			gameState.Instance.tempYellowCrystalls+=amount;
			_amount = gameState.Instance.tempYellowCrystalls;
			dungeonManager.use.swordAmount+=1;
			break;
		default:
			break;
		}

		if (curInformerStack.Count > 0) {
			for (int i = 0; i < curInformerStack.Count; i ++) {
				// The string is parsed again into currencyController's own enum, so curType must
				// be a member name there too.
				if (curInformerStack[i].curTYPE == (currencyController.CURTYPE)System.Enum.Parse(typeof(currencyController.CURTYPE),curType)) {
					// An informer already queued for this type only gets the new total, so a burst
					// of pickups shows one counting informer.
					curInformerStack[i].amount = _amount;
					isContains = true;
					break;
				}
			}
		}
		if (!isContains) {
			
			GameObject o = (GameObject)Instantiate(curr_res,new Vector3(Camera.main.transform.position.x-375,880,-9.6f),Quaternion.identity);
			o.layer=15;
			curInformerStack.Add(o.GetComponent<currencyController>());
			curInformerStack[curInformerStack.Count-1].INI(initAmount,_amount,curType);

			// A new informer is created at the run total before the pickup and counts to the new
			// total, then the drain coroutine is started.
			StartCoroutine(showCurrencyStack());
		}
		
	}
	/// <summary>
	/// Plays the queued informers one after another, always the first entry.
	/// </summary>
	IEnumerator showCurrencyStack(){



		// With more than one entry, an earlier call is taken to have started the draining loop
		// when the list held its first entry, so this call leaves the new informer to it.
		if (curInformerStack.Count > 1)
			yield break;

		
		// This method removes nothing itself, so the loop runs until other code empties the list.
		while (curInformerStack.Count>0) {
			yield return  StartCoroutine(curInformerStack[0].coShow());
		}
		
		
	}
	public void createGuiActionBar(){
		Transform myGui = GameObject.Find("!gui").transform;
		// Spell slots already held from an earlier level are copied aside, because the list is
		// cleared and refilled with fresh cells in the new GUI.
		if (gameState.Instance.inventory_spells.Count > 0) {
			
			List<btn_spellLoot> _tempList = new List<btn_spellLoot>();
			foreach(btn_spellLoot _item in gameState.Instance.inventory_spells){
				_tempList.Add(_item);
			}
			
			gameState.Instance.inventory_spells.Clear();
			// Builds a 2x2 grid 75 units apart in row order: (364,135), (439,135), (364,60),
			// (439,60).
			for (int y=0;y<2;y++){
				for (int i=0; i<2;i++){
					GameObject c = (GameObject)Instantiate(res.tempObjects["spell_inventoryCell"],new Vector3(364+i*(75),135-y*(75),30),Quaternion.identity);
					c.transform.parent=myGui;
					
					gameState.Instance.inventory_spells.Add(c.GetComponent<btn_spellLoot>());
				}
			}
			// Copies the saved slots onto the new cells by index, so the saved list must hold at
			// least as many entries as the four new cells.
			AddTempSpellsToInventory(_tempList);
		}else{
			
			for (int y=0;y<2;y++){
				for (int i=0; i<2;i++){
					GameObject c = (GameObject)Instantiate(res.tempObjects["spell_inventoryCell"],new Vector3(364+i*(75),135-y*(75),30),Quaternion.identity);
					c.transform.parent=myGui;
					
					gameState.Instance.inventory_spells.Add(c.GetComponent<btn_spellLoot>());
				}
			}
		}
		if (gameState.Instance.inventory_loot.Count > 0) {

			List<inv_loot> _tempList = new List<inv_loot>();
			foreach(inv_loot _item in gameState.Instance.inventory_loot){
				_tempList.Add(_item);
			}

			gameState.Instance.inventory_loot.Clear();
			// The loot grid uses the same 2x2 layout starting at x 512.
			for (int y=0;y<2;y++){
				for (int i=0; i<2;i++){
					GameObject c = (GameObject)Instantiate(res.tempObjects["loot_inventoryCell"],new Vector3(512+i*(75),135-y*(75),30),Quaternion.identity);
					c.transform.parent=myGui;
					
					gameState.Instance.inventory_loot.Add(c.GetComponent<inv_loot>());
				}
			}
			AddTempLootToInventory(_tempList);
		}
		else{
			
			for (int y=0;y<2;y++){
				for (int i=0; i<2;i++){
					GameObject c = (GameObject)Instantiate(res.tempObjects["loot_inventoryCell"],new Vector3(512+i*(75),135-y*(75),30),Quaternion.identity);
					c.transform.parent=myGui;
					
					gameState.Instance.inventory_loot.Add(c.GetComponent<inv_loot>());
				}
			}
		}

		// A weapon kept in gameState is put back in the new weapon slot.
		if (gameState.Instance._itemWeapon!=null)
			AddWeapon(gameState.Instance._itemWeapon);
		antidotPotions = myGui.Find("btn_potion_antidot").GetComponent<btn_potion>();
		antidotPotions.val = gameState.Instance.antidotBottles;
		
	}
	public void AddTempWeaponToInventory(btn_weaponLoot temp){
		btn_weaponLoot _item = GameObject.Find("!gui/inv_weapon").GetComponent<btn_weaponLoot>();

		_item.selfSprite.spriteId = _item.selfSprite.GetSpriteIdByName(temp._item.sprID);
		_item.state = btn_weaponLoot.STATE.filled;
		_item._item=temp._item;
		_item.amount=temp.amount;
		_item.INI();
	}
	/// <summary>
	/// Pairs new cell i with saved cell i and copies only the filled ones; the rest keep the state
	/// the new cells were created with.
	/// </summary>
	void AddTempSpellsToInventory(List<btn_spellLoot> _tempList){
		
		for (int i = 0; i< gameState.Instance.inventory_spells.Count;i++){
			btn_spellLoot _item = gameState.Instance.inventory_spells[i];

			if (_tempList[i].state == btn_baseLoot.STATE.filled){

				_item.selfSprite.spriteId = _item.selfSprite.GetSpriteIdByName(_tempList[i]._item.sprID);
				_item.state = btn_baseLoot.STATE.filled;
				_item._item=_tempList[i]._item;
				_item.amount=_tempList[i].amount;
			}
		}
	}
	/// <summary>
	/// Copies filled slots by position, shows their sprite and shows the counter only for
	/// consumables or items with durability above 1.
	/// </summary>
	void AddTempLootToInventory(List<inv_loot> _tempList){
		int i = 0;
		
		foreach (inv_loot _item in gameState.Instance.inventory_loot) {
			if (_tempList[i].state == btn_baseLoot.STATE.filled){
				_item.selfSprite.spriteId = _item.selfSprite.GetSpriteIdByName(_tempList[i]._item.sprID);
				_item.selfSprite.gameObject.active = true;
				if (_tempList[i]._item.quantity == item.QUANTITY.consumable || _tempList[i]._item.durability > 1)
					_item.numberText.gameObject.active = true;
				
				_item.state = btn_baseLoot.STATE.filled;
				_item.amount=_tempList[i].amount;
				_item._item=_tempList[i]._item;
				
			}
			i++;
		}
	}

	/// <summary>
	/// Upgrades at most one cell per call, the first closed one in list order.
	/// </summary>
	public void checkForUpgradeBarCells(){
		foreach (InventoryCell item in gameState.Instance.actionBarCells) {
			if (item.state == InventoryCell.STATE.closed){
				StartCoroutine(item.handleCell(InventoryCell.STATE.upgrade));
				break;
			}
				
		}
	}
	/// <summary>
	/// Returns the first cell in list order that is open or already holds the same item type, so an
	/// earlier open cell wins over a later matching one; null when none qualifies.
	/// </summary>
	public InventoryCell GetFreeCell(item_loot _item){
		foreach (InventoryCell item in gameState.Instance.actionBarCells){
			if (item.state == InventoryCell.STATE.opened){
				return item;
			}
			if (item.state == InventoryCell.STATE.filled && item._item.type == _item.type){
				return item;
			}
		}
		return null;
	}
	/// <summary>
	/// Loops for as long as the coroutine lives, raycasting taps against the action-bar layer only,
	/// and ignores taps while paused or while a click is being handled.
	/// </summary>
	public IEnumerator barTapUpdate(){
		
		Camera guiCam = GameObject.Find("mainCamera").GetComponent<Camera>();
		bool btnPressed=false;
		while (true) {
			if(Input.GetMouseButtonDown(0) && btnPressed == false && !dungeonManager.isGamePaused)
			{
				Ray ray=guiCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;	
				if(Physics.Raycast(ray,out hit,Mathf.Infinity,1<<dungeonManager.guiActionBarId)){
					// The cell index is the part after the first underscore in the collider name,
					// so a collider named cell_2 maps to actionBarCells[2].
					int cellID = System.Convert.ToInt32(hit.collider.name.Split('_')[1]);
					btnPressed = true;
					yield return StartCoroutine(gameState.Instance.actionBarCells[cellID].handleClick());
					btnPressed = false;
				}
			}

			yield return 0;
		}
	}


	/// <summary>
	/// Uses up one charge of the first filled slot of that type only; returns false and changes
	/// nothing when none is found.
	/// </summary>
	public bool useItemIfExists(item_loot.TYPE type){
		bool val = false;
		foreach (inv_loot _item in gameState.Instance.inventory_loot){
			if (_item.state == btn_baseLoot.STATE.filled && _item._item.type == type ){
				val = true;
				_item.amount-=1;
				break;
			}
		}
		return val;
	}
	/// <summary>
	/// Collects every filled item of the type in slot order; the list is empty when none match.
	/// </summary>
	public List<item_loot> returnItemIfExitstList(item_loot.TYPE type){
		List<item_loot> val = new List<item_loot>();
		foreach (inv_loot _item in gameState.Instance.inventory_loot){
			if (_item.state == btn_baseLoot.STATE.filled && _item._item.type == type ){
				val.Add(_item._item);
			}
		}
		return val;
	}
	public item_loot returnItemIfExitst(item_loot.TYPE type){
		item_loot val = null;
		foreach (inv_loot _item in gameState.Instance.inventory_loot){
			if (_item.state == btn_baseLoot.STATE.filled && _item._item.type == type ){
				val =_item._item;
				break;
			}
		}
		return val;
	}
	public bool IfItemExists(item_loot.TYPE type){
		bool val = false;
		foreach (inv_loot _item in gameState.Instance.inventory_loot){
			if (_item.state == btn_baseLoot.STATE.filled && _item._item.type == type ){
				val = true;
				break;
			}
		}
		return val;
	}
	/// <summary>
	/// Each matching item adds 2 plus one fifth of the dungeon number, rounded down and capped at
	/// 6; at dungeon 7 that is 2+1=3, so two items give 6, and the cap is reached from dungeon 20.
	/// </summary>
	public int stackItemEffect(item_loot.TYPE type){
		int val = 0;
		foreach (inv_loot _item in gameState.Instance.inventory_loot){
			if (_item.state == btn_baseLoot.STATE.filled && _item._item.type == type){
				val++;
			}
		}
		return val*Mathf.Clamp((2+Mathf.FloorToInt(gameState.Instance.tempDungeonNum*0.2f)),0,6);
	}
	/// <summary>
	/// Adds the damageValue of every filled agility item to initiativeChance, so each call adds
	/// them again.
	/// </summary>
	public void allSameItems(){
		foreach (inv_loot _item in gameState.Instance.inventory_loot){
			if (_item.state == btn_baseLoot.STATE.filled && _item._item.type == item_loot.TYPE.agil_type ){
				dungeonManager.use.initiativeChance += _item._item.damageValue;
			}
		}
	}

	/// <summary>
	/// Puts the item in the first open slot with charges equal to its durability and applies its
	/// bonus once, at pickup; with no open slot nothing happens.
	/// </summary>
	public void AddLoot(item_loot _item){
		foreach (inv_loot item in gameState.Instance.inventory_loot) {
			if (item.state == btn_baseLoot.STATE.opened){
				item.selfSprite.spriteId = item.selfSprite.GetSpriteIdByName(_item.sprID);
				item.state = btn_baseLoot.STATE.filled;
				item._item=_item;
				item.amount=_item.durability;
				
				use.StartCoroutine(item.flash());
				switch (_item.type) {
				case item_loot.TYPE.attack_type:
					dungeonManager.use.baseAt+=_item.damageValue;
					break;
				case item_loot.TYPE.armor_type:

					Messenger.CoBroadcast<int>(
						"armor_type",_item.damageValue);
					break;
				case item_loot.TYPE.agil_type:
					dungeonManager.use.initiativeChance+=_item.damageValue;
					break;
				case item_loot.TYPE.hmask_type:
					gameState.Instance.moodButton.moodVal ++;
					gameState.Instance.moodButton.minimumMood++;
					break;
				default:
					break;

				}
				break;
			}
		}
	}
	
	/// <summary>
	/// A scroll of a type already held only raises that slot's count; otherwise it takes the first
	/// open slot, and with none it is dropped.
	/// </summary>
	public void AddScrolls(item_loot _item){

		foreach (btn_spellLoot item in gameState.Instance.inventory_spells){
			if (item.state == btn_spellLoot.STATE.filled && item._item.type == _item.type){
				item.amount++;
				return;
			}
		}
		foreach (btn_spellLoot item in gameState.Instance.inventory_spells){
			if (item.state == btn_spellLoot.STATE.opened){
				item.selfSprite.spriteId = item.selfSprite.GetSpriteIdByName(_item.sprID);
				item.state = btn_baseLoot.STATE.filled;
				item._item=_item;	
				item.amount=_item.durability;
				use.StartCoroutine(item.flash());

				break;
			}
		}
	}
	public void AddWeapon(item_loot _item){
		btn_weaponLoot _itemWeapon = GameObject.Find("!gui/inv_weapon").GetComponent<btn_weaponLoot>();

		// The item is also stored in gameState, so createGuiActionBar can restore it after the GUI
		// is rebuilt.
		gameState.Instance._itemWeapon = _item;
		_itemWeapon.state = btn_baseLoot.STATE.filled;
		_itemWeapon.selfSprite.spriteId =_itemWeapon.selfSprite.GetSpriteIdByName(_item.sprID);
		_itemWeapon._item=_item;
		use.StartCoroutine(_itemWeapon.flash());
		_itemWeapon.INI();

	}
	
	/// <summary>
	/// The achievement count rises for every pickup before it is sent on by loot type; a type other
	/// than scroll, weapon or loot is counted but not stored.
	/// </summary>
	public void AddLootToInventory(item_loot _item){
		achieveState.Instance.loot ++;
		if (_item.loot_type == item.LOOT_TYPE.scroll)
			AddScrolls(_item);
		else  if (_item.loot_type == item.LOOT_TYPE.weapon)
			AddWeapon(_item);
		else if (_item.loot_type ==  item.LOOT_TYPE.loot)
			AddLoot(_item);
	}
}
