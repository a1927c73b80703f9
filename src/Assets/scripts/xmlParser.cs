/*
 * Reads localized game data from XML text assets under Resources and turns it into dictionaries or
 * a skillRes. Every loader appends a fixed subpath to currentPath, so currentPath must name a
 * localization folder, such as locEngPath, before any call. Resources.Load returns null when no
 * asset exists at the path, and reading its text then throws NullReferenceException. Instance
 * creates a GameObject carrying this component the first time it is read, and OnApplicationQuit
 * clears the static reference.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

public class xmlParser : MonoBehaviour {
    public string currentPath;
    public const string locEngPath = "localization/eng";
    public const string locRuPath = "localization/ru";

    private static xmlParser instance;
    public static xmlParser Instance {
        get {
            if (instance == null) {
                instance = new GameObject("xmlParser").AddComponent<xmlParser>();
            }

            return instance;
        }
    }

    public void OnApplicationQuit() {
        instance = null;
    }

    /// <summary>
    /// Maps each monster's id text to a pair holding its first attribute value and its description
    /// text. GetElementsByTagName finds monster elements at any depth.
    /// </summary>
    public Dictionary<string, string[]> LoadMonsterInfo() {
        Dictionary<string, string[]> dicToReturn = new Dictionary<string, string[]>();
        string path = currentPath + "/monsters/descriptions";

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList ndList = xmlDoc.GetElementsByTagName("monster");

        // These are declared outside the loop, so a monster missing id or description keeps the
        // previous monster's value; a repeated id makes Add throw ArgumentException.
        string monsterNameNode = null;
        string monsterID = null;
        string monsterDesc = null;

        foreach (XmlNode node in ndList) {
            XmlNodeList ndChildList = node.ChildNodes;
            XmlAttribute attribute = node.Attributes[0];
            monsterNameNode = attribute.Value;
            
            foreach (XmlNode ndChild in ndChildList) {
                if (ndChild.Name == "id") {
                    monsterID = ndChild.InnerText;
                } else if (ndChild.Name == "description") {
                    monsterDesc = ndChild.InnerText;
                }
            }

            dicToReturn.Add(monsterID, new string[] {monsterNameNode, monsterDesc});

        }

        return dicToReturn;
    }

    /// <summary>
    /// Collects the six known child elements of every hero element, each under its own name;
    /// unknown children are ignored and missing ones are simply absent. A second occurrence of any
    /// of these names, in the same or another hero element, makes Add throw ArgumentException.
    /// </summary>
    public Dictionary<string, string> LoadHeroInfo(string heroName) {
        Dictionary<string, string> dicToReturn = new Dictionary<string, string>();
        string path = currentPath + "/heroes/" + heroName;

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList ndList = xmlDoc.GetElementsByTagName("hero");

        foreach (XmlNode node in ndList) {
            XmlNodeList ndChildList = node.ChildNodes;
            foreach (XmlNode ndChild in ndChildList) {
                if (ndChild.Name == "heroName") {
                    dicToReturn.Add("heroName", ndChild.InnerText);
                } else if (ndChild.Name == "heroSkill_1") {
                    dicToReturn.Add("heroSkill_1", ndChild.InnerText);
                } else if (ndChild.Name == "heroSkill_2") {
                    dicToReturn.Add("heroSkill_2", ndChild.InnerText);
                } else if (ndChild.Name == "heroSkill_3") {
                    dicToReturn.Add("heroSkill_3", ndChild.InnerText);
                } else if (ndChild.Name == "heroSkill_4") {
                    dicToReturn.Add("heroSkill_4", ndChild.InnerText);
                } else if (ndChild.Name == "heroDescription") {
                    dicToReturn.Add("heroDescription", ndChild.InnerText);
                }
            }
        }

        return dicToReturn;
    }

    /// <summary>
    /// Builds item_loot records keyed by each loot element's first attribute value; a repeated key
    /// makes Add throw ArgumentException.
    /// </summary>
    public Dictionary<string, item_loot> LoadLootInfo() {
        Dictionary<string, item_loot> dicToReturn = new Dictionary<string, item_loot>();
        string path = currentPath + "/loot/loot";

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList ndList = xmlDoc.GetElementsByTagName("loot");

        string itemName = null;
        string iconID = null;
        string description = null;
        string quantity = null;
        string type = null;
        bool isCast = false;
        int cost = 0;
        string saltype = "hearts";
        string loot_type = null;
        int durValue = 1;
        int dmgValue = 0;

        foreach (XmlNode node in ndList) {
            XmlNodeList ndChildList = node.ChildNodes;
            XmlAttribute attribute = node.Attributes[0];
            itemName = attribute.Value;
            // These five values reset for every item, so a missing element falls back to not
            // castable, cost 0, salvage type hearts, durability 1 and damage 0. iconID,
            // description, quantity, type and loot_type are not reset and carry over from the
            // previous item when absent.
            isCast = false; cost = 0; saltype = "hearts"; durValue = 1; dmgValue = 0;

            foreach (XmlNode ndChild in ndChildList) {
                if (ndChild.Name == "iconSpriteID") {
                    iconID = ndChild.InnerText;
                } else if (ndChild.Name == "description") {
                    description = ndChild.InnerText;
                } else if (ndChild.Name == "quantity") {
                    quantity = ndChild.InnerText;
                } else if (ndChild.Name == "type") {
                    type = ndChild.InnerText;
                } else if (ndChild.Name == "isCastable") {
                    // Convert.ToBoolean accepts only true or false, in any letter case and with
                    // surrounding whitespace; text such as 1 throws FormatException.
                    isCast = Convert.ToBoolean(ndChild.InnerText);
                } else if (ndChild.Name == "salvageType") {
                    saltype = ndChild.InnerText;
                } else if (ndChild.Name == "salvageCost") {
                    // Integers here are parsed with the current culture, unlike the floats in
                    // LoadSkillInfo.
                    cost = Convert.ToInt32(ndChild.InnerText);
                } else if (ndChild.Name == "loot_type") {
                    loot_type = ndChild.InnerText;
                } else if (ndChild.Name == "durability") {
                    durValue = Convert.ToInt32(ndChild.InnerText);
                } else if (ndChild.Name == "damageValue") {
                    dmgValue = Convert.ToInt32(ndChild.InnerText);
                }
            }

            dicToReturn.Add(itemName, new item_loot(itemName, iconID, description, quantity, type, isCast, cost, saltype, loot_type, durValue, dmgValue));

        }

        return dicToReturn;
    }

    /// <summary>
    /// Maps each ability element's first attribute to an array of that value and its second
    /// attribute. The attributes are taken by position, so their order in the XML decides which is
    /// the ID and which is the icon. The path and a completion message go to the Unity console.
    /// </summary>
    public Dictionary<string, string[]> LoadAbilityInfo() {
        Dictionary<string, string[]> dicToReturn = new Dictionary<string, string[]>();
        string path = currentPath + "/skills/abilities";
        print(path);

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList ndList = xmlDoc.GetElementsByTagName("ability");

        string abilityID = null;
        string iconID = null;

        foreach (XmlNode node in ndList) {
            XmlAttribute idAttribute = node.Attributes[0];
            XmlAttribute iconAttribute = node.Attributes[1];
            abilityID = idAttribute.Value;
            iconID = iconAttribute.Value;
            dicToReturn.Add(abilityID, new string[] {abilityID, iconID});
        }
        print("LOAD ABILITIES DONE");

        return dicToReturn;
    }

    /// <summary>
    /// Reads one skill file at currentPath/skills/heroType/skillName into a skillRes. All skill
    /// elements feed the same variables, so with several elements later values overwrite earlier
    /// ones; any element that is absent leaves its value at null or 0.
    /// </summary>
    public skillRes LoadSkillInfo(string skillName, string heroType) {
        skillRes resToReturn;
        string path = currentPath + "/skills/" + heroType + "/" + skillName;

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList ndList = xmlDoc.GetElementsByTagName("skill");

        string skillNm = null;
        string iconID = null;
        string description = null;
        string skillID = null;

        float power = 0.0f;
        float power2 = 0.0f;
        float power3 = 0.0f;
        float power4 = 0.0f;
        float chance = 0.0f;
        int price = 0;

        float mod = 0.0f;
        float mod2 = 0.0f;
        float mod3 = 0.0f;
        float mod4 = 0.0f;

        foreach (XmlNode node in ndList) {
            XmlNodeList ndChildList = node.ChildNodes;
            foreach (XmlNode ndChild in ndChildList) {
                if (ndChild.Name == "skillName") {
                    skillNm = ndChild.InnerText;
                } else if (ndChild.Name == "iconSpriteID") {
                    iconID = ndChild.InnerText;
                } else if (ndChild.Name == "description") {
                    description = ndChild.InnerText;
                } else if (ndChild.Name == "skillID") {
                    skillID = ndChild.InnerText;
                } else if (ndChild.Name == "skillPower") {
                    // Floats are parsed with the invariant culture, so 0.5 reads as one half even
                    // on devices whose locale uses a comma as the decimal separator.
                    power = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                } else if (ndChild.Name == "skillPower2") {
                    power2 = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                } else if (ndChild.Name == "skillPower3") {
                    power3 = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                } else if (ndChild.Name == "skillPower4") {
                    power4 = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                } else if (ndChild.Name == "skillChance") {
                    chance = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                } else if (ndChild.Name == "skillPrice") {
                    // The price is parsed with the current culture and must be a whole number;
                    // 10.5 throws FormatException.
                    price = Convert.ToInt32(ndChild.InnerText);
                } else if (ndChild.Name == "skillMod") {
                    mod = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                } else if (ndChild.Name == "skillMod2") {
                    mod2 = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                } else if (ndChild.Name == "skillMod3") {
                    mod3 = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                } else if (ndChild.Name == "skillMod4") {
                    mod4 = Convert.ToSingle(ndChild.InnerText, CultureInfo.InvariantCulture);
                }
            }
        }

        // Arguments follow the constructor's order: the four powers, then the four modifiers, then
        // chance and price.
        resToReturn = new skillRes(skillID, skillNm, iconID, description, power, power2, power3, power4, mod, mod2, mod3, mod4, chance, price);

        return resToReturn;
    }

}
