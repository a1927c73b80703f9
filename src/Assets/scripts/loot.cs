/*
 * Pairs a loot name with a sprite key prefixed by "loot_".
 */
using UnityEngine;

public class loot
{
    public string spriteID;
    public string name;

    public loot(string spriteID, string name)
    {
        this.spriteID = "loot_" + spriteID;
        this.name = name;
    }
}
