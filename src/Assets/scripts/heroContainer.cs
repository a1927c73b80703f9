/*
 * Runs the hero-selection screen. It keeps hero records keyed by hero type name and answers left
 * and right selection messages by stepping gameState's hero type, wrapping at both ends. Each
 * refresh takes the current hero's base stats, adds the bonuses from its fourth skill, and writes
 * the totals into gameState through the stat properties. The stat texts then fade out, take the
 * new values and fade back in; a per-mesh token in fades lets a newer fade cancel an older one.
 * heroCollectionINI must fill heroes before any show or update call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class heroContainer : MonoBehaviour {
	/// <summary>
	/// Static handle to the last instance that ran Awake.
	/// </summary>
	public static heroContainer use;
	/// <summary>
	/// Keyed by the string name of a gameState hero type; every key looked up here must have been
	/// added by heroCollectionINI, or the dictionary indexer throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string,heroRes> heroes = new Dictionary<string, heroRes>(); 
	
	public tk2dTextMesh text_hp;
	public tk2dTextMesh text_attack;
	public tk2dTextMesh text_initiative;
	public tk2dTextMesh text_crit;
	
	public tk2dTextMesh text_name;
    public tk2dTextMesh text_Description;

	public HEROTYPE_ENUM heroType = HEROTYPE_ENUM.paladin;
	/// <summary>
	/// Maps each text mesh to the token of its newest alpha coroutine; an older coroutine on the
	/// same mesh stops once it sees a different token.
	/// </summary>
	private Dictionary<tk2dTextMesh, object> fades = new Dictionary<tk2dTextMesh, object>();

	private int _heroNum = 0;

    public enum HEROTYPE_ENUM
    {
        paladin,
        vampire
    };

    /// <summary>
    /// The stat properties store nothing in this component: they read and write the shared values
    /// on gameState.Instance, so other code sees the chosen hero's totals.
    /// </summary>
    public int hp
    {
        get { return gameState.Instance.hp; }
        set { gameState.Instance.hp = value; }
    }

    public int attRate
    {
        get { return gameState.Instance.str; }
        set { gameState.Instance.str = value; }
    }

    public float initiativeRate
    {
        get { return gameState.Instance.initiative; }
        // Mathf.RoundToInt rounds halves to the even integer, so 2.5 is stored as 2 and 3.5 as 4.
        set { gameState.Instance.initiative = Mathf.RoundToInt(value); }
    }

    public float critChance
    {
        get { return gameState.Instance.critChance; }
        set { gameState.Instance.critChance = Mathf.RoundToInt(value); }
    }

    /// <summary>
    /// Write-only setters that commit at once, because a tk2dTextMesh only rebuilds its shown text
    /// on Commit.
    /// </summary>
    public string _description
    {
        set { text_Description.text = value; text_Description.Commit(); }
    }
	
	public string _name
	{
		set {text_name.text = value;text_name.Commit();}
	}

	public int heroNum
    {
        set { _heroNum = value; }
		get { return _heroNum; }
    }

    /// <summary>
    /// Calling this a second time throws ArgumentException, because Dictionary.Add rejects keys
    /// that are already present.
    /// </summary>
    public void heroCollectionINI()
    {
        heroRes tempHero = null;
		tempHero = new heroRes(70f, 1f, 20f, 0f, "paladin", 0, true);
		heroes.Add("paladin", tempHero);
		
        tempHero = new heroRes(55f, 2f, 15f, 0f, "vampire", 10, true);
		heroes.Add("vampire", tempHero);

        tempHero = new heroRes(85f, 2f, 5f, 0f, "brewer", 20, false);
        heroes.Add("brewer", tempHero);

        tempHero = new heroRes(45f, 1f, 35f, 0f, "assassin", 35, false);
        heroes.Add("assassin", tempHero);

        tempHero = new heroRes(50f, 1f, 25f, 0f, "alchemist", 50, false);
        heroes.Add("alchemist", tempHero);
    }

    private int calculateHP(int val)
    {
        return val;
    }

    private int calculateAttackRate(int val)
    {
        return val;
    }

    /// <summary>
    /// Carries the hp, attack, initiative and crit bonuses from calculateParams to the show and
    /// update methods.
    /// </summary>
    public struct statContainer
    {
        public float hp;
        public float at;
        public float init;
        public float crit;

        public statContainer(float hp, float at, float init, float crit)
        {
            this.hp = hp;
            this.at = at;
            this.init = init;
            this.crit = crit;
        }
    }

    /// <summary>
    /// Derives bonuses from the current hero's fourth skill. At level 1 every bonus stays zero. At
    /// other levels each val field is reset and then gains its modifier once per level above 1.
    /// Example: level 3 with valModifier 4.6 gives val 9.2, which rounds to an hp bonus of 9.
    /// Levels below 1 reset the vals but skip the loop, so the bonuses are zero.
    /// </summary>
    private statContainer calculateParams()
    {
        gameState.HEROTYPE_ENUM curHero = gameState.Instance.heroType;
        heroRes h = heroes[curHero.ToString()];
        h.UpdateLastSkill();

        float hpx = 0;
        float attackx = 0;
        float initiativex = 0;
        float critx = 0;

        skillRes curSkill = h.skills[h.skill_4_ID];

        if (curSkill.level != 1)
        {
            curSkill.val = 0; curSkill.val2 = 0; curSkill.val3 = 0; curSkill.val4 = 0;
            for (int i = 1; i < curSkill.level; i++)
            {
                curSkill.val += curSkill.valModifier;
                curSkill.val2 += curSkill.valModifier2;
                curSkill.val3 += curSkill.valModifier3;
                curSkill.val4 += curSkill.valModifier4;
            }

            hpx = Mathf.Round(curSkill.val); attackx = Mathf.Round(curSkill.val2); initiativex = Mathf.Round(curSkill.val3); critx = Mathf.Round(curSkill.val4);
        }

        statContainer s = new statContainer(hpx,attackx,initiativex,critx);

        return s;
    }

    /// <summary>
    /// GameObject.Find replaces any text meshes assigned in the inspector; if a path is missing,
    /// Find returns null and GetComponent throws.
    /// </summary>
    public void Awake()
    {
        use = this; 
		
		// Selection arrives as coroutine callbacks through Messenger; each callback steps the type
		// and passes the previous one to showHero.
		Messenger.CoAddListener("selectHero_left",new CoCallback(selectHeroLeft));
        Messenger.CoAddListener("selectHero_right", new CoCallback(selectHeroRight));

        gameState.Instance.heroType = gameState.HEROTYPE_ENUM.paladin;

        text_hp = GameObject.Find("menu_chooseHero/!statistics/hp/text").GetComponent<tk2dTextMesh>();
        text_attack = GameObject.Find("menu_chooseHero/!statistics/atRate/text").GetComponent<tk2dTextMesh>();
        text_initiative = GameObject.Find("menu_chooseHero/!statistics/initiativeRate/text").GetComponent<tk2dTextMesh>();
        text_crit = GameObject.Find("menu_chooseHero/!statistics/criticalRate/text").GetComponent<tk2dTextMesh>();
		text_name = GameObject.Find("menu_chooseHero/heroNameText").GetComponent<tk2dTextMesh>();
        text_Description = GameObject.Find("menu_chooseHero/txt_description").GetComponent<tk2dTextMesh>();

        // Selection starts at paladin each time this component awakens.
        gameState.Instance.heroType = gameState.HEROTYPE_ENUM.paladin;
    }
	
	/// <summary>
	/// Shows the current hero without hiding any other hero. The totals are written before
	/// showSkills and the fade so that fadeAllTexts reads the new values. Example: a stateHP of 70
	/// plus an hp bonus of 9 stores hp 79.
	/// </summary>
	public void showHero()
    {
        gameState.HEROTYPE_ENUM curHero = gameState.Instance.heroType;

        heroes[curHero.ToString()].heroObj.SetActiveRecursively(true);

        statContainer bonus = calculateParams();

        this.hp = heroes[curHero.ToString()].stateHP + (int)bonus.hp;
        attRate = heroes[curHero.ToString()].stateAttack + (int)bonus.at;
        // The int casts drop any fractional part before the bonus is added.
        initiativeRate = (int)heroes[curHero.ToString()].stateInitiative + (int)bonus.init;
        critChance = (int)heroes[curHero.ToString()].stateCrit + (int)bonus.crit;

        gameState.Instance.playerHero = heroes[curHero.ToString()];

        showSkills();
        
        StartCoroutine(fadeAllTexts());
    }

    /// <summary>
    /// val is the hero type shown before the selection changed: its object is hidden, the current
    /// type's object is shown, and the lock state is refreshed. If val equals the current type, the
    /// same object is hidden and then shown again.
    /// </summary>
    public void showHero(int val)
    {
        gameState.HEROTYPE_ENUM prevHero = (gameState.HEROTYPE_ENUM)val;
        gameState.HEROTYPE_ENUM curHero = gameState.Instance.heroType;

        heroes[prevHero.ToString()].heroObj.SetActiveRecursively(false);

        statContainer bonus = calculateParams();

        heroes[curHero.ToString()].heroObj.SetActiveRecursively(true);
        this.hp = heroes[curHero.ToString()].stateHP + (int)bonus.hp;

        attRate = heroes[curHero.ToString()].stateAttack + (int)bonus.at;
        initiativeRate = (int)heroes[curHero.ToString()].stateInitiative + (int)bonus.init;
        critChance = (int)heroes[curHero.ToString()].stateCrit + (int)bonus.crit;

        gameState.Instance.playerHero = heroes[curHero.ToString()];
        showSkills();

        StartCoroutine(fadeAllTexts());


        checkIfAvailable();
    }

    /// <summary>
    /// Recomputes the totals the same way as showHero, but writes and commits the texts at once.
    /// There is no fade, and hero objects and skill buttons are left alone.
    /// </summary>
    public void updateHeroStats()
    {
        gameState.HEROTYPE_ENUM curHero = gameState.Instance.heroType;

        statContainer bonus = calculateParams();

        this.hp = heroes[curHero.ToString()].stateHP + (int)bonus.hp;

        attRate = heroes[curHero.ToString()].stateAttack + (int)bonus.at;
        initiativeRate = (int)heroes[curHero.ToString()].stateInitiative + (int)bonus.init;
        critChance = (int)heroes[curHero.ToString()].stateCrit + (int)bonus.crit;
        
        text_hp.text = this.hp.ToString();
        text_attack.text = attRate.ToString();
        text_initiative.text = Mathf.RoundToInt(initiativeRate).ToString();
        text_crit.text = Mathf.RoundToInt(critChance).ToString();

        text_hp.Commit();
        text_attack.Commit();
        text_initiative.Commit();
        text_crit.Commit();
    }

    /// <summary>
    /// A hero is locked while its unlockLevel exceeds currentDungeonLevel; equal values unlock it.
    /// Locking shows the lock prefab with the required level, hides the start button and clears
    /// upgradeAvailable; unlocking reverses all three.
    /// </summary>
    private void checkIfAvailable()
    {
        if (gameState.Instance.playerHero.unlockLevel > gameState.Instance.currentDungeonLevel)
        {
            chooseHeroMenu.use.lockPrefab.SetActiveRecursively(true);

            chooseHeroMenu.use.lockText.text = "Reach ^1" + gameState.Instance.playerHero.unlockLevel + " ^0level to unlock hero";
            chooseHeroMenu.use.lockText.Commit();
            chooseHeroMenu.use.startButton.SetActiveRecursively(false);
            chooseHeroMenu.use.upgradeAvailable = false;
        }
        else
        {
            chooseHeroMenu.use.lockPrefab.SetActiveRecursively(false);
            chooseHeroMenu.use.startButton.SetActiveRecursively(true);
            chooseHeroMenu.use.upgradeAvailable = true;
        }
    }
	//hero selecting processes
	 private IEnumerator selectHeroLeft()
    {
        // The previous type is captured before stepping so that showHero can hide its object.
        int currentVal = (int)gameState.Instance.heroType;

        if ((int)gameState.Instance.heroType == 0)
        {
            var values = Enum.GetValues(typeof(gameState.HEROTYPE_ENUM));

            // GetUpperBound(0) of the value array is its length minus one. Cast back to a hero
            // type, it gives the last type only while the enum values run from zero without gaps.
            int lastValue = values.GetUpperBound(0);

            gameState.Instance.heroType = (gameState.HEROTYPE_ENUM)lastValue;
        }
        else
        {
            gameState.Instance.heroType = (gameState.HEROTYPE_ENUM)((int)gameState.Instance.heroType - 1);
        }

        showHero(currentVal);

        yield return 0;
    }

    private IEnumerator selectHeroRight()
    {
        int currentVal = (int)gameState.Instance.heroType;

        var values = Enum.GetValues(typeof(gameState.HEROTYPE_ENUM));

        int lastValue = values.GetUpperBound(0);

        // Stepping right from the last type wraps to paladin; stepping left from value zero wraps
        // to the last type.
        if ((int)gameState.Instance.heroType == lastValue)
        {
            gameState.Instance.heroType = gameState.HEROTYPE_ENUM.paladin;
        }
        else
        {
            gameState.Instance.heroType = (gameState.HEROTYPE_ENUM)((int)gameState.Instance.heroType + 1);
        }

        showHero(currentVal);

        yield return 0;
    }

	/// <summary>
	/// Fades all six texts out over 0.2 s, swaps in the current hero's name, description and stats,
	/// waits one frame, then fades them back in. The new text is not committed here: every alpha
	/// frame commits its mesh, so the text appears during the fade-in.
	/// </summary>
	public IEnumerator fadeAllTexts()
	{
        StartCoroutine(alpha(text_name,0f,0.2f));
        StartCoroutine(alpha(text_Description, 0f, 0.2f));
        StartCoroutine(alpha(text_hp,0f,0.2f));
        StartCoroutine(alpha(text_attack,0f,0.2f));
        StartCoroutine(alpha(text_initiative,0f,0.2f));
        StartCoroutine(alpha(text_crit,0f,0.2f));
        yield return new WaitForSeconds(0.2f);

        text_name.text = heroes[gameState.Instance.heroType.ToString()].nameID;
        text_hp.text = hp.ToString();
        text_attack.text = attRate.ToString();
        text_initiative.text = Mathf.RoundToInt(initiativeRate).ToString();
        text_crit.text = Mathf.RoundToInt(critChance).ToString();
        text_Description.text = heroes[gameState.Instance.heroType.ToString()].descriptionID;

        yield return 0;

        StartCoroutine(alpha(text_name,1.0f,0.2f));
        StartCoroutine(alpha(text_Description, 1.0f, 0.2f));
        StartCoroutine(alpha(text_hp,1.0f,0.2f));
        StartCoroutine(alpha(text_attack,1.0f,0.2f));
        StartCoroutine(alpha(text_initiative,1.0f,0.2f));
        StartCoroutine(alpha(text_crit,1.0f,0.2f));
	}

	/// <summary>
	/// Eases a mesh's alpha from its current value to end over timer seconds using 1 - cos(t·π/2),
	/// which starts slow and ends fast; at t = 0.5 the progress is about 0.29. With timer 0.2 at 60
	/// fps, t reaches 1 in about 12 frames. If t passes 1 on the last frame, Mathf.Lerp clamps it,
	/// so the alpha lands exactly on end.
	/// </summary>
	public IEnumerator alpha(tk2dTextMesh objSpr,float end,float timer)
    {
        // Registering a fresh token makes any earlier alpha on this mesh exit at its next loop
        // check.
        object fade = fades[objSpr] = new object();

        GameObject obj = objSpr.gameObject;

        // The object is activated so that a hidden text can fade in.
        obj.active = true;

        float start = objSpr.color.a;
        float t = 0f;
        while (t<1 && fades[objSpr] == fade)
        {
            t += Time.deltaTime * (1/timer);

            objSpr.color = new Color(objSpr.color.r, objSpr.color.g,objSpr.color.b, Mathf.Lerp(start, end, 1 - Mathf.Cos(t * Mathf.PI * 0.5f)));

            // Gradient meshes draw with color2 as well, so its alpha is eased the same way.
            if(objSpr.useGradient)
            {
                 objSpr.color2 = new Color(objSpr.color2.r, objSpr.color2.g,objSpr.color2.b, Mathf.Lerp(start, end, 1 - Mathf.Cos(t * Mathf.PI * 0.5f)));
            }

            objSpr.Commit();
            yield return true;
        }
	
    }

    /// <summary>
    /// Refreshes the current hero's skills, then binds the four skill buttons to its skill IDs in
    /// order; chooseHeroMenu.use.skillButtons needs at least four entries.
    /// </summary>
    public void showSkills()
    {
        gameState.HEROTYPE_ENUM curHero = gameState.Instance.heroType;

        heroRes h = heroes[curHero.ToString()];

        h.UpdateSkill();

        chooseHeroMenu.use.skillButtons[0].skillBtnINI(h.skill_1_ID, h);
        chooseHeroMenu.use.skillButtons[1].skillBtnINI(h.skill_2_ID, h);
        chooseHeroMenu.use.skillButtons[2].skillBtnINI(h.skill_3_ID, h);
        chooseHeroMenu.use.skillButtons[3].skillBtnINI(h.skill_4_ID, h);
    }
}
