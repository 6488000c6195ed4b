namespace GothBot.Core.Radar
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IServerInterdictExecutionActions
    {
        void InvokeVillageSelfID(int villageId);
    }
}
