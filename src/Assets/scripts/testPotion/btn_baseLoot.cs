/*
 * Drives a 75-by-75 clickable inventory slot with a clamped stack count that hides itself at zero
 * and empties the slot. Start adds the collider, runs the subclass setup hook, then starts a
 * polling coroutine. Each frame, that coroutine plays a press animation when the button goes down
 * over the collider and calls the virtual clicked hook when it comes up over it. Subclasses fill
 * in clicked, childStart, shuffleActionBar and ChangePlace, which are empty here.
 */
using UnityEngine;
using System.Collections;

public class btn_baseLoot : MonoBehaviour {

	public tk2dBaseSprite selfSprite;
	public STATE state = STATE.opened;
	public tk2dTextMesh numberText;

	public string baseID;
	
	public item_loot _item;

	/// <summary>
	/// Backing store for amount, kept within 0..99 by the setter.
	/// </summary>
	private int _amount;

	public int amount{
		get{
			return _amount;
		}
		set{
			// Out-of-range values are clamped, so 120 becomes 99 and -5 becomes 0, which empties
			// the slot.
			_amount =  Mathf.Clamp(value,0,99);
			if(_amount==0){
				numberText.gameObject.active = false;
				// makeEmpty clears _item, so the consumable check below then hides the count as
				// well.
				makeEmpty();
			}else{
				numberText.gameObject.active = true;
				StartCoroutine(reScale());
            }
            // Counts show only for consumable items; the text is still updated while hidden.
            if (_item == null || _item.quantity != item_loot.QUANTITY.consumable)
            {
                numberText.gameObject.active = false;
			}
			numberText.text = _amount.ToString();
			numberText.Commit();
		}
	}

	public IEnumerator reScale(){
		// Pulses the sprite to 1.15 and back to 1, taking 0.1s each way.
		yield return guiController.use.StartCoroutine(tween.use.ScaleSprite(selfSprite,1.15f,0.1f,tween.OBJSTATE.None));
		yield return guiController.use.StartCoroutine(tween.use.ScaleSprite(selfSprite,1f,0.1f,tween.OBJSTATE.None));
	}

	/// <summary>
	/// Resets the slot to its base sprite and opened state, then lets the subclass compact its bar.
	/// </summary>
	public virtual void makeEmpty(){
		_item = null;
		selfSprite.spriteId = selfSprite.GetSpriteIdByName(baseID);
		state = STATE.opened;
		
		shuffleActionBar();
	}

	public virtual void shuffleActionBar(){
	}

	public virtual void ChangePlace(item_loot _item,string sprID,int val){
	}

	void Start(){
		BoxCollider coll = gameObject.AddComponent<BoxCollider>();
		coll.size = new Vector3(75f,75f,1f);
		childStart();
		StartCoroutine(coClick());
	}

	public virtual void childStart(){

	}

	public IEnumerator coClick(){
		btn_baseLoot tempScript = this;
		while(true){
			// Press and release are tested separately, so clicked depends only on where the button
			// is released.
			if(Input.GetMouseButtonDown(0)&&tempScript!=null&&!dungeonManager.isGamePaused){
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if ( collider.Raycast(ray,out hit,Mathf.Infinity))
				{
					StartCoroutine(clickAnimHandler());
				}
			}
			if(Input.GetMouseButtonUp(0)&&tempScript!=null&&!dungeonManager.isGamePaused){
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if ( collider.Raycast(ray,out hit,Mathf.Infinity))
				{
					clicked();
				}
			}
			yield return 0;
		}
	}
	
	public virtual void clicked(){

	}
	
	public IEnumerator flash(){
		// Tints the sprite grey for 0.1s, then sets it to black.
		selfSprite.color = new Color(0.4f,0.4f,0.4f,1f);
		yield return new WaitForSeconds(0.1f);
		selfSprite.color = new Color(0,0,0,1f);
	}
		
	//<--анимация нажатия кнопки-->
	public IEnumerator clickAnimHandler(){
		yield return guiController.use.StartCoroutine(tween.use.ScaleObject(selfSprite.transform,1.15f,0.1f,true));
		guiController.use.StartCoroutine(flash());
		yield return guiController.use.StartCoroutine(tween.use.ScaleObject(selfSprite.transform,1,0.1f,true));
	}
	//<--анимация нажатия кнопки-->

    public enum STATE
    {
        opened,
        filled
    }

}
