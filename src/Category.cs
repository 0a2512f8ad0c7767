/// <summary>
/// Three product families, numbered 0 to 2; TerrazzasStart uses them to pick which builder method
/// runs.
/// </summary>
public enum Category
{
    Terrazzas,
    Sempras,
    Pure
}
