/*
 * Pop-up that shows a chapter-unlocked message and offers try now or later. Both choices close it
 * through the Animator and BackButton, and try now also closes GameController when its object is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPanel : MonoBehaviour, OnBack, ICleanable {
    [SerializeField]
    private Text text;
    bool canPress = true, press;
    
    public void Clean() {
        canPress = true;
        press = false;
    }

    public void TryNow() {
        Close();
        if(GameController.Instance.gameObject.active) {
            GameController.Instance.Close();
        }
    }

    public void Later() {
        Close();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public bool IsActive() {
        return gameObject.active;
    }

    /// <summary>
    /// Done lets BackButton accept escape again; the object is hidden here rather than in Back.
    /// </summary>
    public void Deactive() {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active() {
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
    }

    public void SetUp(int phase) {
        // The chapter is shown one-based, so phase 0 displays chapter 1.
        text.text = $"<color=#F94141>Hardest Mode\n<size=16>chapter {phase + 1}</size></color>\n<size=13>has been unlocked</size>";
    }

    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close() {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        BackButton.Instance.Back();
    }

    public void OnBack() {
        Back();
    }

}
