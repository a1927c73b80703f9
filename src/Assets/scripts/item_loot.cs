/// <summary>
/// A loot item built from strings and numbers. The constructor copies the IDs and numbers and
/// converts quantity, type, salvage_type and loot_type from their names with parse. Enum.Parse here
/// is case-sensitive and throws ArgumentException on a name that is not in the enum, so the data
/// must use the exact member names, such as fireball_type or gold. quality is not an argument and
/// stays common.
/// </summary>
public class item_loot : item {
	public enum TYPE{none,
		angelBoots_type,icePrison_type,fireball_type,firstStrike_type,power_type,thunder_type,
		moveEnemy_type,polymorph_type,invisibility_type,poison_type,curse_type,
		lantern_type,compas_type,treasureMap_type,ringHealth_type,attack_type,armor_type,
		agil_type,hmask_type,sword_type,crit_type,shield_type,res_stone,spikes_type};
	public enum SALVAGE_TYPE{hearts,gold};
	public enum QUALITY{common,uncommon,rare};

	public TYPE type;
	public bool isCastable;
	public int salvageCost;
	public SALVAGE_TYPE salvage_type;
	public int durability;
	public int damageValue;
	public QUALITY quality = QUALITY.common;

	public item_loot(string nameID,string sprID,string descriptionID,string quantity,string type,bool isCastable,
		int salvageCost,string salvage_type,string loot_type,int durability,int damageValue){
		this.nameID = nameID;
		this.sprID = sprID;
		this.descriptionID = descriptionID;
		this.quantity = parse<QUANTITY>(quantity);
		this.type = parse<TYPE>(type);
		this.isCastable = isCastable;
		this.salvageCost = salvageCost;
		this.salvage_type = parse<SALVAGE_TYPE>(salvage_type);
		this.loot_type = parse<LOOT_TYPE>(loot_type);
		this.durability = durability;
		this.damageValue = damageValue;
	}
}
