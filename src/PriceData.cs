using UnityEngine;

/// <summary>
/// Prices in coins, read through MasterControl.GetPrice; index 0 is a hint.
/// </summary>
[CreateAssetMenu]
public class PriceData : ScriptableObject
{
    public int[] prices = { 200 };
}
