/*
 * Loading screen that loads scene 1 in the background and holds its activation. It animates the
 * icon by load progress and keeps cycling a "LOADING" caption. The new scene is activated only
 * after at least 1.5 s and a flash tile transition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLoader : MonoBehaviour
{
    [SerializeField] private Text text;
    [SerializeField] private Animator iconAni;

    // Start is called before the first frame update
    private void Start()
    {
        LoadScene();
        StartCoroutine(Interface());
    }

    public void LoadScene()
    {
        StartCoroutine(Load());
    }

    private IEnumerator Interface()
    {
        // One cycle takes six steps of 0.15 s, 0.9 s in all, and the loop ends at the first check
        // after the component is disabled.
        while (this.enabled)
        {
            text.text = "LOADING";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING.";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING..";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING...";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING..";
            yield return new WaitForSeconds(0.15f);
            text.text = "LOADING.";
            yield return new WaitForSeconds(0.15f);
        }
    }

    private IEnumerator Load()
    {
        // With activation held, Unity reports progress only up to 0.9, so 0.9 is treated as fully
        // loaded.
        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        async.allowSceneActivation = false;

        float timer = 0;
        while (!(async.progress >= 0.9f))
        {
            // Scrubs the icon animation to the current progress, so it is shown as a fraction of
            // its length.
            iconAni.Play("loading_icon_ani",0,async.progress);
            timer += Time.deltaTime;

            yield return null;
        }

        // Pads the load to at least 1.5 s: for example, a 0.6 s load waits 0.9 s more, and a load
        // longer than 1.5 s skips the padding.
        float t = 1.5f - timer;

        timer = 0;
        while (timer < t)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        FlashTile.Instance.ShowOnly(true);
        yield return new WaitForSeconds(0.8f);

        async.allowSceneActivation = true;
    }
}
