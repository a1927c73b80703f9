/*
 * Bat monster that speeds up its hurt and attack clips on every enable. Before each base attack, a
 * roll of 0 to 2 (3 of 101 outcomes) poisons the hero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class bat : monster
{
	public bat()
	{
		
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		
		animation[prefixID + "_Hurt"].speed = 4f;
		animation[prefixID + "_Attack"].speed = 2f;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override IEnumerator Attack()
	{
		 if(Random.Range(0,101) <= 2) {
			gameState.Instance.hScript.isPoisoned = true;
		}
		return base.Attack();
	}
}
