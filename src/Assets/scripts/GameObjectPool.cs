/*
 * Keeps reusable copies of one prefab. The constructor makes count inactive copies. Spawn takes
 * the oldest free copy, or instantiates a new one, places it and activates it. Unspawn deactivates
 * a copy and puts it back in the free list. The all list holds every copy made, so DestroyAll can
 * return them all and Clear can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool {
	private GameObject prefab;
	private Callback<GameObject> initAction;
	private bool setActiveRecursively;
	private List<GameObject> all = new List<GameObject>();
	private List<GameObject> available = new List<GameObject>();

	public GameObjectPool(GameObject prefab, int count, Callback<GameObject> initAction) : this(prefab, count, initAction, false){
	}

	public GameObjectPool(GameObject prefab, int count, Callback<GameObject> initAction, bool setActiveRecursively){
		this.prefab = prefab;
		this.initAction = initAction;
		this.setActiveRecursively = setActiveRecursively;
		for(int i = 0; i < count; i++){
			GameObject o = create();
			setActive(o, false);
			available.Add(o);
		}
	}

	private GameObject create(){
		GameObject o = (GameObject)Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
		// initAction runs once per copy, when the copy is made, not on each Spawn; a null
		// initAction throws here.
		initAction(o);
		all.Add(o);
		return o;
	}

	private void setActive(GameObject o, bool val){
		if(setActiveRecursively) o.SetActiveRecursively(val);
		else o.active = val;
	}

	//objects of a level that was unloaded are gone: they are skipped
	public GameObject Spawn(Vector3 position, Quaternion rotation){
		available.RemoveAll(o => o == null);
		GameObject obj;
		if(available.Count > 0){
			obj = available[0];
			available.RemoveAt(0);
		}else obj = create();
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		setActive(obj, true);
		return obj;
	}

	public void Unspawn(GameObject obj){
		// The Contains check keeps a copy from being listed as free twice, which would let two
		// Spawn calls hand out the same object.
		if(obj == null || available.Contains(obj)) return;
		setActive(obj, false);
		available.Add(obj);
	}

	public void Destroy(GameObject obj){
		Unspawn(obj);
	}

	public void DestroyAll(){
		all.RemoveAll(o => o == null);
		foreach(GameObject o in all) Unspawn(o);
	}

	public void Clear(){
		foreach(GameObject o in all){
			if(o != null) Object.Destroy(o);
		}
		all.Clear();
		available.Clear();
	}
}
