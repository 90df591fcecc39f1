/*
 * Provides a coroutine that eases a transform's local position toward a target and then shows or
 * hides the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
public class Utils : MonoBehaviour
{ 
    public static IEnumerator Move (Transform t, Vector3 to, bool actionAfter, float d = 0.3f) {
		// Each frame covers fraction d of the remaining gap and stops within 5 units. From 100
		// units away with d at 0.3, that takes nine frames before the position snaps to the
		// target.
		while (Vector3.Distance(t.localPosition, to) > 5f) {
			t.localPosition = Vector3.Lerp (t.localPosition, to, d);
			
			yield return null;
		}
		t.localPosition = to;
        t.gameObject.SetActive(actionAfter);
	}
}
