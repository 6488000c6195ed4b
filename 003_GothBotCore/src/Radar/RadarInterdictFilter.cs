/*
 * Turns one incoming-attack snapshot into an interdict-or-skip decision by running a chain of
 * opt-in filters and stopping at the first that rejects. When IgnoreAttackMode is off, every
 * attack is allowed. When it is on, the checks run in a fixed order: attack type, warrior count,
 * arrival time, then multi-attack. The skip reason therefore names only the first rule that
 * failed.
 */
using System.Globalization;

namespace GothBot.Core.Radar
{
    public sealed record RadarInterdictInput
    {
        public bool IsWarriorEvent { get; set; }
        public int AttackType { get; set; }
        public int Warriors { get; set; }
        public double HoursUntilArrival { get; set; }
        public int OutgoingArmyCount { get; set; }
        /// <summary>
        /// Master switch: when false, Evaluate allows the attack before reading any other field.
        /// </summary>
        public bool IgnoreAttackMode { get; set; }
        public bool InterdictOnlyCaptureRaze { get; set; }
        public bool IgnoreMinWarriorsEnabled { get; set; }
        public int IgnoreMinWarriorsThreshold { get; set; }
        public bool IgnoreHoursBeforeArrivalEnabled { get; set; }
        public int IgnoreHoursBeforeArrivalThreshold { get; set; }
        public bool IgnoreMultiAttack { get; set; }
    }

    public sealed record RadarInterdictDecision
    {
        public bool ShouldInterdict { get; set; }
        public string? SkipReason { get; set; }
    }

    public static class RadarInterdictFilter
    {
        public static RadarInterdictDecision Evaluate(RadarInterdictInput input)
        {
            if (!input.IgnoreAttackMode)
                return Allow();

            if (input.IsWarriorEvent && input.InterdictOnlyCaptureRaze
                && input.AttackType != 1 && input.AttackType != 9)
            {
                return Block($"attackType {input.AttackType} is not Capture(1) or Raze(9)");
            }

            // A negative count is the unknown marker from RadarWarriorResolver and always blocks
            // when the minimum is enabled, so Warriors -1 with threshold 0 still blocks.
            if (input.IsWarriorEvent && input.IgnoreMinWarriorsEnabled
                && (input.Warriors < 0 || input.Warriors < input.IgnoreMinWarriorsThreshold))
            {
                return Block($"warriors {input.Warriors} < threshold {input.IgnoreMinWarriorsThreshold} (or unknown)");
            }

            // A threshold of zero or less turns this rule off even when it is enabled. With
            // threshold 12, an arrival in 12.0 hours passes and 12.5 hours blocks.
            if (input.IgnoreHoursBeforeArrivalEnabled
                && input.IgnoreHoursBeforeArrivalThreshold > 0
                && input.HoursUntilArrival > input.IgnoreHoursBeforeArrivalThreshold)
            {
                return Block($"arrival in {input.HoursUntilArrival.ToString("F1", CultureInfo.InvariantCulture)}h exceeds {input.IgnoreHoursBeforeArrivalThreshold}h");
            }

            // A single outgoing army passes; two or more block.
            if (input.IgnoreMultiAttack && input.OutgoingArmyCount > 1)
            {
                return Block($"attacker has {input.OutgoingArmyCount} outgoing armies");
            }

            return Allow();
        }

        private static RadarInterdictDecision Allow() => new RadarInterdictDecision { ShouldInterdict = true, SkipReason = null };
        private static RadarInterdictDecision Block(string reason) => new RadarInterdictDecision { ShouldInterdict = false, SkipReason = reason };
    }
}
