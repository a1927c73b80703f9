/*
 * Shapes one footstep of a drawn path. Each step carries a 100 by 100 trigger BoxCollider that
 * neighbouring steps can hit. SetPiece linecasts 100 units in four directions to choose a straight
 * (8) or corner (9) sprite and a rotation. DrawPiece applies that choice from the second sprite
 * collection, in opaque black.
 */
using UnityEngine;

public class path_footStepHandler : MonoBehaviour {
	tk2dSprite selfSprite;
	public BoxCollider b;	
	
	
	
	int rotation;
	int spriteID=8;
	
	void Awake () {
	if(b==null) {
	b=gameObject.AddComponent<BoxCollider>();
	b.size=new Vector3(100,100,0.1f);
	b.isTrigger=true;}
	}
	
	void Start () {
	}
	
	
	
	public  void DrawPiece(tk2dSprite selfSprite){
		
		SetPiece();
		
	   selfSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[1],spriteID);
	   transform.eulerAngles=new Vector3(0,0,rotation);
	   selfSprite.color=new Color(0,0,0,1);
	}
	
	/// <summary>
	/// Uses the given sprite ID in place of the one SetPiece picks, but still takes SetPiece's
	/// rotation.
	/// </summary>
	public void DrawPiece(tk2dSprite selfSprite,int spriteID) {
       
	   SetPiece();
       selfSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[1],spriteID);
	   transform.eulerAngles=new Vector3(0,0,rotation);
	   selfSprite.color=new Color(0,0,0,1);
	}
	
	/// <summary>
	/// Later checks overwrite earlier ones: among single hits bottom wins, and any matching corner
	/// pair replaces that, the last pair winning. Example: hits on the left and bottom first give
	/// sprite 8 at 180, then the left-bottom pair sets sprite 9 at 90. With no hit, rotation and
	/// spriteID keep their earlier values (0 and 8 on a fresh component).
	/// </summary>
	public void SetPiece() {
        Vector3 rV=gameObject.transform.position+new Vector3(100,0,0);
		Vector3 lV=gameObject.transform.position+new Vector3(-100,0,0);
        Vector3 tV=gameObject.transform.position+new Vector3(0,100,0);
        Vector3 bV=gameObject.transform.position+new Vector3(0,-100,0);
		
		
		
		if(Physics.Linecast(gameObject.transform.position, rV)) {
			rotation =270;
			spriteID=8;
	  }
		
		if(Physics.Linecast(gameObject.transform.position, lV))  {
			rotation =90;
			spriteID=8;
		}
		
		if(Physics.Linecast(gameObject.transform.position, tV)) {
			rotation =0;
			spriteID=8;
		}
		
		if(Physics.Linecast(gameObject.transform.position, bV)) {
			rotation =180;
			spriteID=8;
		}
		
		//corners
	    if(Physics.Linecast(gameObject.transform.position, rV)&&Physics.Linecast(gameObject.transform.position, tV)) {
		    rotation =270;
			spriteID=9;
	   }
		
		if(Physics.Linecast(gameObject.transform.position, lV)&&Physics.Linecast(gameObject.transform.position, tV))  {
			rotation =0;
			spriteID=9;
		}
		
		if(Physics.Linecast(gameObject.transform.position, lV)&&Physics.Linecast(gameObject.transform.position, bV)) {
			rotation =90;
			spriteID=9;
		}
		
		if(Physics.Linecast(gameObject.transform.position, rV)&&Physics.Linecast(gameObject.transform.position, bV)) {
			rotation =180;
			spriteID=9;
		}
	}

	
	
}
