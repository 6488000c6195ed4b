using System;

namespace CommonTypes
{
    /// <summary>
    /// Seeded generator for battles, so the same seed replays the same battle.
    /// </summary>
    public class CombatRand
    {
        private Random random;

        public CombatRand(int seed)
        {
            Seed(seed);
        }

        public void Seed(int seed)
        {
            random = new Random(seed);
        }

        // 0 to maxValue - 1.
        public int Next(int maxValue)
        {
            return random.Next(maxValue);
        }

        // minValue to maxValue - 1.
        public int Next(int minValue, int maxValue)
        {
            return random.Next(minValue, maxValue);
        }
    }
}
