/*
 * Pop-up that stores an id and user name, registers with BackButton and plays a sound when it
 * opens and when it closes. Closing fires the Animator's Close trigger, and Deactive then releases
 * the key through Done and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSavingPanel : MonoBehaviour, OnBack
{
    private string currentId, currentUserName;

    private void Start() {
    }

    public void SetUp(string id, string userName) {
        currentId = id;
        currentUserName = userName;
        Active();
    }

    public void Deactive() {
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active() {
        BackButton.Instance.SetUp(this);
        SoundManager.Instance.PlaySFX(SFX.popUpOpen, 1f);
        gameObject.active = true;
    }

    public void Back() {
        GetComponent<Animator>().SetTrigger("Close");
        SoundManager.Instance.PlaySFX(SFX.popUpClose, 1f);
    }

    public void OnBack() {
        Back();
    }

    public void Close() {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        // Takes this panel off the BackButton stack after the close animation has started.
        BackButton.Instance.Back();
    }
    
    public void RetrieveData() {
    }

    public void SaveData() {
    }
}
