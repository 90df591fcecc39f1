/*
 * Animates a title built from child images. At start it orders the children by their distance from
 * local point (0, 27), nearest first, and then loops forever, popping them in that order so that a
 * wave spreads outward while the whole title pulses. Children drawn in black are recorded so that
 * dark mode, read from PlayerPrefs, can turn them white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingGameTitle : MonoBehaviour
{
    [SerializeField]
    List<Transform> list = new List<Transform>();

    [SerializeField]
    private Image bg;
    [SerializeField]
    private Text text;
    [SerializeField]
    private List<Image> blockImages=new List<Image>();
    // Start is called before the first frame update
    void Start()
    {
        // Every descendant except this object is animated, and each one is expected to carry an
        // Image.
        list = new List<Transform>(GetComponentsInChildren<Transform>());
        list.Remove(transform);



        for(int i = 0; i < list.Count; i++) {
            Image t=list[i].GetComponent<Image>();
            
            if(t.color.Equals(Color.black)) {
                blockImages.Add(t);
            }
        }

        int length = list.Count;
        // Bubble sort by distance from (0, 27), nearest first; the siblings are then renumbered in
        // this order, so farther pieces draw over nearer ones.
        for(int j = 0; j < length; j++) {
            for(int i = 1; i < length-j; i++) {
                if(Vector3.Distance(new Vector3(0, 27), list[i-1].localPosition)>Vector3.Distance(new Vector3(0, 27), list[i].localPosition)) {
                    Transform tempT = list[i-1];
                    list[i-1] = list[i];
                    list[i] = tempT;

                }
            }
        }

        for(int i = 0; i < list.Count; i++) {
            list[i].SetSiblingIndex(i);
        }

        // DayMode defaults to 1, so dark mode applies only when 0 has been stored.
        if(PlayerPrefs.GetInt("DayMode", 1)==0) {
            ChangeDarkMode();
            bg.color = new Color32(76, 69, 69, 255);
            text.color=Color.white;
        }
        StartCoroutine(DoPopUpAll());
    }

    public void ChangeDarkMode() {
        for(int i = 0; i < blockImages.Count; i++) {
            blockImages[i].color = Color.white;
        }
    }
    public void ChangeLightMode() {
        for(int i = 0; i < blockImages.Count; i++) {
            blockImages[i].color = Color.black;
        }
    }

    IEnumerator DoPopUpAll() {
        while(true) {
            Transform temp = transform;
            float totalTime = 0;
            float pulseAngle = 0;
            for(int i = 0; i < list.Count; i++) {
                StartCoroutine(DoPopUp(list[i]));

                // Yields one frame after every third pop-up, e.g. 30 children start over 10
                // frames, while the root scale eases toward a pulse of at most 5 percent.
                if(i%3==0) {
                    totalTime+=Time.deltaTime;
                    float tempPulse = Mathf.Sin(pulseAngle)/20;
                    pulseAngle+=Mathf.PI / 32;
                    temp.localScale = Vector3.Lerp(temp.localScale, new Vector3(1+tempPulse, 1+tempPulse, 1), 0.1f);
                    
                    yield return null;
                }
            }
            // Waits out the rest of roughly four seconds, easing the scale back to 1, before the
            // next wave starts.
            float tempTimer = 4-totalTime;
           
            while(tempTimer>0) {
                 temp.localScale = Vector3.Lerp(temp.localScale, new Vector3(1, 1, 1), 0.05f);
                tempTimer-=Time.deltaTime;

                yield return null;
            }
        }
    }
    
    IEnumerator DoPopUp(Transform t) {
        float angle = 0;
        float randomPosRate = Random.Range(-0.04f, 0.04f);
        Vector3 defaultPos = t.localPosition;
        // Runs 18 frames at π/9 per step. The scale swings between 0.8 and 1.2 while the position
        // drifts by at most 0.08 a frame, and both are reset at the end.
        while(angle<Mathf.PI*2) {
            float temp = Mathf.Sin(angle);
            temp=temp*0.2f;
            t.localScale = new Vector3(1+(temp), 1+(temp), 1);
            t.localPosition = t.localPosition+new Vector3(temp*randomPosRate/0.1f, temp*randomPosRate / 0.1f);
            angle+=Mathf.PI/9;
            yield return null;
        }
        t.localPosition = defaultPos;
        t.localScale = Vector3.one;
    }

}
