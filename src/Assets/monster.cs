/*
 * Runs one dungeon enemy. ini rolls its health and attack from baseHP, the serialized _at and the
 * dungeon number, and builds the stats panel; _monsterEvents then applies the effects that fire
 * when it is revealed: spikes, hero skills, elite buffs and the description. Health and attack sit
 * behind the hp and attRate properties, whose setters refresh the on-screen text, and the hp
 * setter also plays hurt feedback and starts DestroySelf at zero. calcAtt recomputes attRate
 * whenever baseAttack or the buff and debuff counters change. Stun, freeze and poison are
 * coroutines that count monster turns through stepsMade, which makeMove advances; they share the
 * globalMagicAffect flag so only one runs at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public delegate IEnumerator monsterDelegate();
[System.Serializable]
public delegate void monsterEventDelegate();
public class monster : baseObject {
    /// <summary>
    /// Position recorded at the end of ini and ChangePosition.
    /// </summary>
    public Vector3 temp_pos = new Vector3(0,0,0);
    /// <summary>
    /// Monsters whose _splash flash checkBlockingMonsters plays; a null list is tolerated.
    /// </summary>
    public List<monster> blockingMonsters = new List<monster>();
    public bool isElite;
    private int   _baseAttack;
    private int   _attackBuffs;
    private int   _attackDebufs;
    /// <summary>
    /// Read by the isPerished setter: a value of 0 or 1 at death marks the kill as a one-shot in
    /// dungeonManager.
    /// </summary>
    public int    attemps;
    /// <summary>
    /// Setting this runs calcAtt, so attRate is recomputed immediately from the new base.
    /// </summary>
    public  int baseAttack
    {
        get
        {
            return _baseAttack;
        }
        set
        {
            _baseAttack = value;
            calcAtt();
        }
    }
    public int attackBuffs
    {
        get
        {
            return _attackBuffs;
        }
        // The difference is shown as floating text only on opened tiles. The colour rule is green
        // while any buff remains: for example 2 to 1 shows "- 1", turns white, then turns green
        // again because 1 is not zero. attRate is recomputed at the end.
        set
        {
            if(_attackBuffs < value)
            {
                if(parentTile.opened)
                    guiController.use.createLootInfo(value - _attackBuffs,"swords",selfTransform.position,"+ ");
                aT.color = new Color(0.23529412f,1f,0f,1f);
            }
            else if(_attackBuffs > value)
            {
                if(parentTile.opened)
                    guiController.use.createLootInfo(_attackBuffs - value,"swords",selfTransform.position,"- ");
                aT.color = new Color(1f,1f,1f,1f);
            }

            _attackBuffs = value;

            if(_attackBuffs != 0)
            {
                aT.color = new Color(0.23529412f,1f,0f,1f);
            }

            calcAtt();

        }
    }
    public int attackDebufs
    {
        get
        {
            return _attackDebufs;
        }
        // Mirrors attackBuffs with the signs swapped: an increase shows "- n" and a decrease shows
        // "+ n". The text turns orange whenever the new value is non-zero.
        set
        {
            if(_attackDebufs < value)
            {
                if(parentTile.opened)
                    guiController.use.createLootInfo(value - _attackDebufs,"swords",selfTransform.position,"- ");
                aT.color = new Color(1f,0.28235295f,0f,1f);
            }
            else if(_attackDebufs > value)
            {
                if(parentTile.opened)
                    guiController.use.createLootInfo(attackDebufs - value,"swords",selfTransform.position,"+ ");
                aT.color = new Color(1f,1f,1f,1f);
            }
            if(value != 0)
            {
                aT.color = new Color(1f,0.28235295f,0f,1f);
            }
            _attackDebufs = value;
            calcAtt();
        }
    }
    /// <summary>
    /// Set by Stuned and Freeze; while true, CheckCells does not block the neighbouring tiles.
    /// </summary>
    public bool   dizzed;
    public GameObject descPic;
    public string descID;
    /// <summary>
    /// Index into gameState.Instance.monsterDescriptionCheck; _monsterEvents shows the description
    /// once for that index.
    /// </summary>
    public int    numDescID;
    public bool   isDiscovered;
    /// <summary>
    /// Cached transform, assigned in Awake and again in ini.
    /// </summary>
    public Transform selfTransform;
    public bool isAttacking;
    public enum WEAPONTYPE
    {
	melee = 0,
	ranged = 1,
    }
    public enum ABILITIES
    {
	none = 0,
	magicResistance = 1,
    }
    public enum MONSTERNAME
    {
	none = 0,
	black_knight = 1,
	golemStone = 2,
	zombieCow = 3,
	sheep = 4,
	boss = 5,
	spirit = 6,
    mushroom = 7,
    }
    public enum MONSTERTYPE
    {
	live = 0,
	undead = 1,
	demon = 2,
    }
    public enum SIDE
    {
	right = 0,
	left = 1,
    }
    public enum ANIMTYPE
    {
	_Idle = 0,
	_Attack = 1,
	_Hurt = 2,
	_Parish = 3,
    }
    public enum TARGET
    {
	hero = 0,
	shield = 1,
    }
	
    /// <summary>
    /// Ranged monsters call passibleHandler on their tile when they die in DestroySelf.
    /// </summary>
    public WEAPONTYPE  weaponType;
    public ABILITIES   abilities;
    public MONSTERNAME monsterName;
    /// <summary>
    /// Chooses what Attack hits. switchTarget changes it through the "switchTarget" message, and
    /// arena monsters always hit the hero.
    /// </summary>
    public TARGET      target;
    public MONSTERTYPE mType;
    public int         cellID;
    public bool        isWeaken;
    public GameObject targetPrefab;
    public string      prefixID;
    public bool        isBoss;
    public string      classAttackFxID;
    public bool        magicSoundBool;
    public bool        heroInvisible;
    public bool        isFreezed;
    public bool        isArena;
    public bool        wasBoss;
    public bool        hasKey;
    public bool        paralized;
    public bool        meleeAttacked;
    /// <summary>
    /// Attack value rolled in ini. Polymorph does not reuse it; checkPlayerArmor resets attRate
    /// from it.
    /// </summary>
    public int cashedAT;
    public string[] hitSoundIDS = new string[2];
    public string[] attackSound = new string[2];
    /// <summary>
    /// Latches the zombie cow's one-time attack doubling in the hp setter.
    /// </summary>
    private bool isBerseker;

    /// <summary>
    /// Health after the ini roll, tripled by makeElite. It is the reference for the zombie cow's
    /// one-third threshold.
    /// </summary>
    public int cashedHP;
    public int baseHP;
    public int baseInitiative;
    public tk2dSprite hpSprite;
    protected int _hp;
    /// <summary>
    /// Serialized starting attack. ini reads it as the base for the roll and then overwrites it
    /// with the rolled value.
    /// </summary>
    [SerializeField] protected int _at;
    /// <summary>
    /// Shared guard for Stuned, Poisoned and Freeze: each exits at once if it is set, and clears it
    /// when finished.
    /// </summary>
    public bool globalMagicAffect;
    /// <summary>
    /// Stops a second blink from starting while one is still waiting.
    /// </summary>
    protected bool isBlinking;
    /// <summary>
    /// The resting tint set by changeColor; blinks return the sprites to it.
    /// </summary>
    protected Color blinkColor = new Color(0,0,0,1);
    public bool splashing;
    /// <summary>
    /// Setting this to any value also flags a one-shot kill when attemps is 0 or 1.
    /// </summary>
    public bool isPerished
    {
	get
	{
	    return _isPerished;
	}
	set
	{
	    _isPerished = value;
	    if(attemps <= 1)
	    {
		dungeonManager.use.isOneShot = true;
	    }
	}
    }
    bool _isPerished;
    private int _freezeSteps;
    private int _poisonSteps;
    /// <summary>
    /// Clamped to 0..9999 on every write, so it never goes negative.
    /// </summary>
    public int freezeSteps
    {
        get
        {
            return _freezeSteps;
        }
        set
        {
            _freezeSteps = Mathf.Clamp(value,0,9999);
        }
    }
    public int poisonSteps
    {
        get
        {
            return _poisonSteps;
        }
        set
        {
            _poisonSteps = Mathf.Clamp(value,0,9999);
        }
    }
    /// <summary>
    /// Any write runs through a clamp: mushrooms may reach 0, all other monsters keep at least 1,
    /// and 999 is the cap. The attack label is updated on every set.
    /// </summary>
    public int attRate
    {
        get
        {

          return _at;
        }
        set
        {
          _at = value;
          if(monsterName == MONSTERNAME.mushroom)
               _at = Mathf.Clamp(value, 0, 999);
          else
              _at = Mathf.Clamp(value, 1, 999);
          aT.text = _at.ToString();
          aT.Commit();
        }
    }

    public int hp
    {
        get
        {
            return _hp;
        }
        // On a zombie cow, falling to a third of cashedHP doubles attRate once. For example, with
        // cashedHP 10 the threshold is 3, so reaching 3 or less turns attack 4 into 8. The value
        // is then clamped to 0..9999.
        set
        {
            _hp = value;

            if (monsterName == MONSTERNAME.zombieCow && _hp <= Mathf.CeilToInt(cashedHP / 3) && !isBerseker)
            {
                Instantiate(res.fxs["fx_berseker"], new Vector3(transform.position.x, transform.position.y, -9), Quaternion.identity);
                attRate += attRate;
                isBerseker = true;
            }


        _hp = Mathf.Clamp(_hp,0,9999);
        
        // At zero the hurt feedback still plays. There is a mood bonus on a roll of 0–3 out of
        // 0–100, which is 4 of 101 outcomes, and DestroySelf starts.
        if(_hp <= 0)
        {
            if(Random.Range(0,101) < 4)
            {
                guiController.use.createLootInfo(1,"mood",gameObject.transform.position,"+ ");
                gameState.Instance.moodButton.moodVal++;
            }
            PlayAnim(ANIMTYPE._Hurt);
            if(magicSoundBool)
                gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[hitSoundIDS[Random.Range(0,hitSoundIDS.Length)]]));
            StartCoroutine(_splash());
            StartCoroutine(DestroySelf());
        }
        else
        {
	    PlayAnim(ANIMTYPE._Hurt);
            if(magicSoundBool)
                gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[hitSoundIDS[Random.Range(0,hitSoundIDS.Length)]]));
            // The flash is started only while the object is active, since coroutines cannot run on
            // an inactive object.
            if(gameObject.active)
                StartCoroutine(_splash());
            if(hpT != null)
            {
                hpT.text = _hp + string.Empty;
                hpT.Commit();
            }
        }
        }
    }
    public void turn(SIDE _side)
    {
	// mStats is detached while the scale is mirrored so the stats panel is not flipped with the
	// body, then reattached. The z scale of -40.5 is kept on both sides.
	if(_side == SIDE.right)
	{
	    mStats.parent = null;
	    transform.localScale = new Vector3(1,1,-40.5f);
	    mStats.parent = transform;
	}
	else if(_side == SIDE.left)
	{
	    mStats.parent = null;
	    transform.localScale = new Vector3(-1,1,-40.5f);
	    mStats.parent = transform;
	}
    }
    /// <summary>
    /// Empty handler added in Awake so monsterStepEvent always has a subscriber when makeMove
    /// invokes it.
    /// </summary>
    public void nullWrapper()
    {
    }
    public void freezeWrapper()
    {
	StartCoroutine(Freeze());
    }
    public void poisonWrapper()
    {
	StartCoroutine(Poisoned());
    }
	
    /// <summary>
    /// Advances the turn counter that the status coroutines wait on. stepVal drops by 1 each call,
    /// since Mathf.Clamp(1,0,999) is 1, which gives the countdown those coroutines display.
    /// </summary>
    public virtual void makeMove()
    {
	stepsMade++;
	stepVal -= Mathf.Clamp(1,0,999);
	monsterStepEvent();
    }
    /// <summary>
    /// Countdown shown over a stunned, frozen or poisoned monster; each effect resets it and
    /// makeMove decrements it.
    /// </summary>
    private int stepVal = 3;
    /// <summary>
    /// Subscribed to monsterStepEvent while Poisoned runs, so it deals damage once per makeMove.
    /// The damage is 1 plus a tenth of the dungeon number, rounded down: dungeon 25 gives 1 + 2 =
    /// 3.
    /// </summary>
    public void poison()
    {
	int _tempHP = 1 + Mathf.FloorToInt(0.1f * gameState.Instance.tempDungeonNum);
	hp -= _tempHP;
	gameState.Instance.StartCoroutine(guiController.use.showDamage(transform.position,_tempHP));
    }
    public void checkBlockingMonsters()
    {
	if(blockingMonsters == null)
	    return;
	foreach(monster _m in blockingMonsters)
	{
	    dungeonManager.use.StartCoroutine(_m._splash());
	}
    }
    /// <summary>
    /// The crown shows for bosses and elites, but arena monsters always hide it, because the arena
    /// check runs last.
    /// </summary>
    public void checkIconState()
    {
	iconCrown.gameObject.active = false;
	if(isBoss)
	    iconCrown.gameObject.active = true;
	else if(isElite)
	    iconCrown.gameObject.active = true;
	if(isArena)
	    iconCrown.gameObject.active = false;
    }
    /// <summary>
    /// Runs when the monster comes into play. It first starts monsterEvent, whose multicast
    /// invocation returns the iterator of the last subscriber. It then applies spike damage and the
    /// assassin and alchemist skill procs, shows the description the first time for non-sheep, runs
    /// elite actions, and ends with calcAtt so attack reflects current armor and buffs.
    /// </summary>
    public virtual void _monsterEvents()
    {
	StartCoroutine(monsterEvent());
	checkIconState();
	GetSpikeDamage();
	GetAssassinDurtyPunch();
    GetAlchemistPoison();
	if(monsterName != MONSTERNAME.sheep && !gameState.Instance.monsterDescriptionCheck[numDescID])
	    gameState.Instance.showDescription(numDescID,descID,descPic);
	monsterActions();
	calcAtt();
    }
	
    /// <summary>
    /// Lowers attRate by one; the attRate clamp keeps non-mushrooms at 1 or more.
    /// </summary>
    public void disarm()
    {
        guiController.use.StartCoroutine(guiController.use.showTextSplash(transform.position,"Disarmed!"));
        attRate--;
        guiController.use.createLootInfo(1,"swords",selfTransform.position, "- ");
        aT.color = new Color(1f,0.28235295f,0f,1f);
        aT.Commit();
    }

    /// <summary>
    /// Sums armor damageValue from filled action-bar cells. When that sum is non-zero, attack is
    /// reset to the rolled cashedAT and reduced by it.
    /// </summary>
    private void checkPlayerArmor()
    {
        int _damage = 0;

        foreach(InventoryCell _c in gameState.Instance.actionBarCells)
        {
            if(_c.state == InventoryCell.STATE.filled)
                if(_c._item.type == item_loot.TYPE.armor_type)
                    _damage+=_c._item.damageValue;
        }

		if(_damage == 0)
			return;

        attRate = cashedAT;

        attRate-=_damage;

        guiController.use.createLootInfo(_damage,"swords",selfTransform.position, "- ");

        aT.color = new Color(1f,0.28235295f,0f,1f);
        aT.Commit();
    }

    /// <summary>
    /// The armor reduction comes from filled armor items in inventory_loot. Floating text appears
    /// only on opened tiles, and debuffs take display precedence over buffs. Example: base 5, armor
    /// 3, buffs 1, debuffs 0 gives 3; base 2 with armor 4 gives -2, which the attRate setter raises
    /// to 1 (0 for mushrooms).
    /// </summary>
    public void calcAtt()
    {
        int _damage = 0;


        foreach(inv_loot _c in gameState.Instance.inventory_loot)
        {
            if(_c.state == btn_baseLoot.STATE.filled)
                if(_c._item.type == item_loot.TYPE.armor_type)
                    _damage+=_c._item.damageValue;
        }
			
		if(_damage != 0)
		{
            if(parentTile.opened)
                guiController.use.createLootInfo(_damage,"swords",selfTransform.position, "- ");
            aT.color = new Color(1f,0.28235295f,0f,1f);
		}
        if(attackDebufs != 0)
        {
            if(parentTile.opened)
                guiController.use.createLootInfo(attackDebufs,"swords",selfTransform.position, "- ");
        }
        else if(attackBuffs != 0)
        {
            if(parentTile.opened)
                guiController.use.createLootInfo(attackBuffs,"swords",selfTransform.position, "+ ");
        }
        attRate = baseAttack -_damage + attackBuffs - attackDebufs;
    }

    /// <summary>
    /// An elite costs one mood and raises attackBuffs on every non-elite, non-boss monster in
    /// allMobs; AddLoot undoes this when the elite dies. A berserk effect spawns over each active
    /// mob.
    /// </summary>
    public virtual void monsterActions()
    {

        if(isElite)
        {
            guiController.use.createLootInfo(1,"badMood",gameObject.transform.position,"- ");
            gameState.Instance.moodButton.moodVal--;
            foreach(monster _m in dungeonManager.use.allMobs)
            {
                if(_m != null && !_m.isElite && !_m.isBoss)
                    _m.attackBuffs ++;
            }
            foreach(monster _m in dungeonManager.use.activeMobs.Values)
            {
                Instantiate(res.fxs["fx_berseker"], new Vector3(_m.transform.position.x,_m.transform.position.y,-7), Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Alchemist-only proc: a roll of 0..99 at or below the skill2 chance starts Poisoned, which is
    /// itself skipped if another effect holds globalMagicAffect.
    /// </summary>
    public void GetAlchemistPoison()
    {
        if(gameState.Instance.heroType != gameState.HEROTYPE_ENUM.alchemist)
            return;

        System.Random random = new System.Random();
        int _num = random.Next(0,100);
        if(_num <= gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill2ID].chance)
            StartCoroutine(Poisoned());
    }

    /// <summary>
    /// Assassin-only. Rolls above 35 return at once, so the skill acts on at most 36 of 100 rolls.
    /// A roll at or below the skill3 chance also stuns for one turn. Damage is that skill's val as
    /// a percentage of current hp, rounded up: hp 20 at val 15 takes 3.
    /// </summary>
    public void GetAssassinDurtyPunch()
    {
        if(gameState.Instance.heroType != gameState.HEROTYPE_ENUM.assassin)
            return;
        
        System.Random random = new System.Random();
        int _num = random.Next(0,100);

        if(_num > 35)
            return;


        if(_num <= gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill3ID].chance)
            StartCoroutine(Stuned(1));
        int _damage = 0;
        _damage = Mathf.CeilToInt(hp * (gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill3ID].val * 0.01f));

        hp -= _damage;
        StartCoroutine(gameState.Instance.hScript.PlayAnim(hero.ANIMTYPE._Attack));

        StartCoroutine(dungeonManager.use.performFx(new Vector3(transform.position.x,transform.position.y-15,-8),"spell&attack_anims", "melee_attack1_fx", 0.1f));
        StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0,attackSound.Length)]]));
        battleManager.use.StartCoroutine(guiController.use.showDamage(new Vector3(transform.position.x,transform.position.y - 40,transform.position.z),_damage));
    }

    /// <summary>
    /// Adds the damageValue of every spikes item the hero holds and applies it as a single hit when
    /// the monster comes into play; with no spikes nothing happens.
    /// </summary>
    public void GetSpikeDamage()
    {
        List<item_loot> _temp = guiController.use.returnItemIfExitstList(item_loot.TYPE.spikes_type);
        
        if(_temp.Count == 0)
            return;
        
        int spikesVal = 0;
        for(int i = 0; i < _temp.Count; i ++)
        {     
            spikesVal+=_temp[i].damageValue;
        }


        hp-=spikesVal;
        
        StartCoroutine(dungeonManager.use.performFx(new Vector3(transform.position.x,transform.position.y-15,-8),"spell&attack_anims", "melee_attack1_fx", 0.1f));
        StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0,attackSound.Length)]]));

        battleManager.use.StartCoroutine(guiController.use.showDamage(new Vector3(transform.position.x,transform.position.y - 40,transform.position.z),spikesVal));
    }

    public virtual IEnumerator nullEvent()
    {
        yield return 0;
    }
    public int stepsMade;
    public event monsterEventDelegate monsterStepEvent;
    public event monsterDelegate monsterEvent;

    public System.Action monster_stateActions;
    /// <summary>
    /// Subscribes the empty handler before anything can call makeMove, so invoking monsterStepEvent
    /// is never null.
    /// </summary>
    public override void Awake()
    {
        monsterStepEvent += new monsterEventDelegate(nullWrapper);
        selfTransform = transform;
    }

    public List<cellTile> blockedArea = new List<cellTile>();
    public List<tk2dBaseSprite> mobSprites = new List<tk2dBaseSprite>();
    public List<GameObject> markPrefabs = new List<GameObject>();

    /// <summary>
    /// Collects the tintable sprites and sets hurt and attack animations to 4x speed;
    /// hitAnimationHandle and attackAnimationHandle divide the clip length by the same 4.
    /// </summary>
    public virtual void Start()
    {
	monster_stateActions = nullWrapper;
	AddSprites(gameObject);
	magicSoundBool = true;
	animation[prefixID + "_Hurt"].speed = 4;
	animation[prefixID + "_Attack"].speed = 4;
    }
    /// <summary>
    /// Only one blink runs at a time, and none run after death. The sprites keep col when it ends;
    /// the caller restores blinkColor.
    /// </summary>
    protected IEnumerator blink(Color col, float t)
    {
	
	
	if(isBlinking)
	    yield break;
	if(isPerished)
	    yield break;
	isBlinking = true;
	for(int i = 0; i < mobSprites.Count; i ++)
	{
	    mobSprites[i].color = col;
	}
	yield return new WaitForSeconds(t);
	isBlinking = false;
    }
    /// <summary>
    /// Flashes grey for 0.1 s, then returns to blinkColor. splashing stays true throughout so
    /// DestroySelf waits for the flash to finish. The isBlinking guard lets only one of the
    /// per-sprite blink calls actually run.
    /// </summary>
    public IEnumerator _splash()
    {
	if(this == null)
	    yield break;
	if(gameObject == null)
	    yield break;
	splashing = true;
	for(int i = 0; i < mobSprites.Count; i ++)
	{
	    StartCoroutine(blink(new Color(0.7f,0.7f,0.7f,1),0.1f));
	}
	yield return new WaitForSeconds(0.1f);
	for(int i = 0; i < mobSprites.Count; i ++)
	{
	    StartCoroutine(blink(blinkColor,0.1f));
	}
	yield return new WaitForSeconds(0.12f);
	splashing = false;
    }
	
	/// <summary>
	/// Recursively gathers every tk2dBaseSprite below g, skipping the "shadow" and "enemyStats"
	/// subtrees so tints never reach the shadow or the stats panel.
	/// </summary>
	private void AddSprites(GameObject g)
	{
		foreach(Transform child in g.transform)
		{
			if(child.gameObject.name != "shadow" && child.gameObject.name != "enemyStats")
            {
				if(child.gameObject.GetComponent<tk2dBaseSprite>())
				{
					mobSprites.Add(child.gameObject.GetComponent<tk2dBaseSprite>());
				}
				AddSprites(child.gameObject);
			}
		}
	}
	/// <summary>
	/// Sets the shadow's z to one less than the tile's z at cellID; monsters without a "shadow"
	/// child are ignored.
	/// </summary>
	public void ShadowHandler(int cellID)
	{
		if(!transform.Find("shadow"))
			return;
        Transform shadow_transform = transform.Find("shadow");
		shadow_transform.position = new Vector3(shadow_transform.position.x,shadow_transform.position.y,dungeonManager.use.TileList[cellID].selfObject.transform.position.z -1);
	}

	/// <summary>
	/// Triples the rolled health and sets the current value directly on _hp, so the hp setter's
	/// hurt effects and death check do not run.
	/// </summary>
	public void makeElite()
	{
		isElite = true;
		iconCrown.spriteId = iconCrown.GetSpriteIdByName("icon_elite");
		cashedHP*=3;
		_hp = cashedHP;
		hpT.text = _hp + string.Empty;
		hpT.Commit();
	}
	
    public tk2dTextMesh hpT;
    public tk2dTextMesh aT;
    public tk2dSprite iconCrown;
    public Transform mStats;
	
    /// <summary>
    /// Points to whichever monster ran ini most recently.
    /// </summary>
    public static monster use;
    /// <summary>
    /// Must run after instantiation and before _monsterEvents: it creates the stats panel that hpT,
    /// aT, iconCrown and mStats point into, and adds nullEvent so monsterEvent has a subscriber.
    /// </summary>
    public virtual void ini(int cellID)
    {
        monsterEvent+= new monsterDelegate(nullEvent);
        GameObject _stats = Instantiate(dungeonGenerator.use.enemyStatsPrefab,new Vector3(0,0,0),Quaternion.identity)as GameObject;
        _stats.name = "enemyStats";
        _stats.transform.parent = gameObject.transform;
        _stats.transform.localPosition = new Vector3(33,-28,0);
        _stats.transform.position = new Vector3(_stats.transform.position.x,_stats.transform.position.y,-8);
        hpSprite = _stats.GetComponent<tk2dSprite>();
        hpT = transform.Find("enemyStats/hText").GetComponent<tk2dTextMesh>();
        aT = transform.Find("enemyStats/attack").GetComponent<tk2dTextMesh>();
        iconCrown = transform.Find("enemyStats/mobType").GetComponent<tk2dSprite>();
        mStats = _stats.transform;
	Messenger.AddListener<TARGET,GameObject>("switchTarget", switchTarget);
	Vector2 _vector = new Vector2(0.5f,1.25f);
	Vector2 _vectorAt = new Vector2(0.5f,1f);
	// The roll ranges widen with the dungeon number. At dungeon 0 health rolls between 0.5x and
	// 1.25x and attack between 0.5x and 1x of their base.
	_vector = _vector + new Vector2(gameState.Instance.tempDungeonNum / 50, gameState.Instance.tempDungeonNum / 10);
	_vectorAt = _vectorAt + new Vector2(gameState.Instance.tempDungeonNum / 175, gameState.Instance.tempDungeonNum / 75);
	
        gameObject.tag = "enemy";
        use = this;
        this.cellID = cellID;
	
	// Health example at dungeon 0 with baseHP 10: the base is 10, and the integer Random.Range(5,
	// 12) excludes its maximum, giving 5..11. Bosses then multiply this by 6.
	int _hp = Mathf.FloorToInt(baseHP + gameState.Instance.tempDungeonNum * 0.1f);
	_hp = Random.Range(Mathf.CeilToInt(_hp * _vector.x),Mathf.FloorToInt(_hp * _vector.y));
	
	int _at = Mathf.FloorToInt(this._at + gameState.Instance.tempDungeonNum * 0.1f);
	if(isBoss)
	{
		iconCrown.spriteId = iconCrown.GetSpriteIdByName("icon_boss");
		_hp *= 6;
	}
	// Assigning through the property also plays the hurt feedback and updates the label. cashedHP
	// is copied from the result afterwards.
	hp = _hp;
	cashedHP = hp;
	// Attack example with _at 4 at dungeon 0: a float roll between 2 and 4, rounded down and
	// clamped to 1..999.
	_at = Mathf.Clamp(Mathf.FloorToInt(Random.Range(_at * _vectorAt.x,_at * _vectorAt.y)),1,999);
	this._at = _at;
	cashedAT = this._at;
	// Setting baseAttack runs calcAtt, so attRate becomes the rolled value adjusted by armor and
	// buffs before the label is written.
	baseAttack = cashedAT;
        aT.text = attRate + "";
        aT.Commit();
        temp_pos = transform.position;
        selfTransform = transform;

	// Mushrooms are forced to zero attack after the roll; calcAtt runs again through baseAttack.
	if(monsterName == MONSTERNAME.mushroom)
	{
		this._at = 0;
		cashedAT = 0;
		baseAttack = 0;
	}
    }
	
    /// <summary>
    /// Replaces this monster with a sheep on the same tile. The sheep's ini rolls fresh stats,
    /// which are then overridden with half of this monster's: hp 9 becomes 4, and attRate 1 gives
    /// 0, clamped to 1. The activeMobs entry is removed before it is re-added so Add does not meet
    /// an existing key. The key, boss origin and elite flag carry over, and this object is
    /// destroyed at the end.
    /// </summary>
    public void Polymorph()
    {	
		GameObject _prefab = null;
		_prefab = res.enemies["sheep"];	
		dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,-8),Quaternion.identity);
		GameObject _instance = Instantiate(_prefab,new Vector3(transform.position.x,transform.position.y,50 + parentTile.row * 2),Quaternion.identity)as GameObject;	
		_instance.GetComponent<baseObject>().parentTile = parentTile;
		_instance.name = "mMan_ " + parentTile.id;	
		monster _script = _instance.GetComponent<monster>();
		_script.ini(parentTile.id);
		dungeonManager.use.activeMobs.Remove(parentTile.id);
		dungeonManager.use.activeMobs.Add(parentTile.id,_script);
	
		_script.parentTile = parentTile;
		_script.parentTile._contains = cellTile.CONTAINS.monster;
		_script.parentTile.filled = true;
		_script.parentTile.container = _instance;
		_script.parentTile.bsObjScript = _instance.GetComponent<baseObject>();
		_script.cashedHP = Mathf.RoundToInt(hp / 2);
		_script.attRate  = Mathf.RoundToInt(Mathf.Clamp(attRate / 2,1,9999));
		_script.hp = Mathf.RoundToInt(Mathf.Clamp(hp / 2,1,9999));
		_script.hasKey = hasKey;
	
		_script.monsterName = MONSTERNAME.sheep;
		if(monsterName == MONSTERNAME.boss)
		    _script.wasBoss = true;
		// The old monster's blocked tiles and warning marks are released, because the sheep's
		// marks are not added here.
		foreach(cellTile _c in blockedArea)
		{
	    	_c.deblockedFunc();
		}
		for(int i =0; i < markPrefabs.Count; i ++)
		{
        	    gameState.Instance.StartCoroutine(tween.use.ScaleObject(markPrefabs[i],0,0.1f,tween.OBJSTATE.Destroy));
		}
		_script.ShadowHandler(_script.parentTile.id);
		_script.parentTile.canPass = false;
	
		_script._monsterEvents();
		_script.isElite = isElite;
		Destroy(gameObject);
    }

    /// <summary>
    /// Moves the monster to cell. The old tile is freed and queued in openTilesList, and the new
    /// tile is filled and blocked. activeMobs is re-keyed from the old tile id to cell.id, so
    /// cell.id must not already be a key there, or Add throws.
    /// </summary>
    public void ChangePosition(cellTile cell)
    {
	playerManager.use.openTilesList.Add(parentTile);
	foreach(cellTile _c in blockedArea)
	{
	    _c.deblockedFunc();
	}
	for(int i =0; i < markPrefabs.Count; i ++)
	{
            gameState.Instance.StartCoroutine(tween.use.ScaleObject(markPrefabs[i],0,0.1f,tween.OBJSTATE.Destroy));
	}
	// Cleared so the next CheckCells or deblock does not tween marks that are already being
	// destroyed.
	markPrefabs.Clear();
	parentTile.openedFromAmbush = true;
	parentTile.passibleHandlerArcherException();
	Vector3 _pos = cell.selfObject.transform.position;
	gameObject.transform.position = new Vector3(_pos.x,_pos.y,50 + parentTile.row * 2);
	parentTile._contains = cellTile.CONTAINS.nothing;
	parentTile.container = null;
	parentTile.bsObjScript = null;
	parentTile.filled = false;
	cell.filled = true;
	cell._contains = cellTile.CONTAINS.monster;
	cell.bsObjScript = GetComponent<baseObject>();
    
	dungeonManager.use.activeMobs.Remove(parentTile.id);
	dungeonManager.use.activeMobs.Add(cell.id,this);
	cellID = cell.id;
    
	gameObject.name = "mMan_ " + cellID;
	parentTile = cell;
	
	parentTile.container = gameObject;
	parentTile.monsterBlock();
	
	temp_pos = transform.position;
    }
    /// <summary>
    /// Stuns for _amount monster turns. With stepsMade 4 and _amount 1, val is 5; one makeMove
    /// makes stepsMade 5 and stepVal 0, ending the loop. While stunned the monster is frozen, its
    /// animation is stopped and its neighbouring tiles are released. It ends early on death, then
    /// shakes and restores colour, animation and flags.
    /// </summary>
    public IEnumerator Stuned(int _amount)
    {
	
	if(globalMagicAffect)
	    yield break;
	globalMagicAffect = true;
	// Waits one frame after taking the guard before applying the effect.
	yield return 0;
	int val = stepsMade + _amount;
	stepVal = _amount;
	paralized = true;
	
	dizzed = true;
	isFreezed = true;
	changeColor(new Color(160f/255,0,0,1));
	animation.Stop();
	
	foreach(cellTile _c in blockedArea)
	{
	    _c.deblockedFunc();
	}
	for(int i =0; i < markPrefabs.Count; i ++)
	{
	    if(markPrefabs[i] != null)
		dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[i],0,0.1f,tween.OBJSTATE.Destroy));
	}
	markPrefabs.Clear();
	dungeonManager.use.checkMobs(this);
	GameObject textObj = Instantiate(dungeonManager.use.textPrefab,new Vector3(gameObject.transform.position.x - 25,gameObject.transform.position.y + 25, -8),Quaternion.identity)as GameObject;
	textObj.layer = dungeonManager.guiLayerId;
	textObj.transform.parent = transform;
	tk2dTextMesh txt = textObj.GetComponent<tk2dTextMesh>();
	txt.scale = new Vector3(0.8f,0.8f,0.8f);
	// Loop exits only when stepsMade equals val exactly, or on death; the label shows the
	// remaining stepVal each frame.
	while(val != stepsMade)
	{
	    txt.text = stepVal + "";
	    txt.Commit();
	    if(isPerished)
			break;
	    yield return 0;
	}
	yield return new WaitForSeconds(0.15f);
	txt.text = stepVal + "";
	txt.Commit();
	yield return StartCoroutine(shake());
	Destroy(textObj);
	animation.Play();
	changeColor(new Color(0,0,0,1));
	paralized = false;
	
	isFreezed = false;
	globalMagicAffect = false;
    }
    /// <summary>
    /// Poisons for three monster turns. poison is added to monsterStepEvent so each makeMove deals
    /// damage, and removed once stepsMade reaches the target or the monster dies. The monster is
    /// not paralysed, so it keeps blocking and animating.
    /// </summary>
    public IEnumerator Poisoned()
    {
	if(globalMagicAffect)
	    yield break;
	globalMagicAffect = true;
	yield return 0;
	monsterStepEvent += new monsterEventDelegate(poison);
	int val = stepsMade + 3;
	stepVal = 3;
	changeColor(new Color(0,120f/255,0,1));
	GameObject textObj = Instantiate(dungeonManager.use.textPrefab,new Vector3(gameObject.transform.position.x - 25,gameObject.transform.position.y + 25, -8),Quaternion.identity)as GameObject;
	textObj.layer = dungeonManager.guiLayerId;
	textObj.transform.parent = transform;
	tk2dTextMesh txt = textObj.GetComponent<tk2dTextMesh>();
	txt.scale = new Vector3(0.8f,0.8f,0.8f);
	while(val != stepsMade)
	{
	    txt.text = stepVal + "";
	    txt.Commit();
	    if(isPerished)
			break;
	    yield return 0;
	}
	monsterStepEvent -= new monsterEventDelegate(poison);
	txt.text = stepVal + "";
	txt.Commit();
	Destroy(textObj);
	changeColor(new Color(0,0,0));
	globalMagicAffect = false;
    }
    /// <summary>
    /// Skipped after death. blinkColor is updated as well, so later flashes return to this tint.
    /// </summary>
    public void changeColor(Color col)
    {
	if(isPerished)
	    return;
	foreach(tk2dBaseSprite s in mobSprites)
	{
	    s.color = col;
	}
	blinkColor = col;
    }
    /// <summary>
    /// Same flow as a three-turn Stuned, with a blue tint.
    /// </summary>
    public IEnumerator Freeze()
    {
	if(globalMagicAffect)
	    yield break;
	globalMagicAffect = true;
	yield return 0;
	
	int val = stepsMade + 3;
	stepVal = 3;
	paralized = true;
	
	isFreezed = true;
	
	dizzed = true;
	changeColor(new Color(0,60f/255,170f/255,1));
	animation.Stop();
	foreach(cellTile _c in blockedArea)
	{
	    _c.deblockedFunc();
	}
	for(int i =0; i < markPrefabs.Count; i ++)
	{
	    if(markPrefabs[i] != null)
		dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[i],0,0.1f,tween.OBJSTATE.Destroy));
	}
	markPrefabs.Clear();
	dungeonManager.use.checkMobs(this);
	
	GameObject textObj = Instantiate(dungeonManager.use.textPrefab,new Vector3(gameObject.transform.position.x - 25,gameObject.transform.position.y + 25, -8),Quaternion.identity)as GameObject;
	textObj.layer = dungeonManager.guiLayerId;
	textObj.transform.parent = transform;
	tk2dTextMesh txt = textObj.GetComponent<tk2dTextMesh>();
	txt.scale = new Vector3(0.8f,0.8f,0.8f);
	while(val != stepsMade)
	{
	    txt.text = stepVal + "";
	    txt.Commit();
	    if(isPerished)
			break;
	    yield return 0;
	}
	txt.text = stepVal + "";
	txt.Commit();
	yield return StartCoroutine(shake());
	Destroy(textObj);
	animation.Play();
	changeColor(new Color(0,0,0,1));
	paralized = false;
	isFreezed = false;
	globalMagicAffect = false;
    }
    /// <summary>
    /// Jitters the transform up to 10 units on x and y for 8 frames, then restores the starting
    /// position.
    /// </summary>
    public IEnumerator shake()
    {
	int i = 8;
	Transform tr = transform;
	Vector3 pos = tr.position;
	while(i > 0)
	{
	    tr.position = new Vector3(pos.x + Random.Range(-10,11),pos.y + Random.Range(-10,11),pos.z);
	    yield return 0;
	    i --;
	}
	tr.position = pos;
    }
    /// <summary>
    /// The clip name is prefixID plus the enum name, e.g. prefix + "_Attack". A playing idle is
    /// stopped first and idle is queued afterwards. Calls are ignored while frozen or dead.
    /// </summary>
    public void PlayAnim(ANIMTYPE animType)
    {
	if(isFreezed)
	    return;
	if(isPerished)
	    return;
	if(animation.IsPlaying(prefixID + "_Idle"))
	    gameObject.animation.Stop();
	gameObject.animation.Play(prefixID + animType.ToString());
	gameObject.animation.PlayQueued(prefixID + "_Idle");
    }
    public void PlayAnimInstant(ANIMTYPE animType)
    {
	if(isFreezed)
	    return;
	if(isPerished)
	    return;
	gameObject.animation.Stop();
	gameObject.animation.Play(prefixID + animType.ToString());
    }
    public void switchTarget(TARGET target, GameObject o)
    {
	this.target = target;
	targetPrefab = o;
    }
    /// <summary>
    /// The shield's damageValue is the block chance: a roll of 0..100 at or below it blocks. Chance
    /// 25 blocks on 26 of 101 outcomes, and a block returns 0 damage.
    /// </summary>
    public int checkPlayerShield(int val)
    {
	item_loot _tempItem = guiController.use.returnItemIfExitst(item_loot.TYPE.shield_type);
	if(_tempItem == null)
	    return val;
	
	float chance = _tempItem.damageValue;
	float rand = Random.Range(0,101);
	
	if(chance < rand)
	    return val;
	
	gameState.Instance.StartCoroutine(guiController.use.showTextSplash(gameState.Instance.hScript.selfTransform.position,"Blocked"));
	
	Instantiate(res.fxs["holyShield"],new Vector3(gameState.Instance.hScript.selfTransform.position.x,gameState.Instance.hScript.selfTransform.position.y,-9),Quaternion.identity);
	return 0;
    }

    /// <summary>
    /// Assassin dodge: a roll of 0..99 at or below the skill1 chance dodges the hit.
    /// </summary>
    protected bool checkAssassinDodge()
    {
        if(gameState.Instance.heroType != gameState.HEROTYPE_ENUM.assassin)
            return false;

        System.Random random = new System.Random();

        int _val = random.Next(0,100);

        if(_val > gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill1ID].chance)
            return false;

        gameState.Instance.StartCoroutine(gameState.Instance.hScript.PlayAnim(hero.ANIMTYPE._Hurt));

        gameState.Instance.StartCoroutine(guiController.use.showTextSplash(gameState.Instance.hScript.selfTransform.position,"Dodged"));
        return true;
    }

    /// <summary>
    /// Skipped while frozen or already attacking. Against the hero, damage goes through
    /// calculateDamageToHero (clamped to 0..9999) and the shield check. It then comes off the
    /// shared heart pool, or off the pet's hp when the hero has a pet, in which case the effects
    /// move to the pet. Against a spirit shield, that shield loses one life instead.
    /// </summary>
    public virtual IEnumerator Attack()
    {
	if(isFreezed)
	    yield break;
    if(isAttacking)
        yield break;
    hero playerHero = gameState.Instance.hScript;
    isAttacking = true;
	
    Vector3 pPos = playerHero.selfTransform.position;
    int damage = attRate;
    
    PlayAnim(ANIMTYPE._Attack);
    
    if(target == TARGET.hero || isArena)
    {
        // A successful dodge ends the attack here, before any damage, effects or sound.
        if(checkAssassinDodge())
            yield break;
            damage = Mathf.Clamp(battleManager.use.calculateDamageToHero(damage),0,9999);
            damage = checkPlayerShield(damage);
            if(!gameState.Instance.hScript.hasPet)
                dungeonManager.use.heartAmount -= damage;
            else
            {
                gameState.Instance.hScript.pet.hp -= damage;
                pPos = gameState.Instance.hScript.pet.selfTransform.position;
            }
    }
    else if(target == TARGET.shield && !isArena)
    {
	spirit_shield _shield = targetPrefab.GetComponent<spirit_shield>();
	pPos = _shield.transform.position;
	_shield.lives--;
	
	Instantiate(res.fxs["holyShield"],new Vector3(pPos.x,pPos.y,-9),Quaternion.identity);
    }
    
    gameState.Instance.StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x,pPos.y-15,-8),"spell&attack_anims", classAttackFxID, 0.1f));
    gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0,attackSound.Length)]]));
    battleManager.use.StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x,pPos.y - 40,pPos.z),damage));
    yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Releases only the first chest tile in blockedArea. This relies on markPrefabs being in the
    /// same order as blockedArea, so the mark at the same index belongs to that tile.
    /// </summary>
    public void CHECKEXEPTION_CHEST()
    {
        int _id = 0;
       foreach(cellTile _c in blockedArea)
        {
            if(_c._contains == cellTile.CONTAINS.chest)
            {
                _c.deblockedFunc();
                dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[_id], 0,0.1f, tween.OBJSTATE.Destroy));
                markPrefabs.RemoveAt(_id);
                break;
            }
            _id++;
        }
    }

    /// <summary>
    /// Waits a frame, then asks battleManager to attack this monster unless an attack is in
    /// progress, a rune is being used, or the monster is dead.
    /// </summary>
    public override IEnumerator clicked()
    {
	yield return 0;
	if(battleManager.use.isAttack)
        yield break;
    monster tempScript = this;
	if(tempScript != null && !runes.use.isUsingRune)
	{
        if(!isPerished)
	       battleManager.use.StartCoroutine(battleManager.use.attackPerform(tempScript));		
	}	
    }

    public bool isAnimating;
    /// <summary>
    /// The wait uses the hurt clip length divided by 4 to match the 4x playback speed. At zero hp
    /// it starts DestroySelf, whose isPerished guard stops a second run.
    /// </summary>
    public virtual IEnumerator hitAnimationHandle()
    {

        isAnimating = true;
        gameObject.animation[prefixID + "_Hurt"].speed = 4;
        gameObject.animation.CrossFade(prefixID + "_Hurt");
        if(magicSoundBool)
		    gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[hitSoundIDS[Random.Range(0,hitSoundIDS.Length)]]));
        yield return gameState.Instance.StartCoroutine(blink(new Color(0.7f,0.7f,0.7f,1),0.1f));
        gameState.Instance.StartCoroutine(blink(blinkColor,0.1f));

        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Hurt"].length / 4);
        if(!paralized)
            gameObject.animation.CrossFade(prefixID + "_Idle");
        if(hp == 0)
            StartCoroutine(DestroySelf());
        isAnimating = false;
    }

    /// <summary>
    /// Plays the attack clip with effects at pPos; the monster returns to idle only if it was not
    /// frozen meanwhile.
    /// </summary>
    public virtual IEnumerator attackAnimationHandle(Vector3 pPos)
    {
        isAnimating = true;
        gameObject.animation[prefixID + "_Attack"].speed = 4;
        gameObject.animation.Play(prefixID + "_Attack");

        StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x,pPos.y - 15,-8),"spell&attack_anims", classAttackFxID, 0.1f));
        StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0,attackSound.Length)]]));

        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Attack"].length / 4);
        if(!isFreezed)
            gameObject.animation.Play(prefixID + "_Idle");
        isAnimating = false;
    }
	
    /// <summary>
    /// Skipped while the hero is invisible or the monster is stunned or frozen. It marks its own
    /// tile impassable and calls blockedFunc(this) on up to eight tiles, found at fixed offsets
    /// from parentTile.id built from 1 and dungeonGenerator.use.rows. Each is guarded by the tile's
    /// row and column bounds.
    /// </summary>
    public void CheckCells()
    {
	if(heroInvisible)
	    return;
	if(dizzed)
	    return;
	
	parentTile.canPass = false;
	if(parentTile.column > 0)
	{
	    dungeonManager.use.TileList[parentTile.id - 1].blockedFunc(this);
	}	
	if(parentTile.column < dungeonGenerator.use.columns - 1)
	{
	    dungeonManager.use.TileList[parentTile.id + 1].blockedFunc(this);
	}
	if(parentTile.row < dungeonGenerator.use.rows - 1)
	{
	    dungeonManager.use.TileList[parentTile.id + dungeonGenerator.use.rows - 1].blockedFunc(this);
	}
	if(parentTile.row > 0)
	{
	    dungeonManager.use.TileList[parentTile.id - dungeonGenerator.use.rows + 1].blockedFunc(this);
	}
	if(parentTile.row < dungeonGenerator.use.rows - 1 && parentTile.column < dungeonGenerator.use.columns - 1)
	{
	    dungeonManager.use.TileList[parentTile.id + dungeonGenerator.use.rows].blockedFunc(this);
	}
	if(parentTile.row < dungeonGenerator.use.rows - 1 && parentTile.column > 0)
	{
	    dungeonManager.use.TileList[parentTile.id + dungeonGenerator.use.rows - 2].blockedFunc(this);
	}
	if(parentTile.row > 0 && parentTile.column < dungeonGenerator.use.columns && parentTile.column > 0)
	{
	    dungeonManager.use.TileList[parentTile.id - dungeonGenerator.use.rows ].blockedFunc(this);
	}
	if(parentTile.row > 0 && parentTile.column < dungeonGenerator.use.columns - 1)
	{
	    dungeonManager.use.TileList[parentTile.id - dungeonGenerator.use.rows + 2].blockedFunc(this);
	}
    }
    /// <summary>
    /// Releases every blocked tile and tweens out all warning marks, then clears the list.
    /// </summary>
    public void deblock()
    {
	foreach(cellTile _c in blockedArea)
	{
	    _c.deblockedFunc();
	}
	for(int i =0; i < markPrefabs.Count; i ++)
	{
            dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[i],0,0.1f,tween.OBJSTATE.Destroy));
	}
		markPrefabs.Clear();
    }

    /// <summary>
    /// Rejects a weapon while one is already equipped, and always rejects artifacts. Otherwise it
    /// returns true as soon as any inventory_loot slot is open.
    /// </summary>
    public bool checkInventorySpace(item_loot _item)
        {
                if(gameState.Instance._itemWeapon != null && _item.loot_type == item.LOOT_TYPE.weapon)
                {
                         return false;
                }
                if(_item.loot_type == item.LOOT_TYPE.artifact)
                {
                         return false;
                }
                for(int i = 0; i < gameState.Instance.inventory_loot.Count; i ++)
                {
                         if(gameState.Instance.inventory_loot[i].state == btn_baseLoot.STATE.opened)
                         {
                                 return true;
                         }
                }
                return false;
        }
    public void TakeLoot(item_loot _item)
    {
        gameState.Instance.looterNum++;
        guiController.use.AddLootToInventory(_item);
        gameState.Instance.StartCoroutine(gameState.Instance.showObject(_item,gameObject.transform.position));

        GameObject _temp = Instantiate(res.menus["notifyMenu_messageWithSprite"], new Vector3(320f,480f,-5),Quaternion.identity)as GameObject;
		_temp.GetComponent<motifyMenu_messageSprite>().SetMessageSprite("Spoils\n You have found " + _item.nameID, dungeonManager.use.sprDatas[6], _item.sprID);
    }

    /// <summary>
    /// Only a death through DestroySelf sets isPerished, so only kills broadcast the
    /// kill-achievement update.
    /// </summary>
    public void OnDestroy()
    {
        if(isPerished)
            Messenger.Broadcast<string,int>("UpdateAchievement", "killAchievements" , gameState.Instance.monstersKilledNum);
    }

    /// <summary>
    /// Picks a random key from temp (the integer Random.Range excludes Count, so indices run
    /// 0..Count-1) and builds a new item_loot from the res.items_loot entry with that key. An empty
    /// dictionary cannot be indexed.
    /// </summary>
    private item_loot randomLoot(Dictionary<string,item_loot> temp)
        {
            
            string key = new List<string>(temp.Keys)[Random.Range(0,new List<string>(temp.Keys).Count)];
            item_loot _item = res.items_loot[key];
            item_loot item = new item_loot(_item.nameID, _item.sprID, _item.descriptionID, _item.quantity.ToString(),
                                           _item.type.ToString(),  _item.isCastable, _item.salvageCost,
                                          _item.salvage_type.ToString(), _item.loot_type.ToString(), _item.durability, _item.damageValue);
            return item;
        }

    /// <summary>
    /// Only elites pay out. The death removes the one-point attack buff that monsterActions gave
    /// the other mobs, grants 2 mood and twice the dungeon number in coins (dungeon 7 gives 14),
    /// and past dungeon 5 adds a random item when checkInventorySpace allows it.
    /// </summary>
    public virtual void AddLoot()
    {
	if(isElite)
	{
        foreach(monster _m in dungeonManager.use.allMobs)
        {
            if(_m != null && !_m.isElite && !_m.isBoss)
                _m.attackBuffs --;
        }

        guiController.use.createLootInfo(2,"mood",gameObject.transform.position,"+ ");
        gameState.Instance.moodButton.moodVal += 2;
		int coinAmount = 2 * Mathf.RoundToInt(gameState.Instance.tempDungeonNum);
        guiController.use.createCurrencyInformer(coinAmount, "coins");
	    
	    if(gameState.Instance.tempDungeonNum > 5)
	    {
		    item_loot _item = randomLoot(res.items_loot);
		    if(checkInventorySpace(_item))
			    TakeLoot(_item);
	    }
	}
    }
    
    /// <summary>
    /// The isPerished guard makes this run once, although the hp setter and hitAnimationHandle can
    /// both start it. Loot is granted first, then it waits for any hurt animation, splash and blink
    /// to finish. After that it frees the tile, updates kill counters (arena or normal), spawns
    /// death effects, removes itself from activeMobs, drops a key if it holds one, and destroys the
    /// object.
    /// </summary>
    public virtual IEnumerator DestroySelf()
    {
	if(isPerished)
	    yield break;
	isPerished = true;
	
	AddLoot();
	
	while(isAnimating)
	    yield return 0;
	while(splashing)
	    yield return 0;
	while(isBlinking)
	    yield return 0;
	
	if(gameState.Instance.heroType == gameState.HEROTYPE_ENUM.alchemist)
	    gameState.Instance.hScript.checkPetCreation(parentTile);
	playerManager.use.openTilesList.Add(parentTile);
	battleManager.use.isAttack = false;
	parentTile.canPass = true;
	parentTile.filled = false;
	parentTile._contains = cellTile.CONTAINS.nothing;
	foreach(cellTile _c in blockedArea)
	{
	    _c.deblockedFunc();
	}
	if(weaponType == WEAPONTYPE.ranged)
	{
	    parentTile.passibleHandler();
	}
	Messenger.Broadcast<MONSTERTYPE>("h_monsterDeadEvent",mType);
	if(!dungeonManager.use.isArena)
	    dungeonManager.use.killedEnemies++;
	else
	    dungeonManager.use.arenaKilled++;
	gameState.Instance.monstersKilled++;
        gameState.Instance.monstersKilledNum++;
	for(int i =0; i < markPrefabs.Count; i ++)
	{
            dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[i],0,0.1f,tween.OBJSTATE.Destroy));
	}
	dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,-8),Quaternion.identity);
	dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["Pfuh"]));
	Instantiate(dungeonGenerator.use.ashPrefab, new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,75 - parentTile.row * 0.1f),Quaternion.identity);
	dungeonManager.use.activeMobs.Remove(parentTile.id);
	// Outside the arena dungeonManager re-checks the remaining mobs after this one is removed.
	if(!isArena)
	    dungeonManager.use.checkMobs();
	
	if(hasKey)
	    dungeonManager.use.createKey(transform.position);
	
	Destroy(gameObject);
    }
}
