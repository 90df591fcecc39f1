/*
 * Controls the upgrade prompt and its link to the shared back button. Active registers the panel
 * with BackButton and shows it, while Deactive releases it and hides it. Close, which TryNow and
 * Later both use, plays the click sound, triggers the Animator's Close state and calls
 * BackButton's Back, while OnBack only triggers the animation.
 */
using UnityEngine;

public class upgradePanel : MonoBehaviour, OnBack
{
    private bool press;
    private int versionCode;
    bool canPress = true;
    /// <summary>
    /// Returns the press flags to their starting values.
    /// </summary>
    public void Clean()
    {
        this.canPress = true;
        this.press = false;
    }
    
    public void TryNow()
    {
        MasterControl.Instance.ToStore();
        this.Close();
    }
    public void Later()
    {
        this.Close();
    }
    void Start()
    {
    }
    public bool IsActive()
    {
        return this.gameObject.active;
    }
    public void Deactive(){
        BackButton.Instance.Done();
        this.gameObject.active = false;
    }
    public void SetUp(int versionCode)
    {
        this.versionCode = versionCode;
    }
    public void Active(){
        BackButton.Instance.SetUp(this);
        this.gameObject.active = true;
    }
    public void Back(){
        this.GetComponent<Animator>().SetTrigger("Close");
    }
    public void Close(){
        SoundManager.Instance.PlaySFX(SFX.clickSFX);
        this.Back();
        BackButton.Instance.Back();
        
    }
    public void OnBack()
    {
       this.Back();
    }
}
