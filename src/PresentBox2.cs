/*
 * Inner present. Set shows the amount and the icon picked by prize type, grants the reward through
 * Controller.RewardHandler at once, and shows itself. OpenPresent starts the opening animation,
 * ShowReward plays fireworks and sounds, and DoneUnboxing closes the outer box.
 */
using UnityEngine;
using UnityEngine.UI;

public class PresentBox2 : MonoBehaviour
{
    [SerializeField]
    private PresentBox presentBox;

    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private Image rewardIconImage;
    [SerializeField]
    private Sprite[] rewardIconSprites;
    [SerializeField]
    // Use this for initialization
    void Start()
    {

    }

    public void Deactive() {
        gameObject.active = false;
    }
    public void Active() {
        gameObject.active = true;
    }

    public void Set(int amount, PrizeType type) {

        rewardText.text = amount.ToString();
        // rewardIconSprites needs one entry per PrizeType value, in enum order.
        rewardIconImage.sprite = rewardIconSprites[(int)type];
        // The reward is granted here, before the box is opened.
        Controller.RewardHandler(amount,type);

        Active();
    }

    public void OpenPresent() {
        GetComponent<Animator>().SetTrigger("Open");
    }

    public void ShowReward() {
        
        EffectManager.Instance.FireWork();
        SoundManager.Instance.PlaySFX(SFX.unboxPresent, 0.3f);
        SoundManager.Instance.PlaySFX(SFX.message , 0.3f);
    }

    public void DoneUnboxing() {
        presentBox.Close();
    }
}
