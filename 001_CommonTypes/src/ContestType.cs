namespace CommonTypes
{
    /// <summary>The stat a contest ranks players by.</summary>
    public enum ContestType
    {
        None,
    }
}
