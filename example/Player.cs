// The host's part of the Unity player: builds the levels from the scene files in scenes/ (the Unity scenes are not here),
// starts level 0 and presses buttons (by btnActionID) or objects (by name) through the engine stand-in's input.
using System;
using System.IO;
using UnityEngine;

public static class Player
{
    // A start as a new process of the player would have it: empty game tables, scenes registered, level 0 loaded, up to the main menu.
    public static void Boot(string prefsFile = null)
    {
        foreach (var table in new System.Collections.IDictionary[] { res.menus, res.heroes, res.enemies, res.enemiesUnique, res.fxs, res.tempObjects, res.music, res.items_loot, res.monstersDescriptionsText_ENG, res.ma_description, res.facebookHero_dict })
            table.Clear();
        Messenger.eventTable.Clear();
        for (int i = 0; i < 3; i++)
        {
            string scene = Path.Combine(AppContext.BaseDirectory, "scenes", "level" + i + ".json");
            Host.RegisterLevel(i, () => Host.BuildScene(scene));
        }
        if (prefsFile != null) Host.LoadPrefs(prefsFile);
        Application.LoadLevel(0);
        Host.RunUntil(() => Application.loadedLevel == 1, 30f);
        Host.RunSeconds(3f);
    }

    // The active button whose btnActionID is name, else the active object of that name.
    public static GameObject Find(string name)
    {
        GameObject named = null;
        foreach (GameObject g in Host.Objects)
        {
            if (!g.active) continue;
            baseButton b = g.GetComponent<baseButton>();
            if (b != null && b.btnActionID == name) return g;
            if (named == null && g.name == name) named = g;
        }
        return named;
    }

    // Presses the middle of the object's collider (or its position) and lets the game run for a while.
    public static bool Press(string name, float seconds = 3f)
    {
        GameObject o = Find(name);
        if (o == null) return false;
        Press(o, seconds);
        return true;
    }

    public static void Press(GameObject o, float seconds = 3f)
    {
        Vector3 world = o.collider != null ? o.collider.bounds.center : o.transform.position;
        Host.Press(world - Camera.main.transform.position);
        Host.RunSeconds(seconds);
    }
}
