/*
 * Pauses the game on Start and adds an sprButton to proceedButton using the same action ID that
 * OnEnable registers with Messenger and OnDisable removes.
 */
using UnityEngine;

public class gui_dungeonPassed : MonoBehaviour
{
    [SerializeField]
    private GameObject proceedButton;

    void OnEnable()
    {
        Messenger.AddListener("dungeon_passed_button", dungeon_passed_button);
    }
    void OnDisable()
    {
        Messenger.RemoveListener("dungeon_passed_button", dungeon_passed_button);
    }

    void dungeon_passed_button()
    {
    }

    void Start()
    {
        Messenger.Broadcast("gamePaused", true);
        sprButton b = proceedButton.AddComponent<sprButton>();
        b.btnActionID = "dungeon_passed_button";
    }

}
