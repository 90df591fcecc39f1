using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exit confirmation pop-up that registers itself with BackButton while open and shows how many
/// whole minutes have passed since the scene loaded.
/// </summary>
public class Exit : MonoBehaviour, OnBack {
    [SerializeField] private Text text;

    private void Start() {  }

    public void Deactive()
    {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active()
    {
        BackButton.Instance.SetUp(this);
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        gameObject.active = true;

        // The cast applies before the division, so 185.7 s becomes 185 and then 3 minutes.
        int playTime = (int)Time.timeSinceLevelLoad / 60;

        text.text = String.Format(LanguageManager.Instance.LookUp("Exit_PlayTime_Text"), playTime);
    }

    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }

    public void OnBack()
    {
        Back();
    }

    /// <summary>
    /// Close also notifies BackButton, while OnBack, which is triggered by the back key, only plays
    /// the closing animation.
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        BackButton.Instance.Back(false);
    }

    public void Quit()
    {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
}
