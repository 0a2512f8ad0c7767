/// <summary>
/// Holds per-product pillar type enums; terrazza pillars have a single type, Normal, equal to 0.
/// </summary>
public class PillarTypes
{
    public class TerrazzaPillars
    {
        public enum Types
        {
            Normal = 0
        }
    }
}
