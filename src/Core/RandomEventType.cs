namespace Core
{
    /// <summary>
    /// Okay events only confirm; ChoiceYesNo events can be accepted or declined.
    /// </summary>
    public enum RandomEventType
    {
        Okay,
        ChoiceYesNo
    }
}
