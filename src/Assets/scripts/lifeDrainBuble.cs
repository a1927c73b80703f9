/*
 * Animates a blood bubble that flies from its spawn point to a random nearby spot and then to
 * heroPos. There it leaves a pooled blood splat on the GUI layer and destroys itself. heroPos is
 * read only after the first move and a 0.1 s pause, so it must be set by then.
 */
using UnityEngine;
using System.Collections;

public class lifeDrainBuble : MonoBehaviour {

    private tk2dAnimatedSprite splSpr;
    public Vector3 heroPos;

    IEnumerator Start() {
        splSpr = GetComponent<tk2dAnimatedSprite>();
        splSpr.anim = (tk2dSpriteAnimation)Resources.Load("animations/spell&attack_anims", typeof(tk2dSpriteAnimation));
        splSpr.Play("blood_spot_fx");
        gameObject.AddComponent<Rigidbody>();
        rigidbody.useGravity = false;

        Vector3 sP = transform.position;

        // Each axis gets an offset in whole steps of 10 from -120 to 120, since int Random.Range
        // excludes 13. z is set to 0.
        Vector3 pos = new Vector3(sP.x + UnityEngine.Random.Range(-12, 13) * 10, sP.y + UnityEngine.Random.Range(-12, 13) * 10, 0);

        yield return StartCoroutine(tween.use.moveByTime(transform, pos, 0.5f));

        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(tween.use.moveByTime(transform, heroPos, 0.5f));
        
        GameObject o = dungeonManager.use.bloodSplatEffectPool.Spawn(new Vector3(transform.position.x, transform.position.y, -9.9f), Quaternion.identity);       
        o.layer = dungeonManager.guiLayerId;
        o.AddComponent<effectHandler>();
        o.GetComponent<effectHandler>().t = 1.5f;
        o.GetComponent<effectHandler>()._type = effectHandler.TYPE.bloodSplatEffect;

        Destroy(gameObject);

    }
}
