/*
 * Checks every frame for a left click whose ray hits this object's own collider; on a hit it
 * stores hPrefab in staticLoader.heroObj and then loads scene index 1.
 */
using UnityEngine;
using System.Collections;
public class buttonHero : MonoBehaviour {
    public string hPrefab;


    void Start() {
        StartCoroutine(coUpdate());
    }

    IEnumerator coUpdate() {
        while (true) {
            if (Input.GetMouseButtonDown(0)) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                if (collider.Raycast(ray, out hit, Mathf.Infinity)) {
                    staticLoader.heroObj = hPrefab;
                    Application.LoadLevel(1);
                }
            }
            yield return 0;
        }
    }
}
