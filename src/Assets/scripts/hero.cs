/*
 * Holds the shared state and behaviour of the player's hero: status flags, step counters, weapon
 * effects, animation helpers and death handling. Weapon actions subscribe a handler to
 * heroWeaponEvent, which weaponWrapper invokes with the attacked monster; handlers unsubscribe
 * once their effect applies. moveEventWrapper runs makeMove on each move, advancing stepsMade and
 * counting down the curse and power-boost steps. The curse, powerBoost and firstStrikeBoost
 * coroutines poll these counters to end their timed effects. checkHealth either revives the hero
 * with a res_stone or plays the perish sequence ending in GameOver, and subclasses override the
 * empty attack and animation hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class hero : MonoBehaviour
{
    public string[] attackSound = new string[2];
    public string[] hitSoundIDS = new string[2];
    public int initiative;
    public Transform selfTransform;

    public event heroMoveDelegate heroMoveEvent;
    public event heroWeaponDelegate<monster> heroWeaponEvent;

    public System.Action weaponAction;

    public string classPrefixID;

    public enum ANIMTYPE
    {
        _Idle,
        _Attack,
        _Hurt,
        _Perish
    }

    //abilities
    public string skill1ID;
    public string skill2ID;
    public string skill3ID;

    //status_variables
    private bool isCursed = false;
    protected bool isAnimating = false;

    /// <summary>
    /// Decremented by makeMove; curse() keeps its debuff applied while this is above 0.
    /// </summary>
    public int curseSteps = 0;
    public int stepsMade = 0;

    private int _attackStepsMade = 0;
    public int attackStepsMade
    {
        get { return _attackStepsMade; }
        // Broadcasts calculateWeaponCharge on every assignment, even when the value is unchanged.
        set { _attackStepsMade = value; Messenger.Broadcast("calculateWeaponCharge"); }
    }

    private bool isPowerboosted = false;
    public int powerBoostSteps = 0;

    public int powerBoostForce = 0;

    [SerializeField]
    protected string classAttackFxID;

    //artifacts_related
    public bool isFirstStrike = false;

    public bool attacking;
    //weapon_modifiers
    private bool isDisarming = false;
    public bool isAxeOneShot = false;
    public bool isStun = false;

    private bool _isPoisoned; 

    /// <summary>
    /// Setting true reddens the lives text, spawns a skull and flashes the antidote icon; setting
    /// false whitens it and shows "Cured!" even if it was already false.
    /// </summary>
    public bool isPoisoned {
        get { return _isPoisoned; }
        set { _isPoisoned = value;
            if(_isPoisoned)
            {
                guiController.use.livesText.color = new Color(220.0f/255, 0, 0, 1);
                Instantiate(res.fxs["skull"], new Vector3(selfTransform.position.x,
                    selfTransform.position.y, -9), Quaternion.identity);
                guiController.use.StartCoroutine(guiController.use.antidotPotions.flashICO());
            }
            else
            {
                guiController.use.livesText.color = new Color(1, 1, 1, 1);
                StartCoroutine(guiController.use.showTextSplash(selfTransform.position, "Cured!"));
            }

            // The text is committed in both branches so the colour change is rebuilt.
            guiController.use.livesText.Commit();
        }
    }

    public bool hasPet = false;
    public alchemiPet pet;

    //stats
    public List<tk2dBaseSprite> heroSprites = new List<tk2dBaseSprite>();

    public void checkPetCreation(cellTile c)
    {
        if (hasPet) return;

        // The pet spawns when the skill chance is at least the roll; with chance 30, rolls 0..30
        // pass, 31 of 101.
        if (gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill3ID].chance < UnityEngine.Random.Range(0, 101))
            return;

        // Marks the tile taken before the pet is placed on it.
        c.filled = true;

        GameObject g = null;
        g = res.enemies["pet_mob"];
 
        // Spawned 20 units above the tile, with depth 50 + row * 2 so lower rows get a larger z.
        GameObject mg = Instantiate(g,
            new Vector3(c.selfObject.transform.position.x, c.selfObject.transform.position.y + 20f,
                50 + c.row * 2), Quaternion.identity) as GameObject;

        pet = mg.GetComponent<alchemiPet>();
        pet.INI(c);

        hasPet = true;
    }
   
    public void weaponWrapper(monster m)
    {
        // Skipped when no weapon handler is subscribed.
        if (heroWeaponEvent != null) heroWeaponEvent(m);
    }

    //weapon actions
    public void HammerAction()
    {
        isStun = true;

        heroWeaponEvent += stunBlow;
    }

    public void SwordAction()
    {
        isDisarming = true;
        heroWeaponEvent += Disarm;
    }

    public void AxeAction()
    {
        isAxeOneShot = true;
        heroWeaponEvent += KillingBlow;
    }

    public void DaggerAction()
    {
        // Has no flag, so freeAttack always applies once on the next weapon event and then removes
        // itself.
        heroWeaponEvent += freeAttack;
    }

    public void freeAttack(monster m)
    {
        battleManager.use.attackWithoutStrikeBack = true;

        heroWeaponEvent -= freeAttack;
    }

    public void Disarm(monster m)
    {
        // A stale subscription does nothing unless SwordAction has set the flag.
        if (!isDisarming) return;

        m.disarm();

        isDisarming = false;
        heroWeaponEvent -= Disarm;
    }

    public void KillingBlow(monster m)
    {
        if (!isAxeOneShot) return;

        // Bosses resist: the flag is cleared and "resistance" is shown, but the handler stays
        // subscribed and returns early on later hits.
        if(m.monsterName == monster.MONSTERNAME.boss)
        {
            isAxeOneShot = false;
            guiController.use.StartCoroutine(guiController.use.showTextSplash(m.transform.position, "resistance"));
            return;

        }

        // Subtracting 999 is meant to overwhelm any normal hp total.
        m.hp -= 999;


        isAxeOneShot = false;
        StartCoroutine(guiController.use.showTextSplash(m.transform.position, "Killing blow!"));

        heroWeaponEvent -= KillingBlow;
    }

    public void stunBlow(monster m)
    {
        if (!isStun) return;

        StartCoroutine(m.Stuned(2));
        isStun = false;
        StartCoroutine(guiController.use.showTextSplash(m.transform.position, "Stunned!"));

        heroWeaponEvent -= stunBlow;
    }

    //checkers
    public bool checkMiss()
    {
        // A missChance of 0 never misses; with 10, rolls 0..10 miss, 11 of 101.
        if (dungeonManager.use.missChance == 0) return false;

        if (UnityEngine.Random.Range(0, 101) <= dungeonManager.use.missChance)
            return true;
        return false;
    }

    protected int criticalHit(int dmg, monster m)
    {
        // Range(1, 101) gives 1..100, so critChance 25 crits on 25 rolls; dmg 5 at CRIT_RATE 1.5
        // becomes ceil(7.5) = 8.
        if (UnityEngine.Random.Range(1, 101) > dungeonManager.use.critChance) return dmg;

        GameObject splash = dungeonManager.use.splashEffectPool.Spawn(m.selfTransform.position, Quaternion.identity);
        splash.GetComponent<splashEffect_script>().ini(splashEffect_script.TYPE.criticalHit);

        return Mathf.CeilToInt(dmg * dungeonManager.use.CRIT_RATE);
    }


    //common functions
    public virtual void Awake()
    {
        selfTransform = transform;

        // Each subscription happens only when the matching manager instance exists.
        if (dungeonManager.use != null)
        {
            dungeonManager.use.heroEvent += checkHealth;
        }

        // Adds a handler to attackEvent that always contributes 0.
        if (battleManager.use != null)
            battleManager.use.attackEvent += nullEvent;

        Messenger.AddListener<monster.MONSTERTYPE>("h_monsterDeadEvent", monsterDead);

    }

    public virtual void monsterDead(monster.MONSTERTYPE mType)
    {

    }

    //automatically called after script awake
    public virtual void OnEnable()
    {
        // shield is added on each enable; OnDisable here does not remove it.
        if (battleManager.use != null)
            battleManager.use.attackEvent += shield;
    }

    
    public void moveEventWrapper()
    {
        // makeMove is attached only for this invocation, which also guarantees the event is
        // non-null when raised.
        heroMoveEvent += makeMove;

        heroMoveEvent();

        heroMoveEvent -= makeMove;
    }

    public virtual void OnDisable()
    {

    }

    //common resist-reduce functions
    public int shield(int val)
    {
        // Without a shield item nothing is blocked; otherwise a block happens when damageValue is
        // at least a 0..100 roll.
        item_loot it = guiController.use.returnItemIfExitst(item_loot.TYPE.shield_type);
        if (it == null) return 0;

        float v = it.damageValue;
        float roll = UnityEngine.Random.Range(0, 101);

        if (v < roll) return 0;

        StartCoroutine(guiController.use.showTextSplash(transform.position, "Blocked"));
        Instantiate(res.fxs["holyShield"], new Vector3(selfTransform.position.x,
                    transform.position.y, -9), Quaternion.identity);
        // Returns the negation of the incoming value (7 gives -7) so it can cancel that amount.
        return -val;
    }

    //move event handlers
    public void makeMove()
    {
        stepsMade++;

        // The counters never drop below 0, so extra moves after an effect ends are harmless.
        curseSteps = Mathf.Clamp(curseSteps - 1, 0, 9999);
        powerBoostSteps = Mathf.Clamp(powerBoostSteps - 1, 0, 9999);

        if (isPoisoned)
        {
            // Poison costs one heart per move until isPoisoned is cleared.
            dungeonManager.use.heartAmount--;
            guiController.use.StartCoroutine(guiController.use.showTextSplash(new Vector3(320, 480, -4), "Poisoned!"));
        }
    }

    public IEnumerator firstStrikeBoost()
    {
        // The effect lasts until exactly three more moves have been counted, polled once per
        // frame.
        int lastSteps = stepsMade + 3;
        isFirstStrike = true;

        while(lastSteps != stepsMade)
        {
            yield return 0;
        }

        isFirstStrike = false;
    }
   
    public IEnumerator powerBoost()
    {
        // The guard prevents stacking; a second boost while active is ignored.
        if (isPowerboosted) yield break;

        Instantiate(res.fxs["holyStrike"], new Vector3(gameObject.transform.position.x,
                    gameObject.transform.position.y, -9), Quaternion.identity);

        isPowerboosted = true;

        powerBoostSteps = 3;

        // With an integer swordAmount this equals swordAmount; the same stored value is subtracted
        // at the end so atBufs returns to its prior total.
        powerBoostForce = Mathf.CeilToInt(dungeonManager.use.swordAmount * 1.0f);
        dungeonManager.use.atBufs += powerBoostForce;

        while (powerBoostSteps > 0)
        {
            yield return 0;
        }

        isPowerboosted = false;

        dungeonManager.use.atBufs -= powerBoostForce;
        // Also releases the rune flag so the boost can be used again.
        runes.use.usingPowerBoost = false;
    }
    //effects util
    protected void AddSprites(GameObject g)
    {
        // Recurses through the hierarchy; a child named "shadow" is skipped together with
        // everything under it.
        foreach (Transform t in g.transform)
        {
            if (t.gameObject.name != "shadow")
            {
                if (t.gameObject.GetComponent<tk2dBaseSprite>())
                    heroSprites.Add(t.gameObject.GetComponent<tk2dBaseSprite>());

                AddSprites(t.gameObject);
            }
        }
    }

    public IEnumerator curse()
    {
        if (isCursed) yield break;

        Instantiate(res.fxs["skull"], new Vector3(gameObject.transform.position.x,
                    gameObject.transform.position.y, -9), Quaternion.identity);

        isCursed = true;

        curseSteps = 3;

        // Half the sword value rounded up, e.g. 5 gives 3; the local copy is removed later so
        // atDebufs is balanced even if swordAmount changes meanwhile.
        int debuf_force = Mathf.Clamp(Mathf.CeilToInt(dungeonManager.use.swordAmount * 0.5f), 0, 99999);
        dungeonManager.use.atDebufs += debuf_force;

        while (curseSteps > 0)
        {
            yield return 0;
        }

        isCursed = false;

        dungeonManager.use.atDebufs -= debuf_force;
    }

    public int nullEvent(int val)
    {
        return 0;
    }

    //death handlers
    public virtual void revive()
    {
        achieveState.Instance.ressurectTime++;
        StartCoroutine(guiController.use.showTextSplash(transform.position, "Resurrected"));
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["ressurection"]));

        Instantiate(res.fxs["ressurection"], new Vector3(selfTransform.position.x,
                    transform.position.y, -9), Quaternion.identity);

        // Restores half of tempHp rounded up, e.g. 7 gives 4.
        int heartsAmount = Mathf.CeilToInt(gameState.Instance.tempHp * 0.5f);
        dungeonManager.use.heartAmount = heartsAmount;
    }

    public virtual void checkHealth()
    {
        if (gameState.Instance.hp <= 0)
        {
            // A res_stone is used if one exists; otherwise the perish sequence starts.
            if (guiController.use.useItemIfExists(item_loot.TYPE.res_stone)) revive();
            else StartCoroutine(playPerish());
        }
    }

    public bool perished = false;
    protected virtual IEnumerator playPerish()
    {
        // perished also stops the eye loop and PlayAnim's wait, and blocks repeated death
        // sequences.
        if (perished) yield break;

        perished = true;

        Messenger.Broadcast("gamePaused", true);

        // Waits a third of the current clip's length before switching to the perish animation.
        yield return new WaitForSeconds(animation.clip.length/3f);
        animation.Play(classPrefixID + "_Perish");

        // Shifts the hero back 34 and the black background forward 15 in z before the background
        // alpha tween runs.
        playerManager.use.heroObj.transform.position -= new Vector3(0, 0, 34);
        dungeonManager.use.blackBg.transform.position += new Vector3(0, 0, 15);

        StartCoroutine(tween.use.alpha(dungeonManager.use.blackBg, 0, 1, 0.8f));

        yield return new WaitForSeconds(2.0f);

        dungeonManager.use.GameOver();

        yield return 0;
    }

    //golem related
    protected IEnumerator attackGolem(monster _monster)
    {
        monster mTemp = null;

        // If several stone golems are active, the last one found is used.
        foreach (monster m in dungeonManager.use.activeMobs.Values)
        {
            if (m.monsterName == monster.MONSTERNAME.golemStone)
            {
                mTemp = m;
            }
        }

        // Does nothing when no stone golem exists or the golem is the monster being attacked.
        if (mTemp == null || mTemp == _monster) yield break;

        Vector3 mPos = mTemp.transform.position;

        StartCoroutine(attackAnimationHandle(mPos));

        // The 0.15 s delay lets the attack animation start before damage lands; the same pattern
        // is used in Attack.
        yield return new WaitForSeconds(0.15f);

        mTemp.hp -= dungeonManager.use.swordAmount;
        Instantiate(res.fxs["holyShield"], new Vector3(mPos.x,
                    mPos.y, -9), Quaternion.identity);

        StartCoroutine(guiController.use.showDamage(mPos, dungeonManager.use.swordAmount));
        yield return new WaitForSeconds(0.6f);
    }

    private bool isBlinking = false;
    public IEnumerator blink(Color col, float t)
    {
        // Overlapping calls are dropped rather than queued.
        if (isBlinking) yield break;

        isBlinking = true;
        for (int i = 0; i < heroSprites.Count; i++)
        {
            if (heroSprites[i].gameObject.active) heroSprites[i].color = col;
        }

        yield return new WaitForSeconds(t);

        for (int i = 0; i < heroSprites.Count; i++)
        {
            // Active sprites are reset to opaque black after the wait, whatever colour they had
            // before.
            if(heroSprites[i].gameObject.active) heroSprites[i].color = new Color(0, 0, 0, 1);
        }
        isBlinking = false;
    }

    public string eyeOpened;
    public string eyeClosed;
    public tk2dSprite eyeSprite;

    public virtual IEnumerator eyesAnimationHandler()
    {
        if (eyeSprite == null) yield break;

        while(true)
        {
            if (perished) break;

            // The integer Range overload waits a whole 3 to 6 seconds between blinks.
            yield return new WaitForSeconds(UnityEngine.Random.Range(3, 7));
            eyeSprite.spriteId = eyeSprite.GetSpriteIdByName(eyeClosed);

            if (perished) break;

            yield return new WaitForSeconds(0.1f);
            eyeSprite.spriteId = eyeSprite.GetSpriteIdByName(eyeOpened);

            if (perished) break;
        }

        // After death the eyes are left closed.
        if (perished)
        {
            eyeSprite.spriteId = eyeSprite.GetSpriteIdByName(eyeClosed);
        }
    }

    public void nullAction()
    {

    }

    public virtual void Start()
    {
        // The sprite list is filled at Start so blink has sprites to recolour.
        AddSprites(gameObject);

        StartCoroutine(eyesAnimationHandler());
    }

    public virtual IEnumerator Attack(monster enemy)
    {
        Vector3 mPos = enemy.transform.position;
        StartCoroutine(attackAnimationHandle(mPos));

        yield return new WaitForSeconds(0.15f);

        enemy.hp -= dungeonManager.use.swordAmount;
        StartCoroutine(guiController.use.showDamage(mPos, dungeonManager.use.swordAmount));
        yield return new WaitForSeconds(0.6f);
    }

    //animation functions
    public IEnumerator PlayAnim(ANIMTYPE animType)
    {
        // If idle is playing, the new clip interrupts it at once; otherwise the routine waits for
        // the current clip to end, then plays the clip and queues idle.
        if (animation.IsPlaying(classPrefixID + "_Idle"))
        {
            animation.Stop();
            animation.Play(classPrefixID + animType.ToString());
            animation.PlayQueued(classPrefixID + "_Idle");
        }
        else
        {
            // this == null catches a destroyed hero while waiting across frames.
            while (this != null && animation.isPlaying)
            {
                if (this == null || perished) yield break;


                yield return 0;
            }
            if (this == null) yield break;
            animation.Play(classPrefixID + animType.ToString());
            animation.PlayQueued(classPrefixID + "_Idle");
        }

    }

    /// <summary>
    /// Stops the current clip and plays the new one with no idle queued afterwards.
    /// </summary>
    public void PlayAnimInstant(ANIMTYPE animType)
    {
        animation.Stop();
        animation.Play(classPrefixID + animType.ToString());
    }

    /// <summary>
    /// The attack and animation hooks do nothing here and are meant to be overridden.
    /// </summary>
    public virtual IEnumerator AttackBack(monster enemy)
    {
        yield return 0;
    }

    public virtual IEnumerator hitAnimationHandle()
    {
        yield return 0;
    }

    public virtual IEnumerator attackAnimationHandle(Vector3 slashPos)
    {
        yield return 0;
    }
}
