/*
 * Base fields shared by items, plus parse, which turns an enum member name into that value through
 * Enum.Parse.
 */
using System;

public class item {
	public enum LOOT_TYPE{scroll,weapon,loot,artifact};
	public enum QUANTITY{single,consumable};

	public string nameID;
	public string sprID;
	public string descriptionID;
	public LOOT_TYPE loot_type;
	public QUANTITY quantity;

	protected static T parse<T>(string val){
		return (T)Enum.Parse(typeof(T),val);
	}
}
