using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same confirm-or-buy-coins flow, with a single icon pair and no panel sprite.
/// </summary>
public class ConfirmPurchasePanel2 : Panel
{
    public static ConfirmPurchasePanel2 Instance;

    private IOnPurchased listener;

    [SerializeField] private Text titleText;
    [SerializeField] private Text priceText;
    [SerializeField] private Text buyButtonText;
    [SerializeField] private Image iconImage;

    [SerializeField] private Sprite iconAvailable;
    [SerializeField] private Sprite iconUnavailable;
    [SerializeField] private Button b;

    public override void Init()
    {
        Instance = this;
    }

    /// <summary>
    /// Show the confirm purchase panel with arbitrary title and price. That means player will get some thing
    /// if they will buy this price for reward
    /// </summary>
    /// <param name="listener"></param>
    /// <param name="title"></param>
    /// <param name="price"></param>
    public void Show(IOnPurchased listener, string title = "Confirm purchasing", int price = 0)
    {
        this.listener = listener;

        titleText.text = title;

        // A balance equal to the price is affordable; otherwise the missing amount is shown, e.g.
        // 50 - 30 = 20.
        if (CoinManager.Instance.GetCoin() < price)
        {
            iconImage.sprite = iconUnavailable;
            buyButtonText.text = LanguageManager.Instance.LookUp("PurchasePanel_BuyMoreCoin_Text");
            priceText.text = string.Format(LanguageManager.Instance.LookUp("PurchasePanel_YoullNeed_Text"), (price - CoinManager.Instance.GetCoin()));

            // Replacing the listeners keeps the button bound only to the action that matches the
            // current balance.
            b.onClick.RemoveAllListeners();
            b.onClick.AddListener(OnAcceptBuyCoin);
        }
        else
        {
            iconImage.sprite = iconAvailable;
            priceText.text = price.ToString();
            buyButtonText.text = LanguageManager.Instance.LookUp("BUYNOW_Text");

            b.onClick.RemoveAllListeners();
            b.onClick.AddListener(OnAccept);
        }        

        Active();
    }

    /// <summary>
    /// cancel - goback
    /// </summary>
    public void OnCancel()
    {
        // Cancelling leaves the listener set; only the accept paths clear it.
        listener.OnCancelled();
    }

    /// <summary>
    /// accept purchase
    /// </summary>
    public void OnAccept()
    {
        listener.OnPurchased();
        // Once notified, the listener is cleared; Show must be called again with a new one.
        listener = null;
        Close();
    }

    /// <summary>
    /// accept buy more coin, hey i dont have enough coin
    /// </summary>
    public void OnAcceptBuyCoin()
    {
        PremiumPanel.Instance.Active();
        listener = null;
        Close();
    }
}
