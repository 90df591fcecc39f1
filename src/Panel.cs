/*
 * Base for popup panels. Active plays the open sound, registers the panel with BackButton and
 * shows it, while Back and OnBack play the close animation and sound. Close also tells BackButton,
 * and Deactive reports done to it and hides the panel.
 */
using UnityEngine;

public abstract class Panel : MonoBehaviour, OnBack
{
    public abstract void Init();

    public virtual void Deactive() {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public virtual void Refresh() {

    }

    public virtual void Active() {
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 0.23f);
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
    }
    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 0.24f);
    }
    public virtual void Close() {
        Back();
        BackButton.Instance.Back(false);
    }

    public void OnBack(){
        Back();
    }
}
