/*
 * Starts the gate-opening sound on gameState, so the sound outlives this gate, then destroys the
 * gate one frame later.
 */
using System.Collections;
using UnityEngine;

public class gates : MonoBehaviour
{
    public IEnumerator openGate()
    {
        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music["Vorota_open"]));
        yield return 0;
        Destroy(gameObject);
    }
}
