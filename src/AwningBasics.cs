/// <summary>
/// Wraps an enum of seven settings with explicit values 0 to 6, so reordering members keeps each
/// number.
/// </summary>
public class AwningBasics
{
    //indices of AwningInspector.BasicItems
    public enum Types
    {
        IKVariant = 0,
        Width = 1,
        Projection = 2,
        Depth = 3,
        HeightUKW = 4,
        HeightUKA = 5,
        RoofPitch = 6
    }
}
