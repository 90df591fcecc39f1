/*
 * Full-screen flash. Active shows the image and runs DoFlash, which fades it in over 0.2 s, holds
 * it, then fades it out and hides it. isActive stays true from Active until Deactive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Flash : MonoBehaviour
{
    public static Flash Instance;
    [SerializeField] private Image flashImage;
    public bool isActive = false;

    void Start()
    {
        Instance = this;
    }

    public void Active()
    {

        flashImage.gameObject.active = true;
        isActive = true;
        StartCoroutine(DoFlash());
    }

    private IEnumerator DoFlash()
    {
        // Alpha is snapped to 0 and a frame is skipped so that the fade-in starts from transparent
        // even if the image was left visible.
        flashImage.CrossFadeAlpha(0, 0, true);
        yield return null;
        flashImage.CrossFadeAlpha(1f, 0.2f, true);
        yield return new WaitForSeconds(.3f);
        // A collection is forced at 0.3 s, when the image is fully opaque.
        GC.Collect();
        flashImage.CrossFadeAlpha(0, 0.2f, true);
        yield return new WaitForSeconds(.2f);
        Deactive();
    }

    public void Deactive()
    {
        isActive = false;
        flashImage.gameObject.active = false;
    }
}
