/*
 * Makes a button play glow and press feedback on a bordered icon, then broadcast its action ID
 * through Messenger. Start finds the child "border" and "border/icon" sprites and starts a
 * repeating glow while isTipActive is set. coClick turns the glow off and plays either a
 * scale-and-tint pulse or a tint only. It then broadcasts btnActionID, sending it either normally
 * or as a coroutine. isPressed stays true until the feedback ends, plus 0.4s unless rapidButton is
 * set.
 */
using UnityEngine;
using System.Collections;

public class glowButton : baseButton {

	public tk2dBaseSprite selfSprite;
	public tk2dBaseSprite borderSprite;

    public bool dontNeedResize;
    public bool isResize=true;

	public override void Start () {
		// The child paths must exist, or Find returns null and GetComponent fails.
		borderSprite = transform.Find("border").GetComponent<tk2dBaseSprite>();
        selfSprite = transform.Find("border/icon").GetComponent<tk2dBaseSprite>();
        if (isTipActive)
        {
            StartCoroutine(glow());
        }
    }
    public override void OnEnable()
    {
        StartCoroutine(waitForClick());
    }

    IEnumerator glow()
    {
        // Once isTipActive is cleared, for example by coClick, the loop stops after its current
        // cycle.
        while (isTipActive)
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.5294118f, 0.5294118f, 0.5294118f, 1f), 0.4f));
            yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0f, 0f, 0f, 1f), 0.2f));
        }
    }

    public override IEnumerator coClick()
    {

        // A block ends the press at once: no feedback and no broadcast.
        if (additionalBlock)
        {
            base.isPressed = false;
            yield break;
        }

        isPressed = true;
        isTipActive = false;
        // The base scales are saved before growing, so the sprites shrink back to their original
        // size. Example: 1 grows to 1.1 and returns to 1.
        float bBaseSize = borderSprite.scale.x;
        float sprBaseSize = selfSprite.scale.x;

        if (!dontNeedResize)
        {
            if (isResize)
            {
                StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.6666667f, 0.6666667f, 0.6666667f, 1f), 0.1f));
                // The border grows at the same time as the icon; only the icon's tween is awaited.
                StartCoroutine(tween.use.ScaleSprite(borderSprite, borderSprite.scale.x + 0.1f, 0.1f, tween.OBJSTATE.None));
                yield return StartCoroutine(tween.use.ScaleSprite(selfSprite, selfSprite.scale.x + 0.1f, 0.1f, tween.OBJSTATE.None));

                StartCoroutine(tween.use.colorChange(selfSprite, new Color(0f, 0f, 0f, 1f), 0.1f));
                StartCoroutine(tween.use.ScaleSprite(borderSprite, bBaseSize, 0.1f, tween.OBJSTATE.None));
                yield return StartCoroutine(tween.use.ScaleSprite(selfSprite, sprBaseSize, 0.1f, tween.OBJSTATE.None));
            }
            else
            {

                yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.6666667f, 0.6666667f, 0.6666667f, 1f), 0.1f));
                // The fade back to black is not awaited, so the broadcast below can happen while
                // it is still running.
                StartCoroutine(tween.use.colorChange(selfSprite, new Color(0f, 0f, 0f, 1f), 0.1f));
            }
        }
        else
        {
            yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.6666667f, 0.6666667f, 0.6666667f, 1f), 0.1f));
            StartCoroutine(tween.use.colorChange(selfSprite, new Color(0f, 0f, 0f, 1f), 0.1f));
        }

        // Broadcasts only if the ID has an entry in Messenger's event table.
        if (Messenger.eventTable.ContainsKey(btnActionID))
        {
            if (!isCoroutine)
            {
                Messenger.Broadcast(btnActionID);
            }
            else
            {
                Messenger.CoBroadcast(btnActionID);
            }
        }

        // Non-rapid buttons stay pressed another 0.4s, which delays the next press.
        if (!rapidButton)
        {
            yield return new WaitForSeconds(0.4f);
            isPressed = false;
        }
        else
        {
            isPressed = false;
        }
        yield return 0;
    }
}
