/*
 * Waiting pop-up whose Please wait text gains dots up to three and then drops them again, changing
 * every half second. Active shows the object and starts the loop. Deactive clears isAnimating and
 * hides the object, which ends the loop. It does not register with BackButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConnectionCheckUI : MonoBehaviour
{
    [SerializeField]
    private Text text;
    bool isAnimating;
    
    public void Deactive() {
        isAnimating = false;
        gameObject.active = false;
    }

    IEnumerator Animate() {
        isAnimating = true;
        // The loop checks its condition only once per full seven-step cycle of 3.5 s.
        while(gameObject.activeSelf && isAnimating) {
            text.text = "Please wait";
            yield return new WaitForSeconds(.5f);
            text.text = "Please wait.";
            yield return new WaitForSeconds(.5f);
            text.text = "Please wait..";
            yield return new WaitForSeconds(.5f);
            text.text = "Please wait...";
            yield return new WaitForSeconds(.5f);
            text.text = "Please wait..";
            yield return new WaitForSeconds(.5f);
            text.text = "Please wait.";
            yield return new WaitForSeconds(.5f);
            text.text = "Please wait";
            yield return new WaitForSeconds(.5f);
        }
        isAnimating = false;
    }

    public void Active() {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        gameObject.active = true;
        StartCoroutine(Animate());
    }

    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }

    public bool IsActive() {
        return gameObject.active;
    }

    public void OnBack() {
        Back();
    }

    public void Close() {
        // Back only runs while the object is active, so calling Close on a hidden panel does
        // nothing.
        if (IsActive()) {
            Back();
        }
    }
}
