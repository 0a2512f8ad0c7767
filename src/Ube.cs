/// <summary>
/// Holds four nested enums of fixed integer values; FrontZeros is 2 in UnderSystems but 0 in
/// FrontPos.
/// </summary>
public class Ube
{
    public enum UnderSystems
    {
        FrontZeros = 2,
        FrontOnesClassicType = 4
    }

    public enum FrontPos
    {
        FrontZeros = 0,
        FrontOneClassicType = 1
    }

    public enum LowerTypes
    {
        SeventeenEasy = 1
    }

    public enum FrontTypes
    {
        SeventeenEasy = 1
    }
}
