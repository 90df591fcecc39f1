using UnityEngine;

/// <summary>
/// The coin store, opened when a purchase is short of coins.
/// </summary>
public class PremiumPanel : Panel
{
    public static PremiumPanel Instance;

    public override void Init()
    {
        Instance = this;
    }
}
