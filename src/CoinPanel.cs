/*
 * Shows a coin amount, passed in already formatted as text, in a label, and opens the shop panel
 * on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinPanel : MonoBehaviour
{
    [SerializeField]
    private Text coinText;

    void Start()
    {
    }

    public void UpdateCoin(string amount)
    {
        coinText.text = amount;
        CoinEffect();
    }

    public void OpenShop()
    {
        ShopPanel.Instance.Active();
    }

    public void CoinEffect()
    {
    }
}
