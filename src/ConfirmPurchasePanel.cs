using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton confirm panel: confirms a purchase when the player has enough coins, otherwise sends
/// them to the coin shop.
/// </summary>
public class ConfirmPurchasePanel : Panel
{
    public static ConfirmPurchasePanel Instance;

    private IOnPurchased listener;

    [SerializeField] private Text titleText;
    [SerializeField] private Text priceText;
    [SerializeField] private Text buyButtonText;
    [SerializeField] private Image iconImage;
    [SerializeField] private Image panelImage;

    [SerializeField] private Sprite[] panelAvailableSprite;
    [SerializeField] private Sprite[] panelUnavailableSprite;

    [SerializeField] private Sprite[] modeIconAvailable;
    [SerializeField] private Sprite[] modeIconUnavailable;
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
    public void Show(IOnPurchased listener,string title = "Confirm purchasing", int price = 0, int index = 0, int panelIndex = 0)
    {
        this.listener = listener;

        titleText.text = title;

        Sprite s = null;

        // An index outside modeIconAvailable falls back to slot 0, and index is reset so the
        // unavailable icon uses the same slot.
        try
        {
            s = modeIconAvailable[index];
        }
        catch
        {
            s = modeIconAvailable[0];
            index = 0;
        }
        
        // A balance equal to the price counts as affordable. The shortfall shown is price minus
        // coins, e.g. price 50 with 30 coins shows 20.
        if (CoinManager.Instance.GetCoin() < price)
        {
            s = modeIconUnavailable[index];
            panelImage.sprite = panelUnavailableSprite[panelIndex];
            buyButtonText.text = LanguageManager.Instance.LookUp("PurchasePanel_BuyMoreCoin_Text");
            priceText.text = string.Format(LanguageManager.Instance.LookUp("PurchasePanel_YoullNeed_Text"), (price - CoinManager.Instance.GetCoin()));

            // Listeners are replaced on every Show so one click runs only the action for the
            // current balance.
            b.onClick.RemoveAllListeners();
            b.onClick.AddListener(OnAcceptBuyCoin);
        }
        else
        {
            panelImage.sprite = panelAvailableSprite[panelIndex];
            priceText.text = price.ToString();
            buyButtonText.text = LanguageManager.Instance.LookUp("BUYNOW_Text");

            b.onClick.RemoveAllListeners();
            b.onClick.AddListener(OnAccept);
        }

        iconImage.sprite = s;

        Active();
    }

    /// <summary>
    /// cancel - goback
    /// </summary>
    public void OnCancel()
    {
        // Cancelling keeps the listener; it is cleared only on the accept paths.
        listener.OnCancelled();
    }

    /// <summary>
    /// accept purchase
    /// </summary>
    public void OnAccept()
    {
        listener.OnPurchased();
        // The listener is dropped after it is notified, so the next Show must supply a new one.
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
