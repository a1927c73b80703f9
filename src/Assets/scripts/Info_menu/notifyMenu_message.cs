/*
 * Message popup built on base_messenger. SetMessage sets the text and makes maxChars equal to its
 * length so the whole message is shown. Disabling the popup removes its "closeMenu" listener.
 */
using UnityEngine;

public class notifyMenu_message : base_messenger {

    [SerializeField]
    protected tk2dTextMesh messageTextMesh;

	public void SetMessage(string message)
    {
        messageTextMesh.text = message;
        messageTextMesh.maxChars = message.Length;
        messageTextMesh.Commit();
    }
    public override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Unregisters closeMenu when the popup is disabled, so a destroyed popup no longer answers
    /// "closeMenu".
    /// </summary>
    void OnDisable()
    {
        Messenger.CoRemoveListener("closeMenu", closeMenu);  
        
    }
}
