using UnityEngine;
using System.Collections;

/**
* Главный класс слоя меню, описывает стандартные функции для всех меню
*/
public class baseMenu : MonoBehaviour {
	
	/**
	 * ссылка на объект самого меню
	 */
	[SerializeField]GameObject menu;

	IEnumerator Start (){
		menu.transform.position = new Vector3(menu.transform.position.x,menu.transform.position.y,menu.transform.position.z);
		yield return 0;
	}
	
	 /// <summary>
	 /// Opening pauses the game; the closeMenu listener is registered only while this component is
	 /// enabled.
	 /// </summary>
	 void OnEnable (){
		Messenger.Broadcast<bool>("gamePaused",true);
		Messenger.CoAddListener("closeMenu", closeMenu);
	}
	
	 void OnDisable (){
		Messenger.CoRemoveListener("closeMenu", closeMenu);

	}
	
	/**
	 * корутина для закрытия меню
	 */
	private IEnumerator closeMenu (){
		yield return StartCoroutine(tween.use.Slide(menu.transform,this.transform.position.y +100, this.transform.position.y + 600,0.05f,tween.SIDE.VERT));
		Messenger.Broadcast<bool>("gamePaused",false);

		
		// Unpause is broadcast only after the slide ends, then the whole menu object is destroyed.
		Destroy(this.gameObject);
	}


}
