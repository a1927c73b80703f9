/*
 * Base for menus that pause the game while open. On enable it renames the menu object, broadcasts
 * a pause and subscribes its closing coroutine to "closeMenu". Start pushes every active monster
 * to z 6, plays the scroll sound and places the menu 320 units right of the main camera. Closing
 * puts monsters back at z -8, slides the menu up, unpauses and destroys this object. Subclasses
 * may override each of these steps.
 */
using UnityEngine;
using System.Collections;

/**
* Главный класс слоя меню, использует сообщения для добавления событий
*/
public class base_messenger : MonoBehaviour {
	
	/**
	 * ссылка на объект самого меню
	 */
	[SerializeField]protected GameObject menu;
	[SerializeField] protected string _name = "anotherMenu";
	
	public virtual IEnumerator Start (){	
		
		if(dungeonManager.use!=null){
			foreach(monster m in dungeonManager.use.activeMobs.Values){
				m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 6);
			}
		}
		
		if(dungeonGenerator.use != null){
			dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
		}
		
		menu.transform.position = new Vector3(Camera.main.transform.position.x + 320,menu.transform.position.y,menu.transform.position.z);
		yield return 0;
	}
	
	public virtual void OnEnable (){
		menu.name = _name;
		Messenger.Broadcast<bool>("gamePaused",true);
		Messenger.CoAddListener("closeMenu", closeMenu);
	}
	
	/**
	 * корутина для закрытия меню
	 */
	public virtual IEnumerator closeMenu (){
		if(dungeonManager.use!=null){
			foreach(monster m in dungeonManager.use.activeMobs.Values){
				m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, -8);
			}
		}
		// The unpause and the destroy wait for the slide to finish, so the game stays paused
		// during the closing animation.
		yield return StartCoroutine(tween.use.Slide(menu.transform,this.transform.position.y +100, this.transform.position.y + 600,0.05f,tween.SIDE.VERT));
		
		Messenger.Broadcast<bool>("gamePaused",false);

		
		Destroy(this.gameObject);
	}




}
