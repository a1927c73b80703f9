/*
 * Shared base for clickable board objects: coClick polls each frame for a left-button release over
 * this object's collider and starts the subclass's clicked coroutine, while the anim coroutines
 * loop tweens on the cached child sprite. The animation coroutines wait 0.1 s and then end at once
 * if baseINI has not cached selfSprite by then.
 */
using UnityEngine;
using System.Collections;

public class baseObject : MonoBehaviour {
    public tk2dBaseSprite selfSprite;
    public bool isActive;
    public cellTile parentTile;
    public bool isClicked;
    public Vector3 tempPos;
    public bool locked;

    public virtual void Awake()
    {
       
    }

    public void baseINI(bool isMonster)
    {
        // Looks for a direct child named Sprite; without one, selfSprite stays unset and the
        // animation coroutines exit early.
        if (gameObject.transform.Find("Sprite"))
            selfSprite = gameObject.transform.Find("Sprite").GetComponent<tk2dSprite>();
    }
    public void baseINIMonster() { }

    /// <summary>
    /// coClick raycasts against this object's collider, so this gives it a box of 110 units per
    /// side.
    /// </summary>
    public void AddBoxCollider() {
		BoxCollider b = gameObject.AddComponent<BoxCollider>();
		Vector3 vec = new Vector3(110, 110, 110);
		b.size = vec;
		b.enabled = true;
	}

	public virtual void OnEnable () 
	{ }

	public IEnumerator coClick () {
		baseObject tempScript = this;

		while (true) {
			// Clicks count only while the object is active and the dungeon is not paused, and the
			// raycast tests this object's own collider alone.
			if (Input.GetMouseButtonUp (0) && tempScript != null && isActive && !dungeonManager.isGamePaused) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (collider.Raycast(ray, out hit, Mathf.Infinity))
                {
                    // Started as its own coroutine so polling continues; subclasses guard repeat
                    // clicks with isClicked.
                    StartCoroutine(clicked());
				}
			}
			yield return 0;
		}
	}

	public virtual IEnumerator clicked () {
		yield return null;
	}

    public IEnumerator animHandle()
    {
        // The 0.1 s delay gives selfSprite time to be set before it is checked.
        yield return new WaitForSeconds(0.1f);
        if (selfSprite == null) yield break;
        Transform selfTransform =  selfSprite.transform;
        while (true)
        {
            yield return StartCoroutine(tween.use.SlideOffSet(selfTransform, 10, 1.2f, tween.SIDE.VERT));
            yield return StartCoroutine(tween.use.SlideOffSet(selfTransform, -10, 0.9f, tween.SIDE.VERT));
        }
    }

    public IEnumerator animHandleScale()
    {
        yield return new WaitForSeconds(0.1f);
        if (selfSprite == null) yield break;
        while (true) {
            yield return StartCoroutine(tween.use.ScaleSprite(selfSprite, 0.95f, 0.5f, tween.OBJSTATE.None));
            yield return StartCoroutine(tween.use.ScaleSprite(selfSprite, 0.85f, 0.7f, tween.OBJSTATE.None));
        }
    }


    public IEnumerator spriteAnimHandle()
    {
        yield return new WaitForSeconds(0.1f);

        if (selfSprite == null) yield break;
        tk2dAnimatedSprite aSpr = selfSprite.gameObject.GetComponent<tk2dAnimatedSprite>();
        while (true)
        {
            // Plays the sprite's clip after a random 1 to 6 second pause, then waits out the
            // clip's length before the next pause.
            yield return new WaitForSeconds(Random.Range(1.0f,6.0f));
            aSpr.Play();
            yield return new WaitForSeconds(aSpr.ClipTimeSeconds);
        }
    }

    public IEnumerator animClickGlow()
    {
        yield return new WaitForSeconds(0.1f);
        if (selfSprite == null) yield break;
        yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.4f, 0.4f, 0.4f, 1), 0.05f));
        yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.0f, 0.0f, 0.0f, 1), 0.05f));
    }


    public IEnumerator animClickGlowScale()
    {
        yield return new WaitForSeconds(0.1f);
        if (selfSprite == null) yield break;
        yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.4f, 0.4f, 0.4f, 1), 0.05f));
        yield return StartCoroutine(tween.use.colorChange(selfSprite, new Color(0.0f, 0.0f, 0.0f, 1), 0.05f));
    }
}
