namespace Core
{
    /// <summary>
    /// Which side of sectorTriggerAt a sector must be on for its sector event to fire.
    /// </summary>
    public enum TriggerSectorWhen
    {
        AboveValue,
        BelowValue
    }
}
