namespace Core
{
    /// <summary>
    /// The four moral sectors; their values add up to the moral.
    /// </summary>
    public enum Sector
    {
        Health,
        Happiness,
        Education,
        Environment
    }
}
