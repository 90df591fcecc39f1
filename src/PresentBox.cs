/*
 * Outer popup for a reward. Init sets the static Instance and finds the inner PresentBox2 at child
 * 1's first child, so it has to run before SetUp. SetUp plays a sound, fills the inner box and
 * shows this one, and Close triggers the closing animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class PresentBox : MonoBehaviour
{
    public static PresentBox Instance;
    public PresentBox2 presentBox;

    // Use this for initialization
    void Start()
    {

    }

    public void Init() {
        Instance = this;
        presentBox = transform.GetChild(1).GetChild(0).GetComponent<PresentBox2>();
    }
    public void SetUp(int amount,PrizeType type) {
        SoundManager.Instance.PlaySFX(SFX.presentAppear, 1f);
        presentBox.Set(amount,type);
        Active();
    }
    public void Deactive() {
        gameObject.active = false;
    }
    public void Active() {
        gameObject.active = true;
    }

    public void Close() {
        GetComponent<Animator>().SetTrigger("Close");
    }
}
