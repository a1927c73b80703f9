using UnityEngine;

// Starts a run as the player does it: main menu, choose hero (browsing with selectHero_right), startGame, on a seeded Random.
public static class Play
{
    public static readonly string[] heroes = { "paladin", "vampire", "brewer", "assassin", "alchemist" };

    public static void Menu(int seed = 1)
    {
        Host.Reset();
        Random.seed = seed;
        PlayerPrefs.SetInt("firstTime", 0);
        PlayerPrefs.SetInt("dungeonLevel", 60);
        Player.Boot();
    }

    public static void NewRun(string hero = "paladin", int seed = 1, System.Action beforeStart = null)
    {
        Menu(seed);
        if (beforeStart != null) beforeStart();
        Player.Press("toChooseHeroMenu");
        for (int i = 0; heroes[i] != hero; i++) Player.Press("selectHero_right", 1f);
        Player.Press("startGame", 6f);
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
        foreach (cellTile c in cells) if (c.opened) { from[c.id] = -1; queue.Enqueue(c.id); }
        while (queue.Count > 0 && !from.ContainsKey(target.id))
        {
            cellTile c = cells[queue.Dequeue()];
            if (!c.opened && (c.blocked || System.Array.IndexOf(new[] { cellTile.CONTAINS.monster, cellTile.CONTAINS.trap, cellTile.CONTAINS.npc, cellTile.CONTAINS.questObject }, c._contains) >= 0)) continue;
            foreach (int n in new[] { c.column > 0 ? c.id - 1 : -1, c.column < cols - 1 ? c.id + 1 : -1, c.id - cols, c.id + cols })
                if (n >= 0 && n < cells.Count && !from.ContainsKey(n)) { from[n] = c.id; queue.Enqueue(n); }
        }
        if (!from.ContainsKey(target.id)) return false;
        var path = new System.Collections.Generic.List<cellTile>();
        for (int id = from[target.id]; id >= 0; id = from[id]) if (!cells[id].opened) path.Insert(0, cells[id]);
        foreach (cellTile c in path)
            for (int i = 0; i < 5 && !c.opened; i++) { PressCell(c); CloseMenus(); }
        return target.passible && !target.blocked;
    }
}
