/*
 * Non-capitals get ordinaryArmyFactor unchanged. Capitals get capitalArmyBaseFactor times the live
 * rate, with a missing, zero or negative rate counted as 1; base 2 with rate 1.5 gives 3.
 */
namespace GothBot.Core.Bombs
{
    public static class ParishArmyTravelFactor
    {
        public static double Resolve(
            bool isCapital,
            double ordinaryArmyFactor,
            double capitalArmyBaseFactor,
            double? liveCapitalAttackRate)
        {
            if (!isCapital)
                return ordinaryArmyFactor;

            double attackRate = liveCapitalAttackRate ?? 0d;
            if (attackRate <= 0d)
                attackRate = 1d;

            return capitalArmyBaseFactor * attackRate;
        }
    }
}
