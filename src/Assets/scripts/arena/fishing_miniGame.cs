/*
 * Each Awake stores the newest instance in the static use field.
 */
using UnityEngine;

public class fishing_miniGame : MonoBehaviour {

	public static fishing_miniGame use;
	public baseButton btn;
	public bool paused;

	private void Awake() {
		use = this;
	}
}
