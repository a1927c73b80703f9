using System.Linq;
using UnityEngine;

// Starts a run as the player does it: main menu, choose hero (browsing with selectHero_right), startGame, on a seeded Random.
public static class Play
{
    public static readonly string[] heroes = { "paladin", "vampire", "brewer", "assassin", "alchemist" };

    // prefs run before the boot, so the game reads what they set as a saved profile.
    public static void Menu(int seed = 1, System.Action prefs = null)
    {
        // The seed is set after the reset and before the boot, so the dungeon generated on each
        // seed can be repeated.
        Host.Reset();
        Random.seed = seed;
        PlayerPrefs.SetInt("firstTime", 0);
        // These defaults come before prefs, so prefs can override them; Continue sets dungeonLevel
        // to 2.
        PlayerPrefs.SetInt("dungeonLevel", 60);
        if (prefs != null) prefs();
        Player.Boot();
    }

    public static void NewRun(string hero = "paladin", int seed = 1, System.Action beforeStart = null, System.Action prefs = null)
    {
        Menu(seed, prefs);
        // This runs after the boot and before the hero is chosen. It is the place to change
        // gameState.
        if (beforeStart != null) beforeStart();
        Player.Press("toChooseHeroMenu");
        // hero must be one of heroes, or the loop runs past the end of the array.
        for (int i = 0; heroes[i] != hero; i++) Player.Press("selectHero_right", 1f);
        Player.Press("startGame", 6f);
    }

    // A saved run restored with the main menu's Continue, as dungeonManager.autoSave saves it (saveData_vars: hero_dungeon_mood_weapon_hearts_attack_antidotes, saveData_loot).
    public static void Continue(string vars, string loot = "", System.Action prefs = null, int seed = 1)
    {
        Menu(seed, () =>
        {
            PlayerPrefs.SetInt("dungeonLevel", 2);
            PlayerPrefs.SetInt("monstersKilledNum", 7);
            PlayerPrefs.SetInt("continueGame", 1);
            PlayerPrefs.SetString("saveData_vars", vars);
            PlayerPrefs.SetString("saveData_loot", loot);
            if (prefs != null) prefs();
        });
        Player.Press("g_continue", 6f);
    }

    // Dungeon 1 of seed 1 with its first reachable monster (a goblin at cell 4, 4 hearts, attack 1) revealed and the handbook closed; before runs ahead of the reveal.
    public static monster Revealed(System.Action<monster> before = null)
    {
        NewRun("paladin", 1);
        // OpenWayTo digs for every monster it tries, so the cells opened depend on allMobs order.
        monster m = dungeonManager.use.allMobs.First(x => OpenWayTo(x.parentTile));
        if (before != null) before(m);
        PressCell(m.parentTile);
        CloseMenus();
        return m;
    }

    // The text of the active object of that name or path.
    public static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

    // Whether an active text holds text.
    public static bool Shown(string text) { return Host.Objects.Any(g => g.active && g.GetComponent<tk2dTextMesh>() != null && g.GetComponent<tk2dTextMesh>().text != null && g.GetComponent<tk2dTextMesh>().text.Contains(text)); }

    // The first active T, or null.
    public static T Shown<T>() where T : Component
    {
        foreach (GameObject o in Host.Objects) if (o.active && o.GetComponent<T>() != null) return o.GetComponent<T>();
        return null;
    }

    // The first grid cell (by id) for which test holds, or null.
    public static cellTile FindCell(System.Predicate<cellTile> test) { return dungeonGenerator.use.cellTilesList.Find(test); }

    // Presses a grid cell as the player does (its collider, through the game's click handling).
    public static void PressCell(cellTile c, float seconds = 1f) { Player.Press(c.selfObject, seconds); }

    // Presses every active closeMenu button (e.g. the monster handbook) until none is left.
    public static void CloseMenus() { for (int i = 0; i < 5 && Player.Press("closeMenu", 1f); i++) { } }

    // Digs the shortest way through closed unblocked cells (not monsters, traps, npcs, quest objects) from the opened area up to target, leaving target itself closed but pressable.
    public static bool OpenWayTo(cellTile target)
    {
        var cells = dungeonGenerator.use.cellTilesList;
        int cols = dungeonGenerator.use.columns;
        var from = new System.Collections.Generic.Dictionary<int, int>();
        var queue = new System.Collections.Generic.Queue<int>();
        // This is a breadth-first search seeded with every opened cell, each marked -1 as a start
        // of the way.
        foreach (cellTile c in cells) if (c.opened) { from[c.id] = -1; queue.Enqueue(c.id); }
        while (queue.Count > 0 && !from.ContainsKey(target.id))
        {
            cellTile c = cells[queue.Dequeue()];
            // Closed cells that hold blocks, monsters, traps, npcs or quest objects are reached
            // but never expanded. Such a cell can end a way but cannot lie on one.
            if (!c.opened && (c.blocked || System.Array.IndexOf(new[] { cellTile.CONTAINS.monster, cellTile.CONTAINS.trap, cellTile.CONTAINS.npc, cellTile.CONTAINS.questObject }, c._contains) >= 0)) continue;
            // The column checks keep left and right from wrapping to another row; ids above or
            // below the grid fail the bounds check. With cols = 5, cell 10 at column 0 gives -1,
            // 11, 5 and 15.
            foreach (int n in new[] { c.column > 0 ? c.id - 1 : -1, c.column < cols - 1 ? c.id + 1 : -1, c.id - cols, c.id + cols })
                if (n >= 0 && n < cells.Count && !from.ContainsKey(n)) { from[n] = c.id; queue.Enqueue(n); }
        }
        if (!from.ContainsKey(target.id)) return false;
        var path = new System.Collections.Generic.List<cellTile>();
        // The walk starts at target's predecessor, so target stays closed. Inserting each cell at
        // the front makes the dig go outward from the opened area.
        for (int id = from[target.id]; id >= 0; id = from[id]) if (!cells[id].opened) path.Insert(0, cells[id]);
        foreach (cellTile c in path)
            for (int i = 0; i < 5 && !c.opened; i++) { PressCell(c); CloseMenus(); }
        // This reports whether target can be pressed, not whether every dug cell opened.
        return target.passible && !target.blocked;
    }
}
