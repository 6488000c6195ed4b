namespace CommonTypes
{
    /// <summary>
    /// Resource type ids. They are the ids of the village buildings that make them (inferred from
    /// the placement checks: 6 woodcutter, 7 quarry, 8 iron mine, 9 pitch rig); they also index
    /// WorldData.traderCarryingLevels.
    /// </summary>
    public enum ResourceTypes
    {
        WOOD = 6,
        STONE = 7,
        IRON = 8,
        PITCH = 9,
        ALE = 12,
        APPLES = 13,
        BREAD = 14,
        VEG = 15,
        MEAT = 16,
        CHEESE = 17,
        FISH = 18,
        FURNITURE = 19,
        CLOTHES = 20,
        VENISON = 22,
        WINE = 23,
        SALT = 24,
        SPICE = 25,
        SILK = 27,
        TOOLS = 28,
        BOWS = 29,
        PIKES = 30,
        SWORDS = 31,
        ARMOUR = 32,
        CATAPULT = 33,
    }

    public class VillageBuildingsData
    {
        // Each group of resources fills the donation slots 0..7 in this order.
        private static readonly ResourceTypes[][] donateSlotGroups =
        {
            new[] { ResourceTypes.WOOD, ResourceTypes.STONE, ResourceTypes.IRON, ResourceTypes.PITCH },
            new[] { ResourceTypes.APPLES, ResourceTypes.BREAD, ResourceTypes.VEG, ResourceTypes.MEAT, ResourceTypes.CHEESE, ResourceTypes.FISH, ResourceTypes.ALE },
            new[] { ResourceTypes.FURNITURE, ResourceTypes.CLOTHES, ResourceTypes.VENISON, ResourceTypes.WINE, ResourceTypes.SALT, ResourceTypes.SPICE, ResourceTypes.SILK, ResourceTypes.TOOLS },
            new[] { ResourceTypes.BOWS, ResourceTypes.PIKES, ResourceTypes.SWORDS, ResourceTypes.ARMOUR, ResourceTypes.CATAPULT },
        };

        /// <summary>Localised resource name; an unknown id gives an empty string.</summary>
        public static string getResourceNames(int resourceType)
        {
            if (!System.Enum.IsDefined(typeof(ResourceTypes), resourceType))
                return "";
            string name = ((ResourceTypes)resourceType).ToString();
            return SK.Text("RESOURCE_" + name, name.Substring(0, 1) + name.Substring(1).ToLowerInvariant());
        }

        /// <summary>
        /// The donation slot (0 to 7) a resource fills in a parish building: its place in its
        /// resource group. An unknown resource gives -1.
        /// </summary>
        public static int getSlotPositionForDonateResource(int buildingType, int resourceType)
        {
            foreach (ResourceTypes[] group in donateSlotGroups)
            {
                int slot = System.Array.IndexOf(group, (ResourceTypes)resourceType);
                if (slot >= 0)
                    return slot;
            }
            return -1;
        }
    }
}
