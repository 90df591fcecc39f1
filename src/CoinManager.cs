using UnityEngine;

/// <summary>
/// Keeps the coin balance (saved through PrefInfo) and shows it on the coin panel.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager Instance;

    [SerializeField]
    private CoinPanel coinPanel;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        coinPanel.UpdateCoin(GetCoin().ToString());
    }

    public int GetCoin()
    {
        return PrefInfo.GetCoin();
    }

    /// <summary>
    /// Adds amount to the balance; a negative amount spends.
    /// </summary>
    public void SetCoin(int amount)
    {
        PrefInfo.SetCoin(GetCoin() + amount);
        coinPanel.UpdateCoin(GetCoin().ToString());
    }
}
