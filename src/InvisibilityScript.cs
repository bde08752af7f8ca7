/*
 * Loops forever, fading the renderer's black material from opaque to transparent and back, with
 * each half lasting about one second.
 */
using UnityEngine;
using System.Collections;

public class InvisibilityScript : MonoBehaviour {
    private Material cubeRenderer;
	void Start () {
        // Reading .material gives this renderer its own material instance, so other objects
        // sharing the material are unaffected.
        cubeRenderer = GetComponent<Renderer>().material;
        StartCoroutine(FadeToBlack());

	}

    IEnumerator FadeToBlack()
    {
        for (; ; ) {

            // i advances by each frame's time, so alpha (1 - i) goes from 1 to 0 over about a
            // second.
            for (float i = 0; i <= 1; i += Time.deltaTime)
            {
                cubeRenderer.color = new Color(0f, 0f, 0f, 1 - i);
                yield return null;
            }
            // The reverse pass raises alpha from 0 back to 1 and logs i on every frame.
            for (float i = 1; i >= 0; i -= Time.deltaTime)
            {
                cubeRenderer.color = new Color(0f, 0f, 0f, 1 - i);
                Debug.Log(i);

                yield return null;
            }
        }

    }
}
