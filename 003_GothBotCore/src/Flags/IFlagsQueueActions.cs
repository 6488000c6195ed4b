namespace GothBot.Core.Flags
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IFlagsQueueActions
    {
        void QueueAttack(int parishId);
    }
}
