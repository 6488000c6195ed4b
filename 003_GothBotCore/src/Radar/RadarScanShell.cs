/*
 * Filtering must come before InterdictShell.Run, since a blocked attack returns false without
 * touching the interdict state, config or actions. The filter's skip reason is discarded here.
 */
using GothBot.Core.Interdict;

namespace GothBot.Core.Radar
{
    /// <summary>
    /// Glue for the Radar always-respond hook: run the
    /// <see cref="RadarInterdictFilter"/> FIRST; only on a pass invoke the
    /// EXISTING <see cref="InterdictShell.Run"/> selection path. Returns whether
    /// the interdict shell ran.
    /// </summary>
    public static class RadarScanShell
    {
        public static bool Run(
            RadarInterdictInput filterInput,
            VillageInterdictState interdictState,
            InterdictConfig interdictConfig,
            IInterdictActions actions)
        {
            if (!RadarInterdictFilter.Evaluate(filterInput).ShouldInterdict)
                return false;

            InterdictShell.Run(interdictState, interdictConfig, actions);
            return true;
        }
    }
}
