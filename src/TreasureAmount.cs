/// <summary>
/// Ranges of the gems one treasure chest gives; both ends are included.
/// </summary>
[System.Serializable]
public class TreasureAmount
{
    public int rubyMin;
    public int rubyMax;
    public int sapphireMin;
    public int sapphireMax;
}
