/*
 * Clickable pedestal that, on its first click, broadcasts findRelicQuest and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class rostrum : baseObject
{
    bool isPressed;
    //-------
    void Start()
    {

    }
    //-------
    public override void OnEnable()
    {
        base.OnEnable();
    }
    //-------
    public override IEnumerator clicked()
    {
        yield return null;
        // The flag is checked after a one-frame wait, so several clicks in that frame still act
        // only once.
        if (isPressed)
        {
            yield break;
        }
        isPressed = true;
        Messenger.Broadcast("findRelicQuest");
        Destroy(gameObject);
    }

}
