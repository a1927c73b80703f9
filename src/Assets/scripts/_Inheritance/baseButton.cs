using UnityEngine;
using System.Collections;

/// <summary>
/// Base for clickable buttons. It polls for clicks every frame and runs coClick when the ray hits
/// this collider.
/// </summary>
public class baseButton : MonoBehaviour {

    //string - id кнопки, всегда должен быть заполнен коректно.
    public string btnActionID;
    //****корутина или функция стартующая не в новом потоке
    public bool isCoroutine;
    // Если true - кнопка сможет работать при паузе.
    public bool affectPause;
    //Если true то только локально блокируем эту кнопку
    public bool blocked;
    //для отображения покнопке 
    public bool isPressed;
    //не нажимать на эту кнопку когда зажата предыдущая производится отсчет
    public bool rapidButton;

    //IMPORTANT - если true - то кнопка игнорит действия.
    public bool additionalBlock = false;
    public bool isTipActive = false;
    public virtual void Start()
    {
	
	}
	
    public virtual void OnEnable()
    {
        // Polling starts again on each enable.
        StartCoroutine(waitForClick());
    }

    public IEnumerator waitForClick()
    {
        // Clicks in the first 0.1 s after enabling are ignored.
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (blocked == false) {
                    // While the game is paused, only buttons with affectPause respond.
                    if (gameState.Instance.isGamePaused == false || affectPause == true)
                    {
                        RaycastHit hit;
                        if (isPressed == false && additionalBlock == false )
                            if (collider.Raycast(ray, out hit, Mathf.Infinity))
                                {
                                    // The sound runs on gameState, so it keeps playing if this
                                    // button's action destroys it.
                                    gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music["clik"]));
                                    StartCoroutine(coClick());
                                    // Once set, the button ignores clicks until isPressed is set
                                    // back to false. This class never clears it.
                                    isPressed = true;
                                }
                    }           
                }
            }
            yield return 0;
        }
    }

    public virtual IEnumerator coClick()
    {
        yield return 0;
    }
}
