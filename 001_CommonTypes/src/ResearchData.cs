using System;

namespace CommonTypes
{
    /// <summary>
    /// Research effect tables, indexed by research level 0 to 10. The values are a reading of
    /// their users (inferred): each level takes 5% off construction time and catapult reload,
    /// and adds 5% to defence damage and 10% to the pillage clock of vaults.
    /// </summary>
    [Serializable]
    public class ResearchData
    {
        public static double[] CastleConstructionTimes = { 1.0, 0.95, 0.9, 0.85, 0.8, 0.75, 0.7, 0.65, 0.6, 0.55, 0.5 };
        public static double[] CastleConstructionTimes_Capitals = { 2.0, 1.9, 1.8, 1.7, 1.6, 1.5, 1.4, 1.3, 1.2, 1.1, 1.0 };
        public static float[] catapultFireRate = { 1.0f, 0.95f, 0.9f, 0.85f, 0.8f, 0.75f, 0.7f, 0.65f, 0.6f, 0.55f, 0.5f };
        public static float[] defencesResearch = { 1.0f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f, 1.3f, 1.35f, 1.4f, 1.45f, 1.5f };
        public static double[] vaultResearch = { 1.0, 1.1, 1.2, 1.3, 1.4, 1.5, 1.6, 1.7, 1.8, 1.9, 2.0 };
    }

    /// <summary>
    /// One side's research levels and cards in play for a battle.
    /// </summary>
    [Serializable]
    public class CastleResearchData
    {
        public int cardInPlay1, cardInPlay2, cardInPlay3, cardInPlay4, cardInPlay5;
        public int cardInPlay6, cardInPlay7, cardInPlay8, cardInPlay9, cardInPlay10;
        public int catapult;
        public int defences;
        public int tunnel;
        public int vaults;

        public CastleResearchData Clone()
        {
            return (CastleResearchData)MemberwiseClone();
        }
    }
}
