using System.Collections.Generic;
using UnityEngine;

//small utility for deactivating a bunch of objects

public static class objUtility
{
    /// <summary>
    /// Named groups of objects that are switched on or off together. The first list stored under an
    /// id stays until ClearTable, ClearAll or OverrideTable removes it.
    /// </summary>
    public static Dictionary<string, List<GameObject>> gameObjects = new Dictionary<string, List<GameObject>>();

    public static void ClearAll()
    {
        gameObjects.Clear();
    }

    public static void ClearTable(string id)
    {
        gameObjects.Remove(id);
    }

    /// <summary>
    /// Removes the id first because processAdding ignores an id that is already present.
    /// </summary>
    public static void OverrideTable(string id, List<GameObject> obj)
    {
        gameObjects.Remove(id);
        processAdding(id, obj);
    }

    public static void AddObjects(string id, GameObject obj0)
    {
        List<GameObject> tempObjects = new List<GameObject>();

        tempObjects.Add(obj0);

        processAdding(id, tempObjects);
    }

    public static void AddObjects(string id, GameObject obj0, GameObject obj1)
    {
        List<GameObject> tempObjects = new List<GameObject>();

        tempObjects.Add(obj0);
        tempObjects.Add(obj1);

        processAdding(id, tempObjects);
    }

    public static void AddObjects(string id, GameObject obj0, GameObject obj1, GameObject obj2)
    {
        List<GameObject> tempObjects = new List<GameObject>();

        tempObjects.Add(obj0);
        tempObjects.Add(obj1);
        tempObjects.Add(obj2);

        processAdding(id, tempObjects);
    }

    public static void AddObjects(string id, GameObject obj0, GameObject obj1, GameObject obj2, GameObject obj3)
    {
        List<GameObject> tempObjects = new List<GameObject>();

        tempObjects.Add(obj0);
        tempObjects.Add(obj1);
        tempObjects.Add(obj2);
        tempObjects.Add(obj3);

        processAdding(id, tempObjects);
    }

    public static void AddObjects(string id, GameObject obj0, GameObject obj1, GameObject obj2, GameObject obj3, GameObject obj4)
    {
        List<GameObject> tempObjects = new List<GameObject>();

        tempObjects.Add(obj0);
        tempObjects.Add(obj1);
        tempObjects.Add(obj2);
        tempObjects.Add(obj3);
        tempObjects.Add(obj4);

        processAdding(id, tempObjects);
    }

    public static void AddObjects(string id, GameObject obj0, GameObject obj1, GameObject obj2, GameObject obj3, GameObject obj4, GameObject obj5)
    {
        List<GameObject> tempObjects = new List<GameObject>();

        tempObjects.Add(obj0);
        tempObjects.Add(obj1);
        tempObjects.Add(obj2);
        tempObjects.Add(obj3);
        tempObjects.Add(obj4);
        tempObjects.Add(obj5);

        processAdding(id, tempObjects);
    }
	
	/// <summary>
	/// The list is stored by reference, so later changes the caller makes to it show up in the
	/// table.
	/// </summary>
	public static void manualAddObjects(string id, List<GameObject> obj)
	{
		processAdding(id,obj);
	}

    /// <summary>
    /// An existing id is left untouched, and the new list is dropped without notice.
    /// </summary>
    public static void processAdding(string id, List<GameObject> addingObjects)
    {
        if (!gameObjects.ContainsKey(id))
        {
            gameObjects.Add(id, addingObjects);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown id; ActivateObject behaves the same way.
    /// </summary>
    public static void DeactivateObject(string id)
    {
        foreach (GameObject a in gameObjects[id])
        {
            a.active = false;
        }
    }

    public static void ActivateObject(string id)
    {
        foreach (GameObject a in gameObjects[id])
        {
            a.active = true;
        }
    }
}
