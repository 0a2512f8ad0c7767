/// <summary>
/// Wraps an enum of twelve appearance settings numbered 0 to 11 in declaration order, so inserting
/// a member shifts every later value.
/// </summary>
public class AwningAppearances
{
    //indices of AwningInspector.AppearanceItems
    public enum Types
    {
        ShowIn,
        Color,
        Fabric,
        Led,
        LedSwitch,
        ShowRoof,
        Volant,
        SheetVolant,
        VolantHeight,
        VolantInOut,
        Heating,
        HeatingsBack
    }
}
