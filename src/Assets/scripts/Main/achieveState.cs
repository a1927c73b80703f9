/*
 * Run counters and the best percentage reached for each achievement id, kept on one object that
 * Instance creates on first use.
 */
using UnityEngine;
using System.Collections.Generic;

//counters of the run and the progress (percent) of each reported achievement
public class achieveState : MonoBehaviour {
	private static achieveState instance;

	public int coinTOTAL, gladiator, clear, trap, loot, ressurectTime, scrolls;
	public int freezeTOTAL, polymophTOTAL, fireballTOTAL;
	public Dictionary<string, float> progress = new Dictionary<string, float>();

	public static achieveState Instance{
		get{
			if(instance == null){
				instance = new GameObject("achieveState").AddComponent<achieveState>();
			}
			return instance;
		}
	}

	public void updateAchieve(float current, float target, string id){
		// For example, 3 of 4 gives 75 and 6 of 4 caps at 100; a lower later value never replaces
		// a stored one.
		float val = Mathf.Min(100f, current / target * 100f);
		float old;
		if(!progress.TryGetValue(id, out old) || val > old) progress[id] = val;
	}
}
