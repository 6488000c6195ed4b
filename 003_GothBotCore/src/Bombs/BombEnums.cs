/*
 * Plain enums for bomb runs; none sets explicit values, so each member's number follows its
 * declared order, starting at zero.
 */
namespace GothBot.Core.Bombs
{
    public enum CardReconcileAction { NoOp, CancelOnly, JustPlay, CancelThenPlay }

    /// <summary>Coordinated bomb WebSocket command; None for unknown names.</summary>
    public enum CoordBombWsCommandKind { None, Schedule, Arm, Abort }

    public enum BombLaunchMode { Normal, Shotgun }

    public enum SlotOutcome { Launched, Failed }

    public enum SlotStatus { Pending, FormationNotFound, LiegeCaptainConflict, Ok, WillUseCastleTroops, InsufficientTroops }
}
