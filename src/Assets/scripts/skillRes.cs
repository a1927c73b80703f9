/// <summary>
/// Holds one skill's values. The constructor also keeps chance and cost as per-level modifiers.
/// setLevel recomputes each val as its valModifier times the level, or times the level minus one
/// when skillName contains "Manual"; such a skill keeps its chance. cost becomes costModifier times
/// the level. For example, a Manual skill at level 3 with valModifier 2 gets val 4.
/// </summary>
public class skillRes {
	public string skillID;
	public string skillName;
	public string spriteID;
	public string description;
	public int level = 1;
	public float val, val2, val3, val4;
	public float valModifier, valModifier2, valModifier3, valModifier4;
	public float chance, chanceModifier;
	public int cost, costModifier;

	public skillRes(string skillID, string skillName, string spriteID, string description,
		float val, float val2, float val3, float val4,
		float valModifier, float valModifier2, float valModifier3, float valModifier4, float chance, int cost){
		this.skillID = skillID;
		this.skillName = skillName;
		this.spriteID = spriteID;
		this.description = description;
		this.val = val; this.val2 = val2; this.val3 = val3; this.val4 = val4;
		this.valModifier = valModifier; this.valModifier2 = valModifier2;
		this.valModifier3 = valModifier3; this.valModifier4 = valModifier4;
		this.chance = chance; chanceModifier = chance;
		this.cost = cost; costModifier = cost;
	}

	//values of the skill at this level, as the skill menu counts them
	public void setLevel(int lvl){
		level = lvl;
		int steps = skillName.Contains("Manual") ? lvl - 1 : lvl;
		if(steps == lvl) chance = chanceModifier * lvl;
		val = valModifier * steps; val2 = valModifier2 * steps;
		val3 = valModifier3 * steps; val4 = valModifier4 * steps;
		cost = costModifier * lvl;
	}
}
