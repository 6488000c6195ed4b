/*
 * Holds a mutable, in-memory snapshot of one simulated village for test scenarios. Identity, map
 * position, kind and owner are set by the constructor. Resources, troops, buildings, presets,
 * sliders and counters are plain settable properties or dictionaries that scenarios fill and read
 * directly. No member computes or checks anything, so each value stays whatever the scenario last
 * wrote, and nothing enforces ranges or consistency between fields.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Testing
{
    /// <summary>Per-village resource + troop ledger.
    ///
    /// Resources and troops are keyed by int rather than enum
    /// so scenarios can add unmodelled ids without a code change.</summary>
    public sealed class SimulatedVillage
    {
        /// <summary>
        /// Only id and name are required; when the other arguments are omitted, the village sits at
        /// 0,0 as a Player kind owned by "Mock Player".
        /// </summary>
        public SimulatedVillage(
            int id,
            string name,
            int x = 0,
            int y = 0,
            SimulatedVillageKind kind = SimulatedVillageKind.Player,
            string owner = "Mock Player")
        {
            // Name is stored as given, with no null or empty check.
            Id = id;
            Name = name;
            X = x;
            Y = y;
            Kind = kind;
            // Owner is the only constructor-set value that can change later, since it alone has a
            // setter; Id, Name, X, Y and Kind stay fixed for the object's lifetime.
            Owner = owner;
        }

        public int Id { get; }
        public string Name { get; }
        /// <summary>
        /// X and Y are stored without range checks, so negative coordinates, or the same
        /// coordinates on several villages, are accepted.
        /// </summary>
        public int X { get; }
        public int Y { get; }
        public SimulatedVillageKind Kind { get; }

        /// <summary>Player/account that owns this village.</summary>
        public string Owner { get; set; }

        /// <summary>Free-form, user-authored village resource levels.</summary>
        public IDictionary<int, int> Resources { get; } = new Dictionary<int, int>();

        /// <summary>Free-form, user-authored troop counts.</summary>
        public IDictionary<int, int> Troops { get; } = new Dictionary<int, int>();

        /// <summary>Free-form, user-authored building levels, keyed by name.</summary>
        public IDictionary<string, int> Buildings { get; } = new Dictionary<string, int>();

        /// <summary>Reference-sim-only castle preset name.</summary>
        public string CastlePreset { get; set; } = string.Empty;

        /// <summary>Reference-sim-only troop composition preset name.</summary>
        public string TroopPreset { get; set; } = string.Empty;

        /// <summary>Reference-sim-only troop defence preset name.</summary>
        public string DefencePreset { get; set; } = string.Empty;

        /// <summary>Reference-sim-only defence card IDs.</summary>
        public IList<int> DefenceCardTypes { get; } = new List<int>();

        /// <summary>Gold held.</summary>
        public int Gold { get; set; }

        /// <summary>Free housing slots.</summary>
        public int FreeHousing { get; set; }

        /// <summary>Traders already at home.</summary>
        public int TradersAtHome { get; set; }

        /// <summary>Scouts already at home.</summary>
        public int ScoutsAtHome { get; set; }

        /// <summary>Monks parked at this village.</summary>
        public int MonksAtHome { get; set; }

        /// <summary>Tax slider position.</summary>
        public int TaxLevel { get; set; }

        /// <summary>Rations slider.</summary>
        public int RationsLevel { get; set; }

        /// <summary>Ale slider. Same as Rations.</summary>
        public int AleLevel { get; set; }

        /// <summary>Number of army slots free at home.</summary>
        public int AvailableArmies { get; set; }

        /// <summary>Damage already done to the castle.</summary>
        public int CastleDamage { get; set; }

        /// <summary>Whether a jammer was sent.</summary>
        public bool JammerWasSent { get; set; }

        /// <summary>Last refresh time. Mock scenarios can
        /// rewind it to time-skip past a cooldown.</summary>
        public DateTime? LastRefreshedAt { get; set; }

        /// <summary>Per-village cumulative refresh count.</summary>
        public int RefreshCount { get; set; }
    }
}
