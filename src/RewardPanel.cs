/*
 * Reward pop-up that grants prizes through Controller.RewardHandler and then shows them. One
 * overload fills the single slot. The other fills the second and third slots for two prizes and
 * hides the first. Each overload turns its own slots on and the others off, because the same panel
 * is reused for both layouts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RewardPanel : Panel
{
    public static RewardPanel Instance;

    [SerializeField]
    private Text rewardText, rewardText2, rewardText3;
    [SerializeField]
    private Image rewardIconImage, rewardIconImage2, rewardIconImage3;
    [SerializeField]
    private Sprite[] rewardIconSprites;

    public override void Init()
    {
        Instance = this;
    }

    public void SetUp(int amount, PrizeType type)
    {
        rewardText.text = amount.ToString();
        // The PrizeType's integer value is used as the array index, so rewardIconSprites has to
        // follow the enum's order.
        rewardIconImage.sprite = rewardIconSprites[(int)type];

        Controller.RewardHandler(amount, type);

        rewardIconImage.gameObject.SetActive(true);
        rewardIconImage2.gameObject.SetActive(false);
        rewardIconImage3.gameObject.SetActive(false);
        rewardText.gameObject.SetActive(true);
        rewardText2.gameObject.SetActive(false);
        rewardText3.gameObject.SetActive(false);

        Active();
    }

    public void SetUp(int amount, PrizeType type, int amount2, PrizeType type2)
    {
        rewardText2.text = amount.ToString();
        rewardIconImage2.sprite = rewardIconSprites[(int)type];

        rewardText3.text = amount2.ToString();
        rewardIconImage3.sprite = rewardIconSprites[(int)type2];

        // Both prizes are granted before Active opens the panel.
        Controller.RewardHandler(amount, type);
        Controller.RewardHandler(amount2, type2);

        rewardIconImage.gameObject.SetActive(false);
        rewardIconImage2.gameObject.SetActive(true);
        rewardIconImage3.gameObject.SetActive(true);
        rewardText.gameObject.SetActive(false);
        rewardText2.gameObject.SetActive(true);
        rewardText3.gameObject.SetActive(true);

        Active();
    }
}
