/*
 * Shows the dungeon number. The dungeonNum setter rewrites the label, and Start keeps gameState
 * across scene loads, resets it and shows its current level.
 */
using UnityEngine;

public class chooseMenuController : MonoBehaviour {
	public tk2dTextMesh dungeonNumText;
	private  int _dungeonNum = 1;
	public int dungeonNum {
		get{ 
			return _dungeonNum;
		} 
		set{
			_dungeonNum = value;
			dungeonNumText.text = "Dungeon: "+_dungeonNum;
			dungeonNumText.Commit();
		}
	}
	void Start () {
		DontDestroyOnLoad(gameState.Instance);
		gameState.Instance.startState();
		dungeonNum = gameState.Instance.currentDungeonLevel;
	}
	
}
