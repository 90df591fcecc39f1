/*
 * Shop panel whose gift, hint, remove-ad and coin-pack buttons each open a Message dialog filled
 * with two localized strings looked up by key. SetUp shows either the free-gift section or the
 * free-hint section, and the gift section is the default. OnFreeHint grants one hint through
 * RewardHandler, has HintManager use a hint and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopPanel : Panel {
    public static ShopPanel Instance;

    [SerializeField]
    private GameObject freeHintPanel, freeGiftPanel;

    public override void Init() {
        Instance = this;
    }

    public void SetUp(bool isGift = true)
    {
        // The two flags are always opposite, so exactly one section is visible.
        freeHintPanel.SetActive(!isGift);
        freeGiftPanel.SetActive(isGift);
    }

    public void FreeGift() {
        MessagePanel.Instance.GetDialog(DialogType.Message).Show
            (LanguageManager.Instance.LookUp("OutOfOrder_Message1"),
             LanguageManager.Instance.LookUp("OutOfOrder_Message2"));
    }

    public void OnFreeGift() {
    }

    public void FreeHint() {
        MessagePanel.Instance.GetDialog(DialogType.Message).Show
            (LanguageManager.Instance.LookUp("OutOfOrder_Message1"),
             LanguageManager.Instance.LookUp("OutOfOrder_Message2"));
    }

    public void OnFreeHint() {
        Controller.RewardHandler(1, PrizeType.Hint);
        HintManager.Instance.UseHint();
        Close();
    }
    
    public void RemoveAd() {
        MessagePanel.Instance.GetDialog(DialogType.Message).Show
            (LanguageManager.Instance.LookUp("OutOfOrder_Message1"),
             LanguageManager.Instance.LookUp("OutOfOrder_Message2"));
    }

    public void OnRemoveAd() {
    }

    public void PurchaseCoinPack(int level) {
        MessagePanel.Instance.GetDialog(DialogType.Message).Show
            (LanguageManager.Instance.LookUp("OutOfOrder_Message1"),
             LanguageManager.Instance.LookUp("OutOfOrder_Message2"));
    }

    public void OnPurchaseCoinPack() {
    }
}
