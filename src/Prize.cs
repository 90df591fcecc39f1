/// <summary>
/// Holds one wheel slot's reward: how much is given and of which type.
/// </summary>
[System.Serializable]
public class Prize
{
    public int amount;
    public PrizeType type;
}
