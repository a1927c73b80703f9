/*
 * Skeleton monster whose Start speeds its hurt clip to 4x and its attack clip to 5x.
 */
using UnityEngine;

public class skeleton : monster {
	
	public override void Awake (){
		base.Awake();
	}
	
	public override void OnEnable (){
		base.OnEnable();
	}
	
	public override void Start (){
		
		base.Start();
		
		animation[prefixID+"_Hurt"].speed = 4;
		animation[prefixID+"_Attack"].speed = 5;
	}
	 
}
