/*
 * Shows a message together with an icon. maxChars is set to the message length so the text mesh
 * can hold the whole message.
 */
using UnityEngine;

public class motifyMenu_messageSprite : notifyMenu_message {

    [SerializeField]
    tk2dSprite mSprite;

	public void SetMessageSprite(string message,tk2dSpriteCollectionData spriteData, string spriteID)
    {
        messageTextMesh.text = message;
        messageTextMesh.maxChars = message.Length;
        messageTextMesh.Commit();
        // Switching to index 0 of the new collection first makes the name lookup below search that
        // collection.
        mSprite.SwitchCollectionAndSprite(spriteData, 0);
        mSprite.spriteId = mSprite.GetSpriteIdByName(spriteID);
    }

}
