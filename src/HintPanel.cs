using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hint offer pop-up: it shows the hint icon when hints are stored, or the video icon when none
/// are, along with the price from MasterControl. UseHint closes it and runs the game UI's hint, but
/// only if an ad is available or a hint is stored.
/// </summary>
public class HintPanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField] private GameObject watchVideoIcon;
    [SerializeField] private GameObject icon;
    [SerializeField] private Text hintPriceText;

    public void Clean()
    {
    }

    private void Start()
    {
    }

    public void Deactive()
    {
        BackButton.Instance.Done();
        // Re-enables presses on the game UI as the pop-up goes away.
        GameController.Instance.ui.canPress = true;
        gameObject.active = false;
    }

    public void Active()
    {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
        Init();
    }

    public void Init()
    {
        // Reads the saved count, which HintManager writes on every change.
        if (PrefInfo.GetTotalHint() > 0)
        {
            watchVideoIcon.active = false;
            icon.SetActive(true);
        }
        else
        {
            icon.SetActive(false);
            watchVideoIcon.active = true;
        }

        hintPriceText.text = MasterControl.Instance.GetPrice(0);
    }

    public void Back()
    {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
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

    public void OnBack()
    {
        Back();
    }

    public void GetMoreHint()
    {
        MasterControl.Instance.CheckConnection();
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Close();
        GameController.Instance.ui.GetMoreHint();
    }

    public void UseHint()
    {
        // If there is neither an ad nor a stored hint, the tap does nothing and the pop-up stays
        // open.
        if (HintManager.Instance.canWatchAd || PrefInfo.GetTotalHint() > 0)
        {
            Close();
            GameController.Instance.ui.Hint();
        }
    }
}
