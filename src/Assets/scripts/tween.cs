/*
 * Provides a scene-wide set of coroutine tweens that move, slide, rotate, scale, fade and recolor
 * Unity transforms and tk2d sprites and text meshes, reached through the static instance set in
 * Awake. Most public methods are IEnumerators the caller runs with StartCoroutine, and some of
 * them, such as showLogoText, ShowText and sparkEffect, start other tweens of this class
 * themselves. Most tweens advance a 0..1 parameter by deltaTime divided by a duration and shape it
 * with the 1 - cos(t·π/2) ease-in curve, while the speed variants divide by the distance instead,
 * so their duration depends on how far the value travels. Three dictionaries carry state across
 * calls: movers lets a newer move of a transform end an older one, sparks lets a new spark on a
 * sprite stop the previous one, and tempObjects holds blinking texts that a Messenger "destroy_"
 * message removes. Many tweens finish by activating, deactivating or destroying their object,
 * depending on a bool or enum flag.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class tween : MonoBehaviour
{
    /// <summary>
    /// Blinking texts from showText, keyed by event name; an entry is replaced when the same name
    /// is shown again and removed when the matching "destroy_" message arrives.
    /// </summary>
    private Dictionary<string, GameObject> tempObjects = new Dictionary<string, GameObject>();
    /// <summary>
    /// For each spark sprite, the three coroutines (fade, scale, spin) of its latest sparkEffect; a
    /// new call on the same sprite stops them, and the identity of the stored array tells an older
    /// call that it has been superseded.
    /// </summary>
    private Dictionary<tk2dSprite, IEnumerator[]> sparks = new Dictionary<tk2dSprite, IEnumerator[]>();
    /// <summary>
    /// Ownership token per transform for moveTo, moveAndrot and moveToSimple: each call stores a
    /// fresh object, and a running move continues only while the stored token is still its own, so
    /// the newest move of a transform wins.
    /// </summary>
    private Dictionary<Transform, object> movers = new Dictionary<Transform, object>();

    //экземпляр
    public static tween use;

    /// <summary>
    /// Axis for the Slide, SlideOffSet and SlideSpeed tweens. With None, Slide, SlideOffSet and the
    /// Vector3 overloads of SlideSpeed move nothing but still run their full time, while the float
    /// overload of SlideSpeed treats anything but HOR as vertical.
    /// </summary>
    public enum SIDE
    {
        None,
        HOR,
        VERT
    }

    public enum EVENT_TYPE
    {
        destroy
    }

    /// <summary>
    /// Display mode for showText; only blink produces anything there.
    /// </summary>
    public enum TEXTSHOW_MODE
    {
        normal,
        blink
    }

    public enum ROTSIDE
    {
        None,
        RIGHT,
        LEFT
    }

    /// <summary>
    /// End-of-tween action for the scale tweens that take it; those tweens act on Destroy only and
    /// leave the object as it is for the other values.
    /// </summary>
    public enum OBJSTATE
    {
        None,
        Deactivate,
        Activate,
		Destroy
    }
	
	/// <summary>
	/// End action for the fade overload that takes it: Activate turns the object and its children
	/// on before fading, Deactivate turns them off afterwards, Destroy removes the object
	/// afterwards, and None leaves it alone.
	/// </summary>
	public enum FADESTATE
    {
        None,
        Deactivate,
        Activate,
		Destroy
    }

    /// <summary>
    /// Messenger callback for "destroy_" + name. The argument sent with the message is used as the
    /// tempObjects key, so the broadcaster must pass the same event name the text was shown with.
    /// It destroys the text, which ends its blink loop, and removes the handler that was added when
    /// the text was shown.
    /// </summary>
    private void DestroyObject(string _ev)
    {
        Destroy(tempObjects[_ev]);
        tempObjects.Remove(_ev);
        Messenger.RemoveListener<string>("destroy_" + _ev, DestroyObject);
    }

    /// <summary>
    /// Starts a blinking text only in blink mode; any other mode returns without creating anything.
    /// The text lives until a "destroy_" + eventName message is sent or the same eventName is shown
    /// again.
    /// </summary>
    public void showText(string textID, string eventName, Vector3 pos, TEXTSHOW_MODE _mode)
    {
        if (_mode == TEXTSHOW_MODE.blink)
        {
            StartCoroutine(ShowTextBlinked(textID, eventName, pos));
        }
    }

    /// <summary>
    /// Logo banner: creates a gradient text on the GUI layer, fades it in while sliding its world y
    /// from -60 to 440 over 0.2 s, holds for 0.75 s, then fades it out while sliding it on to 640
    /// over 0.2 s and destroys it, about 1.15 s in all.
    /// </summary>
    public IEnumerator showLogoText(string textID, Color col1, Color col2)
    {
        GameObject txtPrefab = Resources.Load("textObj") as GameObject;
        // Only x and z of this position survive; the slides below overwrite y.
        GameObject o = Instantiate(txtPrefab, new Vector3(320, 480, -1), Quaternion.identity) as GameObject;
        o.layer = dungeonManager.guiLayerId;
        tk2dTextMesh _text = o.GetComponent<tk2dTextMesh>();
        _text.text = textID;
        _text.useGradient = true;
        _text.color = col1;
        _text.color2 = col2;
        _text.Commit();
        // on is true, so the fade leaves the object active; it is destroyed explicitly at the end
        // instead.
        StartCoroutine(alpha(_text, 0f, 1f, 0.2f, true));
        // Waiting on the Slide, not on the fade, paces the sequence; both last 0.2 s, so they end
        // together.
        yield return StartCoroutine(Slide(o.transform, -60, 440, 0.2f, SIDE.VERT));

        yield return new WaitForSeconds(0.75f);

        StartCoroutine(alpha(_text, 1f, 0f, 0.2f, true));
        yield return StartCoroutine(Slide(o.transform, 440, 640, 0.2f, SIDE.VERT));
        Destroy(o);
        yield return 0;
    }

    /// <summary>
    /// Endless blink for showText: the text is parented to the main camera at the given local
    /// position and alternates eased fade-in and fade-out halves of 0.5 s each until the object is
    /// destroyed.
    /// </summary>
    private IEnumerator ShowTextBlinked(string textID, string eventName, Vector3 pos)
    {
        GameObject txtPrefab = Resources.Load("textObj") as GameObject;
        GameObject o = Instantiate(txtPrefab, pos, Quaternion.identity) as GameObject;
        o.layer = 15;
        o.transform.parent = Camera.main.transform;
        o.transform.localPosition = pos;
        tk2dTextMesh _text = o.GetComponent<tk2dTextMesh>();
        _text.maxChars = textID.Length;
        _text.text = textID;
        _text.Commit();

        // A text already registered under this name is destroyed and unsubscribed first; without
        // this, Dictionary.Add would throw on the duplicate key.
        if (tempObjects.ContainsKey(eventName)) { DestroyObject(eventName); }
        tempObjects.Add(eventName, o);
        Messenger.AddListener<string>("destroy_" + eventName, DestroyObject);
        float t = 0f;
        bool fadeIn = true;
        // A destroyed Unity object compares as false, so the loop ends on the frame after
        // DestroyObject runs.
        while (o)
        {
            // Doubling deltaTime makes each fade half last 0.5 s; when t passes 1 the direction
            // flips and t restarts at 0, so one full blink takes about 1 s.
            t += Time.deltaTime * 2f;
            if (t > 1f)
            {
                if (fadeIn == true) { fadeIn = false; }
                else { fadeIn = true; }
                t = 0f;
            }
            if (fadeIn)
            {
                // Eased alpha: 1 - cos(t·π/2) rises slowly and then fast, so t = 0.5 gives about
                // 0.29; fading out uses the same curve from 1 toward 0, and RGB is kept.
                _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, Mathf.Lerp(0f, 1f, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
                _text.Commit();
            }
            else
            {
                _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, Mathf.Lerp(1f, 0f, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
                _text.Commit();
            }
            // Yielding a plain value such as true, 0 or null simply resumes on the next frame; the
            // tweens here use all three interchangeably.
            yield return true;
        }
    }

    /// <summary>
    /// Timed blink with the same 0.5 s halves as the event-driven version, but a second clock _t
    /// runs from 0 to 1 over time seconds and destroys the text when it reaches 1, so time 3 gives
    /// about three full blinks. It is not registered in tempObjects or with Messenger.
    /// </summary>
    public IEnumerator ShowTextBlinked(string textID, Vector3 pos, float time)
    {
        GameObject txtPrefab = Resources.Load("textObj") as GameObject;
        GameObject o = Instantiate(txtPrefab, pos, Quaternion.identity) as GameObject;
        o.layer = 15;
        o.transform.parent = Camera.main.transform;
        o.transform.localPosition = pos;
        tk2dTextMesh _text = o.GetComponent<tk2dTextMesh>();
        _text.maxChars = textID.Length;
        _text.text = textID;
        _text.Commit();
        float t = 0f;
        float _t = 0f;
        bool fadeIn = true;
        while (o)
        {
            t += Time.deltaTime * 2f;
            _t += Time.deltaTime * (1f / time);
            // The lifetime check comes before the blink update, so on the last frame the object is
            // destroyed without its color being touched.
            if (_t >= 1f) { Destroy(o); yield break; }

            if (t > 1f)
            {
                if (fadeIn == true) { fadeIn = false; }
                else { fadeIn = true; }
                t = 0f;
            }
            if (fadeIn)
            {
                _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, Mathf.Lerp(0f, 1f, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
                _text.Commit();
            }
            else
            {
                _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, Mathf.Lerp(1f, 0f, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
                _text.Commit();
            }
            yield return true;
        }
    }

    /// <summary>
    /// Spark burst: moves the sprite to position, fades it in to alpha 1, scales it to a random 0.8
    /// to 1.8 and spins it at 170°/s over the first half of timer. Then, unless a newer spark on
    /// this sprite has taken over, it shrinks the sprite to 0 and fades it out over the second
    /// half, after which it is deactivated, which also ends the spin.
    /// </summary>
    public IEnumerator sparkEffect(tk2dSprite sprite, Vector3 position, float timer)
    {
        IEnumerator[] fx;
        // Stops the previous burst's three coroutines on this sprite so that two bursts do not
        // write its color, scale and rotation at the same time.
        if (sparks.TryGetValue(sprite, out fx)) { foreach (IEnumerator e in fx) this.StopCoroutine(e); }
        // A new array rather than a reused one, so the identity check below can tell this call
        // from a later one.
        sparks[sprite] = fx = new IEnumerator[3];
        sprite.transform.position = position;
        StartCoroutine(fx[0] = fade(sprite, 1f, timer / 2f, true));
        // OBJSTATE.None keeps the sprite alive at the end of the grow.
        StartCoroutine(fx[1] = ScaleSprite(sprite, Random.Range(0.8f, 1.8f), timer / 2f, OBJSTATE.None));
        // rotateSprite runs while the sprite is active, so it ends when the fade-out below
        // deactivates it.
        StartCoroutine(fx[2] = rotateSprite(sprite, 170f));


        yield return new WaitForSeconds(timer / 2f);
        // A later sparkEffect on the same sprite has replaced the array and now owns the sprite,
        // so this call stops here.
        if (sparks[sprite] != fx) { yield break; }
        // The first-half scale and fade are stopped before their replacements start, so only one
        // coroutine writes each property; fx keeps the new ones so that a later call can stop
        // them.
        this.StopCoroutine(fx[1]);
        this.StopCoroutine(fx[0]);
        StartCoroutine(fx[1] = ScaleSprite(sprite, 0f, timer / 2f, OBJSTATE.None));
        // on is false, so the sprite is deactivated once it is fully transparent.
        StartCoroutine(fx[0] = fade(sprite, 0f, timer / 2f, false));


    }

    /// <summary>
    /// Shake: each frame adds a random offset in [-force, force] to local x and y and sets z to 0.
    /// The offsets accumulate like a random walk for timer seconds, and then the world position
    /// saved at the start is restored, undoing all the jitter.
    /// </summary>
    public IEnumerator dribbling(Transform transformOb, float force, float timer)
    {
        Vector3 parPos = transformOb.position;
        float t = 0f;
        // StopCoroutine with a string stops only coroutines started by that name, not ones started
        // from the IEnumerator this method returns.
        this.StopCoroutine("dribbling");
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            transformOb.localPosition = new Vector3(transformOb.localPosition.x + Random.Range(-force, force), transformOb.localPosition.y + Random.Range(-force, force), 0f);
            yield return 0;
        }
        transformOb.position = parPos;
    }

    /// <summary>
    /// Pop-up text: sets the text and color, grows it from scale 0 to 10 over 0.2 s while raising
    /// it by offSet in local y over 0.5 s, then shrinks it to 0 over 0.2 s and deactivates it.
    /// </summary>
    public IEnumerator ShowText(tk2dTextMesh obText, float offSet, string text, Color col)
    {
        obText.text = text;
        obText.color = col;
        obText.Commit();
        StartCoroutine(tk2dScaleText(obText, 0f, 10f, 0.2f, true));
        // SlideOffSet receives the current world position as its start but writes localPosition;
        // the two agree when the text has no parent or its parent sits at the origin.
        StartCoroutine(SlideOffSet(obText.transform, obText.transform.position, offSet, 0.5f, SIDE.VERT));
        yield return new WaitForSeconds(0.5f);
        // on is false, so the text ends deactivated at scale 0.
        StartCoroutine(tk2dScaleText(obText, 10f, 0f, 0.2f, false));
    }

    /// <summary>
    /// Same pop-up with the number appended to the text; for example, "x" and 5 give "x5".
    /// </summary>
    public IEnumerator ShowText(tk2dTextMesh obText, float offSet, string text, int num, Color col)
    {
        obText.text = text + string.Empty + num;
        obText.color = col;
        obText.Commit();
        StartCoroutine(tk2dScaleText(obText, 0f, 10f, 0.2f, true));
        StartCoroutine(SlideOffSet(obText.transform, obText.transform.position, offSet, 0.5f, SIDE.VERT));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(tk2dScaleText(obText, 10f, 0f, 0.2f, false));
    }

    /// <summary>
    /// Number-only pop-up; concatenating with string.Empty turns 12 into "12".
    /// </summary>
    public IEnumerator ShowText(tk2dTextMesh obText, float offSet, int num, Color col)
    {
        obText.text = string.Empty + num;
        obText.color = col;
        obText.Commit();
        StartCoroutine(tk2dScaleText(obText, 0f, 10f, 0.2f, true));
        StartCoroutine(SlideOffSet(obText.transform, obText.transform.position, offSet, 0.5f, SIDE.VERT));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(tk2dScaleText(obText, 10f, 0f, 0.2f, false));
    }

    /// <summary>
    /// Never ends on its own: it alternates fading out and fading in over interval seconds each,
    /// waiting for each half to finish. alphaT re-activates the text at the start of each half and
    /// exits early if the text is deactivated or destroyed partway through.
    /// </summary>
    public IEnumerator BlinkText(tk2dTextMesh text, float interval)
    {
        while (true)
        {
            yield return StartCoroutine(alphaT(text, 1f, 0f, interval, true));
            yield return StartCoroutine(alphaT(text, 0f, 1f, interval, true));
        }
    }

    /// <summary>
    /// Linear move over timer seconds from the current world position; it stops early when a newer
    /// moveTo, moveAndrot or moveToSimple claims the same transform through movers.
    /// </summary>
    public IEnumerator moveTo(Transform tempTransform, Vector3 end, float timer)
    {
        Vector3 start = tempTransform.position;
        float t = 0f;
        // The new token overwrites any older one, so an older move on this transform exits at its
        // next check.
        object mover = movers[tempTransform] = new object();
        while (t < 1f && movers[tempTransform] == mover)
        {
            t += Time.deltaTime * (1f / timer);
            tempTransform.position = Vector3.Lerp(start, end, t);
            yield return 0;
        }
    }

    /// <summary>
    /// Speed-driven move that also spins the object at 400°/s around z; timer acts as a speed here,
    /// and the trip lasts distance/timer seconds. It returns at once for a null transform and skips
    /// updates while the transform is null, but keeps counting until t reaches 1.
    /// </summary>
    public IEnumerator moveAndrot(Transform obTransform, Vector3 end, float timer)
    {
        if (obTransform == null) { yield break; }
        Vector3 start = obTransform.position;
        // rate = (1 / distance) · timer, so timer is in units per second: 200 units at timer 400
        // give rate 2 and a 0.5 s trip. If start equals end, the rate is infinite and the first
        // frame lands on end.
        float rate = 1f / Vector3.Distance(start, end) * timer;
        float t = 0f;
        object mover = movers[obTransform] = new object();
        while (t < 1f && movers[obTransform] == mover)
        {
            t += Time.deltaTime * rate;
            if (obTransform != null)
            {
                obTransform.Rotate(Vector3.forward * Time.deltaTime * 400f);
                obTransform.position = Vector3.Lerp(start, end, t);
            }
            yield return 0;
        }
    }

    /// <summary>
    /// The same speed-driven move as moveAndrot, without the spin or the null checks; it also takes
    /// part in the movers ownership token.
    /// </summary>
    public IEnumerator moveToSimple(Transform obTransform, Vector3 end, float timer)
    {
        Vector3 start = obTransform.position;
        float rate = 1f / Vector3.Distance(start, end) * timer;
        float t = 0f;
        object mover = movers[obTransform] = new object();
        while (t < 1f && movers[obTransform] == mover)
        {
            t += Time.deltaTime * rate;
            obTransform.position = Vector3.Lerp(start, end, t);
            yield return 0;
        }
    }

    /// <summary>
    /// Linear move over time seconds that does not use movers, so it neither cancels nor is
    /// cancelled by the token-based moves and can overlap them.
    /// </summary>
    public IEnumerator moveByTime(Transform obTransform, Vector3 end, float time)
    {
        Vector3 start = obTransform.position;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / time);
            obTransform.position = Vector3.Lerp(start, end, t);
            yield return 0;
        }
    }


    /// <summary>
    /// Eases localRotation toward end over speed seconds, so speed is a duration here. Each frame
    /// slerps from the current rotation rather than a fixed start, so the rotation approaches end
    /// faster than the curve alone suggests; on the last frame the factor reaches 1 and the
    /// rotation lands on end.
    /// </summary>
    public IEnumerator rotateTo(Transform obRotate, Quaternion end, float speed)
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / speed);
            obRotate.localRotation = Quaternion.Slerp(obRotate.localRotation, end,
                                                     1f - Mathf.Cos(t * Mathf.PI * 0.5f));
            yield return 0;
        }
    }

    /// <summary>
    /// Eased slide of one world axis from start to end over timer seconds; the other two
    /// coordinates are read each frame, so other tweens may change them meanwhile.
    /// </summary>
    public IEnumerator Slide(Transform obTransform, float start, float end, float timer, SIDE side)
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            if (side == SIDE.VERT)
            {
                // Mathf.Lerp clamps its factor, so when t overshoots 1 on the last frame (t = 1.05
                // gives about 1.08 from the curve) the value still lands exactly on end.
                obTransform.position = new Vector3(obTransform.position.x, Mathf.Lerp(start, end,
                                                    1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.position.z);
            }
            else if (side == SIDE.HOR)
            {
                obTransform.position = new Vector3(Mathf.Lerp(start, end,
                                                   1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.position.y, obTransform.position.z);
            }
            yield return true;
        }
    }

    /// <summary>
    /// Like the overload above, but start is the object's current coordinate: y for VERT and x for
    /// anything else. With None the loop then moves nothing.
    /// </summary>
    public IEnumerator Slide(Transform obTransform, float end, float timer, SIDE side)
    {

        float start = side == SIDE.VERT ? obTransform.position.y : obTransform.position.x;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            if (side == SIDE.VERT)
            {
                obTransform.position = new Vector3(obTransform.position.x, Mathf.Lerp(start, end,
                                                    1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.position.z);
            }
            else if (side == SIDE.HOR)
            {
                obTransform.position = new Vector3(Mathf.Lerp(start, end,
                                                   1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.position.y, obTransform.position.z);
            }
            yield return true;
        }
    }

    /// <summary>
    /// Eased move by a relative offset along one local axis, from start to start + end over timer
    /// seconds; start is supplied by the caller and may differ from where the object is now.
    /// </summary>
    public IEnumerator SlideOffSet(Transform obTransform, Vector3 start, float end, float timer, SIDE side)
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            if (side == SIDE.VERT)
            {
                obTransform.localPosition = new Vector3(obTransform.localPosition.x, Mathf.Lerp(start.y, start.y + end,
                                                    1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.localPosition.z);
            }
            else if (side == SIDE.HOR)
            {
                obTransform.localPosition = new Vector3(Mathf.Lerp(start.x, start.x + end,
                                                   1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.localPosition.y, obTransform.localPosition.z);
            }
            yield return true;
        }
    }

    /// <summary>
    /// Offset slide from the current localPosition; for example, end 30 on VERT raises local y by
    /// 30 over timer seconds. It stops quietly if the transform is null at the start or is
    /// destroyed during the slide.
    /// </summary>
    public IEnumerator SlideOffSet(Transform obTransform, float end, float timer, SIDE side)
    {
        if (obTransform == null) { yield break; }
        float t = 0f;
        Vector3 start = obTransform.localPosition;
        while (t < 1f)
        {
            if (obTransform == null) { yield break; }
            t += Time.deltaTime * (1f / timer);
            if (side == SIDE.VERT)
            {
                obTransform.localPosition = new Vector3(obTransform.localPosition.x, Mathf.Lerp(start.y, start.y + end,
                                                    1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.localPosition.z);
            }
            else if (side == SIDE.HOR)
            {
                obTransform.localPosition = new Vector3(Mathf.Lerp(start.x, start.x + end,
                                                   1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.localPosition.y, obTransform.localPosition.z);
            }
            yield return true;
        }
    }

    /// <summary>
    /// Speed-driven slide to end on one world axis: HOR sets the target x, and any other side sets
    /// the target y; timer is in units per second, as in moveAndrot. The null check covers only the
    /// loop.
    /// </summary>
    public IEnumerator SlideSpeed(Transform obTransform, float end, float timer, SIDE side)
    {
        float t = 0f;
        Vector3 start = obTransform.position;
        Vector3 endPos = new Vector3(0, 0, 0);
        if (side == SIDE.HOR) { endPos = new Vector3(end, start.y, start.z); }
        else { endPos = new Vector3(start.x, end, start.z); }
        float rate = 1f / Vector3.Distance(start, endPos) * timer; //скорость передвижения
        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            if (obTransform != null)
            {
                obTransform.position = Vector3.Lerp(start, endPos, t);
            }
            yield return true;
        }
    }

    /// <summary>
    /// Speed-driven move to a full world position; HOR and VERT behave the same, and None moves
    /// nothing while the loop still runs for distance/timer seconds.
    /// </summary>
    public IEnumerator SlideSpeed(Transform obTransform, Vector3 end, float timer, SIDE side)
    {
        float t = 0f;
        Vector3 start = obTransform.position;
        float rate = 1f / Vector3.Distance(start, end) * timer; //скорость передвижения
        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            if (side == SIDE.VERT && obTransform != null)
            {
                obTransform.position = Vector3.Lerp(start, end, t);
            }
            else if (side == SIDE.HOR && obTransform != null)
            {
                obTransform.position = Vector3.Lerp(start, end, t);
            }
            yield return true;
        }
    }

    /// <summary>
    /// Same as the overload above, but from a caller-given start, so on the first frame the object
    /// is placed at start plus one step toward end.
    /// </summary>
    public IEnumerator SlideSpeed(Transform obTransform, Vector3 start, Vector3 end, float timer, SIDE side)
    {
        float t = 0f;
        float rate = 1f / Vector3.Distance(start, end) * timer; //скорость передвижения
        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            if (side == SIDE.VERT && obTransform != null)
            {
                obTransform.position = Vector3.Lerp(start, end, t);
            }
            else if (side == SIDE.HOR && obTransform != null)
            {
                obTransform.position = Vector3.Lerp(start, end, t);
            }
            yield return true;
        }
    }

    /// <summary>
    /// Waits one frame and ends without changing anything.
    /// </summary>
    public IEnumerator cameraFade()
    {
        yield return 0;
    }

    /// <summary>
    /// Eased alpha fade from start to end over timer seconds. The color is rebuilt as black each
    /// frame, so the sprite's RGB is lost. It activates the object first and deactivates it
    /// afterwards when on is false.
    /// </summary>
    public IEnumerator fade(tk2dSprite objSpr, float start, float end, float timer, bool on)
    {
        GameObject obj = objSpr.gameObject;
        obj.active = true;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(0f, 0f, 0f, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
        if (!on)
        {
            obj.active = false;
        }
    }

    /// <summary>
    /// Fades from the current alpha and keeps RGB; sparkEffect uses it with on true for the fade-in
    /// and on false for the fade-out.
    /// </summary>
    public IEnumerator fade(tk2dSprite objSpr, float end, float timer, bool on)
    {
        GameObject obj = objSpr.gameObject;
        float start = objSpr.color.a;
        obj.active = true;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
        if (!on)
        {
            obj.active = false;
        }
    }


    /// <summary>
    /// Instant variant: sets black with alpha end, waits one frame, then deactivates the object
    /// when on is false.
    /// </summary>
    public IEnumerator fade(tk2dSprite objSpr, float end, bool on)
    {
        GameObject obj = objSpr.gameObject;
        obj.active = true;
        objSpr.color = new Color(0f, 0f, 0f, end);
        yield return true;

        if (!on)
        {
            obj.active = false;
        }

    }

    /// <summary>
    /// Fade from the current alpha on any tk2d base sprite, with activation handled by FADESTATE;
    /// SetActiveRecursively includes the children, unlike setting active as the other overloads do.
    /// </summary>
    public IEnumerator fade(tk2dBaseSprite objSpr, float end, float timer, FADESTATE fadeState)
    {
        GameObject obj = objSpr.gameObject;
        float a = objSpr.color.a;
        float t = 0f;
		if (fadeState == FADESTATE.Activate)
		{
			obj.SetActiveRecursively(true);
		}
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
		if (fadeState == FADESTATE.Destroy)
		{
			Destroy(obj);
		}
		else if (fadeState == FADESTATE.Deactivate)
		{
			obj.SetActiveRecursively(false);
		}
    }

    /// <summary>
    /// Eases only green, from its current value to colEnd; red is forced to 0, blue to 1 and alpha
    /// to 0.2 every frame, so colEnd 1 ends at (0, 1, 1, 0.2).
    /// </summary>
    public IEnumerator colorChangeG(tk2dSlicedSprite spr, float colEnd, float timer)
    {
        Color colStart = spr.color;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            spr.color = new Color(0f, Mathf.Lerp(colStart.g, colEnd, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), 1f, 0.2f);
            yield return true;
        }
    }

    /// <summary>
    /// The same for blue, with red 1, green 0 and alpha 0.2; colEnd 0 ends at (1, 0, 0, 0.2).
    /// </summary>
    public IEnumerator colorChangeB(tk2dSlicedSprite spr, float colEnd, float timer)
    {
        Color colStart = spr.color;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            spr.color = new Color(1f, 0f, Mathf.Lerp(colStart.b, colEnd, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), 0.2f);
            yield return true;
        }
    }

    /// <summary>
    /// Linear, not eased, color tween from the current color to col over timer seconds; Color.Lerp
    /// clamps, so the last frame lands on col.
    /// </summary>
    public IEnumerator colorChange(tk2dBaseSprite spr, Color col, float timer)
    {
        Color colStart = spr.color;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            spr.color = Color.Lerp(colStart, col, t);
            yield return true;
        }
    }

    /// <summary>
    /// Text-mesh version; like every text tween here, it calls Commit after each change so that the
    /// change reaches the mesh.
    /// </summary>
    public IEnumerator colorChange(tk2dTextMesh spr, Color col, float timer)
    {
        Color colStart = spr.color;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            spr.color = Color.Lerp(colStart, col, t);
            spr.Commit();
            yield return true;
        }
    }

    /// <summary>
    /// Eased alpha from start to end over timer seconds on any tk2d base sprite, keeping RGB, with
    /// no activation handling.
    /// </summary>
    public IEnumerator alpha(tk2dBaseSprite objSpr, float start, float end, float timer)
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
    }

    /// <summary>
    /// Same, but the start alpha is read when the coroutine starts.
    /// </summary>
    public IEnumerator alpha(tk2dBaseSprite objSpr, float end, float timer)
    {
        float t = 0f;
        float startAlpha = objSpr.color.a;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(startAlpha, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
    }

	
    /// <summary>
    /// With on true, an inactive object is switched on before fading; with on false, it is switched
    /// off at the end, so a 1 to 0 fade with on false hides it.
    /// </summary>
    public IEnumerator alpha(tk2dSprite objSpr, float start, float end, float timer, bool on)
    {
        float t = 0f;
        GameObject ob = objSpr.gameObject;
        if (on && !ob.active)
        {
            ob.active = true;
        }
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
        if (!on)
        {
            ob.active = false;
        }
    }

    /// <summary>
    /// Fades from the current alpha, with no activation handling.
    /// </summary>
    public IEnumerator alpha(tk2dSprite objSpr, float end, float timer)
    {
        float t = 0f;
        float a = objSpr.color.a;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return null;
        }
    }

    /// <summary>
    /// Current-alpha fade with the same on rules as the start/end overload above.
    /// </summary>
    public IEnumerator alpha(tk2dSprite objSpr, float end, float timer, bool on)
    {
        float t = 0f;
        GameObject ob = objSpr.gameObject;
        float a = objSpr.color.a;
        if (on && !ob.active)
        {
            ob.active = true;
        }
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }

        if (!on)
        {
            ob.active = false;
        }
    }

    /// <summary>
    /// Sliced sprite with explicit start and end alpha, no activation handling.
    /// </summary>
    public IEnumerator alpha(tk2dSlicedSprite objSpr, float start, float end, float timer)
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
    }

    /// <summary>
    /// Sliced sprite with explicit start and end alpha, using the same on rules as the sprite
    /// overloads.
    /// </summary>
    public IEnumerator alpha(tk2dSlicedSprite objSpr, float start, float end, float timer, bool on)
    {
        float t = 0f;
        GameObject ob = objSpr.gameObject;
        if (on && !ob.active)
        {
            ob.active = true;
        }
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
        if (!on)
        {
            ob.active = false;
        }
    }

    /// <summary>
    /// Sliced sprite fading from its current alpha, using the on rules.
    /// </summary>
    public IEnumerator alpha(tk2dSlicedSprite objSpr, float end, float timer, bool on)
    {
        float t = 0f;
        GameObject ob = objSpr.gameObject;
        float a = objSpr.color.a;
        if (on && !ob.active)
        {
            ob.active = true;
        }
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }

        if (!on)
        {
            ob.active = false;
        }
    }

    /// <summary>
    /// Sliced sprite fading from its current alpha, with no activation handling.
    /// </summary>
    public IEnumerator alpha(tk2dSlicedSprite objSpr, float end, float timer)
    {
        float t = 0f;
        float a = objSpr.color.a;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
    }

    /// <summary>
    /// Animated sprite with explicit start and end alpha.
    /// </summary>
    public IEnumerator alpha(tk2dAnimatedSprite objSpr, float start, float end, float timer)
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
    }

    /// <summary>
    /// Animated sprite fading from its current alpha.
    /// </summary>
    public IEnumerator alpha(tk2dAnimatedSprite objSpr, float end, float timer)
    {
        float t = 0f;
        float a = objSpr.color.a;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return true;
        }
    }
    /// <summary>
    /// Text fade from start to end: it always activates the text, also fades color2 when the
    /// gradient is on, commits each frame, stops quietly if the text is destroyed during the fade,
    /// and deactivates it at the end when on is false. showLogoText uses it for both its fade-in
    /// and fade-out.
    /// </summary>
    public IEnumerator alpha(tk2dTextMesh objSpr, float start, float end, float timer, bool on)
    {
        GameObject obj = objSpr.gameObject;
        obj.active = true;
        float t = 0f;
        while (t < 1f)
        {
            if (objSpr == null) { yield break; }
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            if (objSpr.useGradient)
            {
                objSpr.color2 = new Color(objSpr.color2.r, objSpr.color2.g, objSpr.color2.b, Mathf.Lerp(start, end,
                                               1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            }
            objSpr.Commit();
            yield return true;
        }
        if (!on) { obj.active = false; }
    }

    /// <summary>
    /// Text fade from the current alpha of color; color2 is driven by the same value, so a gradient
    /// ends with both colors at end even if their alphas differed at the start. There is no
    /// destroyed-object check.
    /// </summary>
    public IEnumerator alpha(tk2dTextMesh objSpr, float end, float timer, bool on)
    {
        GameObject obj = objSpr.gameObject;
        obj.active = true;
        float a = objSpr.color.a;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            if (objSpr.useGradient)
            {
                objSpr.color2 = new Color(objSpr.color2.r, objSpr.color2.g, objSpr.color2.b, Mathf.Lerp(a, end,
                                        1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            }
            objSpr.Commit();
            yield return true;
        }
        if (!on) { obj.active = false; }
    }

    /// <summary>
    /// Text fade used by BlinkText: it sets both color and color2 whether or not the gradient is
    /// on, and it stops early when the object is destroyed or deactivated elsewhere during the
    /// fade, since it activated the object itself at the start.
    /// </summary>
    public IEnumerator alphaT(tk2dTextMesh objSpr, float start, float end, float timer, bool on)
    {
        GameObject obj = objSpr.gameObject;
        obj.active = true;
        float a = start;
        float t = 0f;
        while (t < 1f)
        {
            if (!obj || !obj.active) { yield break; }
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                          1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            objSpr.color2 = new Color(objSpr.color2.r, objSpr.color2.g, objSpr.color2.b, Mathf.Lerp(a, end,
                                           1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            objSpr.Commit();
            yield return true;
        }
        if (!on) { obj.active = false; }
    }

    /// <summary>
    /// Here on means destroy: it fades the alpha of color from its current value to end, commits
    /// each frame, then destroys the object when on is true; color2 is left unchanged.
    /// </summary>
    public IEnumerator alphaDestroy(tk2dTextMesh objSpr, float end, float timer, bool on)
    {
        GameObject obj = objSpr.gameObject;

        float a = objSpr.color.a;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(a, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));

            objSpr.Commit();
            yield return true;
        }


        if (on) { Destroy(obj); }
    }

    /// <summary>
    /// Same, with an explicit start alpha.
    /// </summary>
    public IEnumerator alphaDestroy(tk2dTextMesh objSpr, float start, float end, float timer, bool on)
    {
        GameObject obj = objSpr.gameObject;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, Mathf.Lerp(start, end,
                                      1f - Mathf.Cos(t * Mathf.PI * 0.5f)));

            objSpr.Commit();
            yield return true;
        }
        if (on) { Destroy(obj); }
    }
    /// <summary>
    /// Instant alpha on a sprite: the object is activated, the alpha is set, and the object is
    /// deactivated at once when on is false, followed by a one-frame wait.
    /// </summary>
    public IEnumerator alpha(tk2dSprite objSpr, float end, bool on)
    {
        GameObject obj = objSpr.gameObject;
        obj.active = true;
        objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, end);

        if (!on) { obj.active = false; }
        yield return true;
    }

    /// <summary>
    /// Text version, committed before the optional deactivation.
    /// </summary>
    public IEnumerator alpha(tk2dTextMesh objSpr, float end, bool on)
    {
        GameObject obj = objSpr.gameObject;
        obj.active = true;
        objSpr.color = new Color(objSpr.color.r, objSpr.color.g, objSpr.color.b, end);
        objSpr.Commit();
        if (!on) { obj.active = false; }
        yield return true;
    }

    /// <summary>
    /// Thrown projectile: moved to layer 15, spun at 1000°/s around z and moved toward end at timer
    /// units per second, then destroyed. It stops without error if destroyed in flight.
    /// </summary>
    public IEnumerator throwAmmo(Transform obTransform, Vector3 end, float timer)
    {
        obTransform.gameObject.layer = 15;
        Vector3 start = obTransform.position;
        float rate = 1f / Vector3.Distance(start, end) * timer; //скорость передвижения
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            // Checked after t advances and before any use, so a destroyed object is never written
            // to.
            if (obTransform == null) { yield break; }
            obTransform.Rotate(new Vector3(0, 0, 1000) * Time.deltaTime);
            obTransform.position = Vector3.Lerp(start, end, t);
            yield return 0;
        }
        if (obTransform != null) { Destroy(obTransform.gameObject); }
    }

    /// <summary>
    /// Spins the sprite around z at speed degrees per second for as long as its object is active;
    /// it has no duration, so deactivation is what ends it.
    /// </summary>
    public IEnumerator rotateSprite(tk2dSprite selfSprite, float speed)
    {
        Transform selfTransform = selfSprite.transform;
        GameObject self = selfSprite.gameObject;
        while (self.active)
        {

            selfTransform.Rotate(new Vector3(0f, 0f, 1f) * speed * Time.deltaTime);
            yield return 0;
        }
    }

    /// <summary>
    /// Eases the world rotation toward the absolute z angle ang over timer seconds, slerping from
    /// the current rotation each frame as rotateTo does.
    /// </summary>
    public IEnumerator rotateSprite(tk2dBaseSprite selfSprite, float ang, float timer)
    {
        Transform selfTransform = selfSprite.transform;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            Quaternion target = Quaternion.Euler(0, 0, ang);
            selfTransform.rotation = Quaternion.Slerp(selfTransform.rotation, target,
                                                     1f - Mathf.Cos(t * Mathf.PI * 0.5f));
            yield return 0;
        }
    }

    /// <summary>
    /// Uniform eased scale of the object's tk2dSprite to end on all three axes over timer seconds.
    /// The object must carry a tk2dSprite; it is activated at the start whatever on is, and
    /// deactivated at the end when on is false.
    /// </summary>
    public IEnumerator ScaleSprite(GameObject ob, float end, float timer, bool on)
    {
        if (on && !ob.active)
        {
            ob.active = true;
        }
        tk2dSprite obSprite = ob.GetComponent<tk2dSprite>();
        Vector3 startScale = obSprite.scale;

        ob.active = true;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.scale = new Vector3(Mathf.Lerp(startScale.x, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));

            yield return 0;
        }
        if (!on)
        {
            ob.active = false;
        }
        yield return true;
    }

    public IEnumerator ScaleSprite(GameObject ob, float end, float timer)
    {

        tk2dSprite obSprite = ob.GetComponent<tk2dSprite>();
        Vector3 startScale = obSprite.scale;

        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.scale = new Vector3(Mathf.Lerp(startScale.x, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)),
                                                      Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));

            yield return 0;
        }
    }

    /// <summary>
    /// Eases only the width (dimensions.x) of a sliced sprite to end; the height is read each frame
    /// and kept.
    /// </summary>
    public IEnumerator ScaleSpriteSide(tk2dSlicedSprite obSprite, float end, float timer)
    {
        float dimX = obSprite.dimensions.x;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.dimensions = new Vector2(Mathf.Lerp(dimX, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)),
                                         obSprite.dimensions.y);
            yield return 0;
        }
        yield return true;
    }

    /// <summary>
    /// Eased scale to end that keeps mirroring: a negative start x or y gets a negative target, so
    /// (-1, 1, 1) with end 2 goes to (-2, 2, 2), while z always targets plain end. Only
    /// OBJSTATE.Destroy acts at the end.
    /// </summary>
    public IEnumerator ScaleSprite(tk2dBaseSprite obSprite, float end, float timer, OBJSTATE objState)
    {
        Vector3 startScale = obSprite.scale;


        float t = 0f;
        float xMod = end;
        float yMod = end;
        if (startScale.x < 0) { xMod = xMod * -1; }
        if (startScale.y < 0) { yMod = yMod * -1; }
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.scale = new Vector3(Mathf.Lerp(startScale.x, xMod, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, yMod, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)),
                                          Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return 0;
        }

        if (objState == OBJSTATE.Destroy)
        {
            Destroy(obSprite.gameObject);
        }
        yield return true;
    }

    /// <summary>
    /// Text-mesh version of the same sign-keeping scale, committing each frame.
    /// </summary>
    public IEnumerator ScaleSprite(tk2dTextMesh obSprite, float end, float timer, OBJSTATE objState)
    {
        Vector3 startScale = obSprite.scale;
        float t = 0f;
        float xMod = end;
        float yMod = end;
        if (startScale.x < 0) { xMod = xMod * -1; }
        if (startScale.y < 0) { yMod = yMod * -1; }
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.scale = new Vector3(Mathf.Lerp(startScale.x, xMod, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, yMod, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)),
                                          Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            obSprite.Commit();
            yield return 0;
        }

        if (objState == OBJSTATE.Destroy) { Destroy(obSprite.gameObject); }
        yield return true;
    }

    /// <summary>
    /// Same, but it starts from (start, start, 0.1) instead of the sprite's own scale, so the
    /// sprite jumps there first; mirroring is kept only when start itself is negative.
    /// </summary>
    public IEnumerator ScaleSprite(tk2dBaseSprite obSprite, float start, float end, float timer, OBJSTATE objState)
    {
        Vector3 startScale = new Vector3(start, start, 0.1f);

        float t = 0f;
        float xMod = end;
        float yMod = end;
        if (startScale.x < 0) { xMod = xMod * -1; }
        if (startScale.y < 0) { yMod = yMod * -1; }
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.scale = new Vector3(Mathf.Lerp(startScale.x, xMod, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, yMod, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)),
                                          Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));
            yield return 0;
        }

        if (objState == OBJSTATE.Destroy)
        {
            Destroy(obSprite.gameObject);
        }
        yield return true;
    }

    /// <summary>
    /// Eases only scale x; y is held at its start value and z is forced to 1.
    /// </summary>
    public IEnumerator ScaleSpriteX(tk2dSprite obSprite, float end, float timer)
    {
        Vector3 startScale = obSprite.scale;

        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.scale = new Vector3(Mathf.Lerp(startScale.x, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), startScale.y, 1f);

            yield return 0;
        }

        yield return true;
    }

    /// <summary>
    /// Eases only scale y; x is held at its start value and z is forced to 1.
    /// </summary>
    public IEnumerator ScaleSpriteY(tk2dSprite obSprite, float end, float timer)
    {
        Vector3 startScale = obSprite.scale;

        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.scale = new Vector3(startScale.x, Mathf.Lerp(startScale.y, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), 1f);

            yield return 0;
        }

        yield return true;
    }

    /// <summary>
    /// Linear, speed-driven scale of y only, with timer in scale units per second: y from 1 to 3 at
    /// timer 4 gives distance 2, rate 2 and a 0.5 s tween.
    /// </summary>
    public IEnumerator ScaleSpriteYSpeed(tk2dSprite obSprite, float end, float timer)
    {
        Vector3 startScale = obSprite.scale;
        Vector3 endScale = new Vector3(obSprite.scale.x, end, obSprite.scale.z);

        float t = 0f;
        float rate = 1f / Vector3.Distance(startScale, endScale) * timer; //скорость передвижения
        while (t < 1f)
        {
            t += Time.deltaTime * rate;
            obSprite.scale = Vector3.Lerp(startScale, endScale, t);

            yield return 0;
        }

        yield return true;
    }

    /// <summary>
    /// Uniform eased localScale of a transform to end; the object is activated at the start and
    /// deactivated at the end when on is false.
    /// </summary>
    public IEnumerator ScaleObject(Transform obTransform, float end, float timer, bool on)
    {
        GameObject ob = obTransform.gameObject;
        Vector3 startScale = obTransform.localScale;

        ob.active = true;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obTransform.localScale = new Vector3(Mathf.Lerp(startScale.x, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));

            yield return 0;
        }
        if (!on)
        {
            ob.active = false;
        }
        yield return true;
    }

    /// <summary>
    /// Eases x and y of localScale from start to end, keeping z, with the same activation rules.
    /// </summary>
    public IEnumerator ScaleObject(Transform obTransform, float start, float end, float timer, bool on)
    {
        GameObject ob = obTransform.gameObject;

        ob.active = true;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obTransform.localScale = new Vector3(Mathf.Lerp(start, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(start, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), obTransform.localScale.z);

            yield return 0;
        }
        if (!on)
        {
            ob.active = false;
        }
        yield return true;
    }

    /// <summary>
    /// GameObject version of the uniform transform scale, with the on rules.
    /// </summary>
    public IEnumerator ScaleObject(GameObject ob, float end, float timer, bool on)
    {

        Transform obTransform = ob.transform;
        Vector3 startScale = obTransform.localScale;

        ob.active = true;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obTransform.localScale = new Vector3(Mathf.Lerp(startScale.x, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));

            yield return 0;
        }
        if (!on)
        {
            ob.active = false;
        }
        yield return true;
    }

    /// <summary>
    /// GameObject version that activates the object at the start and destroys it at the end only
    /// for OBJSTATE.Destroy.
    /// </summary>
    public IEnumerator ScaleObject(GameObject ob, float end, float timer, OBJSTATE objState)
    {
        Transform obTransform = ob.transform;
        Vector3 startScale = obTransform.localScale;
        ob.active = true;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obTransform.localScale = new Vector3(Mathf.Lerp(startScale.x, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));


            yield return 0;
        }
        if (objState == OBJSTATE.Destroy)
        {
            Destroy(ob);
        }
        yield return true;
    }

    /// <summary>
    /// Scales the object's tk2dSprite uniformly to end, activating the object first and
    /// deactivating it when on is false.
    /// </summary>
    public IEnumerator tk2dScaleObject(GameObject ob, float end, float timer, bool on)
    {

        tk2dSprite obSprite = ob.GetComponent<tk2dSprite>();
        Vector3 startScale = obSprite.scale;
        ob.active = true;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            obSprite.scale = new Vector3(Mathf.Lerp(startScale.x, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.z, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)));

            yield return 0;
        }
        if (!on)
        {
            ob.active = false;
        }
        yield return true;
    }

    /// <summary>
    /// Eases the text mesh's x and y scale from its current value to end, keeping z and committing
    /// each frame.
    /// </summary>
    public IEnumerator tk2dScaleText(tk2dTextMesh ob, float end, float timer)
    {

        Vector3 startScale = ob.scale;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            ob.scale = new Vector3(Mathf.Lerp(startScale.x, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(startScale.y, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), ob.scale.z);
            ob.Commit();
            yield return 0;
        }

        yield return true;
    }

    /// <summary>
    /// Eases x and y scale from start to end; ShowText uses it with 0 to 10 and on true to pop a
    /// text in, and with 10 to 0 and on false to shrink and hide it.
    /// </summary>
    public IEnumerator tk2dScaleText(tk2dTextMesh ob, float start, float end, float timer, bool on)
    {

        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime * (1f / timer);
            ob.scale = new Vector3(Mathf.Lerp(start, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), Mathf.Lerp(start, end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f)), ob.scale.z);
            ob.Commit();
            yield return 0;
        }
        if (!on) { ob.gameObject.active = false; }
        yield return true;
    }

    /// <summary>
    /// Sets the shared instance exposed as tween.use; it is null before any Awake runs, and a
    /// second component's Awake would replace the first.
    /// </summary>
    void Awake()
    {
        use = this;
    }
}
