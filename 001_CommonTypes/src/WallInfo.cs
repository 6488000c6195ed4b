/*
 * A serializable wall or news entry for a parish or area. Each create method stamps it with an
 * entry type code, the user and area, a few meaning-specific data fields and an expiry of 24 or 48
 * hours. Each method overwrites only the fields it names; any other field keeps its earlier value,
 * or its default on a new instance. entryID, username and entryTime are not set here.
 */
using System;


namespace CommonTypes
{
    [Serializable()]
    public class WallInfo
    {
        /// <summary>
        /// The -1 defaults mark an entry that has not been filled or stored yet.
        /// </summary>
        public long entryID = -1;
        public int entryType = -1;
        public int areaID = -1;
        public int userID = -1;
        public string username = "";
        public DateTime entryTime = DateTime.MinValue;

        public int data1 = 0;
        public int data2 = 0;
        public int data3 = 0;
        public int data4 = 0;

        /// <summary>
        /// Used only by the two resource entries, where it holds the resource amount divided by the
        /// trader carrying level.
        /// </summary>
        public double fData1 = 0;
        public int expiryTimeHours = 0;

        /// <summary>
        /// Stays null for every entry type except resource donations.
        /// </summary>
        public WallDetailedInfo detailedInfo = null;

        /// <summary>
        /// Entry type 2. data1 is the building, data2 the new rank, data3 the resource type and
        /// data4 the amount.
        /// </summary>
        public void createParishCapitalBuildingUpgrade(int pParishID,
            int pUserID,
            int pBuildingType,
            int pNewRank,
            int pResourceType,
            int pNumResources,
            WorldData worldData)
        {
            entryType = 2;
            userID = pUserID;
            areaID = pParishID;
            data1 = pBuildingType;
            data2 = pNewRank;
            data3 = pResourceType;
            data4 = pNumResources;

            // TraderCarryingLevels
            double carryingLevel = worldData.traderCarryingLevels[pResourceType];
            // data4 is an int divided by a double, so the result keeps its fraction. For example,
            // 1000 resources with a carrying level of 40 give 25.0. A carrying level of zero gives
            // infinity, or NaN when the amount is also zero.
            fData1 = data4 / carryingLevel;

            // 2 days
            expiryTimeHours = 2 * 24;
        }

        /// <summary>
        /// Entry type 1. Uses the same data layout as the upgrade, except that data2 is left at 0.
        /// It also records the amount in the detail slot for this building and resource.
        /// </summary>
        public void createParishCapitalDonateResources(int pParishID,
            int pUserID,
            int pBuildingType,
            int pResourceType,
            int pNumResources,
            WorldData worldData)
        {
            entryType = 1;
            userID = pUserID;
            areaID = pParishID;
            data1 = pBuildingType;
            data2 = 0; //currently just calculated from data if needed
            data3 = pResourceType;
            data4 = pNumResources;

            // Create quick calcs for this donation
            detailedInfo = new WallDetailedInfo();

            int slotPosition = VillageBuildingsData.getSlotPositionForDonateResource(pBuildingType, pResourceType);
            // Only positions 0–7 have a slot. Any other position leaves all eight details at zero,
            // while data4 still holds the amount.
            switch (slotPosition)
            {
                case 0: detailedInfo.detail1 = pNumResources; break;
                case 1: detailedInfo.detail2 = pNumResources; break;
                case 2: detailedInfo.detail3 = pNumResources; break;
                case 3: detailedInfo.detail4 = pNumResources; break;
                case 4: detailedInfo.detail5 = pNumResources; break;
                case 5: detailedInfo.detail6 = pNumResources; break;
                case 6: detailedInfo.detail7 = pNumResources; break;
                case 7: detailedInfo.detail8 = pNumResources; break;

            };


            // TraderCarryingLevels
            double carryingLevel = worldData.traderCarryingLevels[pResourceType];
            // The same ratio as in the upgrade entry: amount over carrying level for this
            // resource.
            fData1 = data4 / carryingLevel;

            // 1 day
            expiryTimeHours = 24;
        }

        /// <summary>
        /// The entry type is the camp type passed in, not a fixed code, so the caller decides how
        /// the entry is classified. data1 holds the kill count.
        /// </summary>
        public void createParishCapitalCampDestroyed(int pParishID,
            int pUserID,
            int pCampType,
            int pTotalKilled)
        {
            entryType = pCampType;
            userID = pUserID;
            areaID = pParishID;
            data1 = pTotalKilled;

            // 2 days
            expiryTimeHours = 2 * 24;
        }

        /// <summary>
        /// Sets exactly the same fields as createParishCapitalCampDestroyed. The two differ only by
        /// the camp type the caller passes.
        /// </summary>
        public void createParishCapitalCampAttacked(int pParishID,
            int pUserID,
            int pCampType,
            int pTotalKilled)
        {
            entryType = pCampType;
            userID = pUserID;
            areaID = pParishID;
            data1 = pTotalKilled;

            // 2 days
            expiryTimeHours = 2 * 24;
        }

        /// <summary>
        /// Entry types 30 and 31 form the flag pair. Only the capture entry stores a target
        /// village, in data1.
        /// </summary>
        public void createCaptureFlag(int pAreaID,
            int pUserID,
            int pTargetVillage)
        {
            entryType = 30;
            userID = pUserID;
            areaID = pAreaID;
            data1 = pTargetVillage;

            // 2 days
            expiryTimeHours = 2 * 24;
        }

        public void createFlagLost(int pAreaID,
            int pUserID)
        {
            entryType = 31;
            userID = pUserID;
            areaID = pAreaID;

            // 2 days
            expiryTimeHours = 2 * 24;
        }

        /// <summary>
        /// Codes 40 to 44 are religious and influence entries; 41 is not set by any method here.
        /// Blessing and inquisition both store a size in data1 and a time in data2.
        /// </summary>
        public void createBlessing(int pParishID,
            int pUserID,
            int pDataSize,
            int pTime)
        {
            entryType = 40;
            userID = pUserID;
            areaID = pParishID;
            data1 = pDataSize;
            data2 = pTime;

            // 1 day
            expiryTimeHours = 1 * 24;
        }

        public void createInquisition(int pParishID,
            int pUserID,
            int pDataSize,
            int pTime)
        {
            entryType = 43;
            userID = pUserID;
            areaID = pParishID;
            data1 = pDataSize;
            data2 = pTime;

            // 1 day
            expiryTimeHours = 1 * 24;
        }

        /// <summary>
        /// data1 holds the disease removed and data2 the disease level before removal.
        /// </summary>
        public void createRestoration(int pParishID,
            int pUserID,
            int pDiseaseRemoved,
            int pOriginalDisease)
        {
            entryType = 44;
            userID = pUserID;
            areaID = pParishID;
            data1 = pDiseaseRemoved;
            data2 = pOriginalDisease;

            // 1 day
            expiryTimeHours = 1 * 24;
        }

        /// <summary>
        /// Entry type 50 carries no data fields and stays for two days.
        /// </summary>
        public void createJoinParish(int pParishID,
            int pUserID)
        {
            entryType = 50;
            userID = pUserID;
            areaID = pParishID;

            // 2 days
            expiryTimeHours = 2 * 24;
        }

        /// <summary>
        /// Entry type 42 stores the vote count in data1.
        /// </summary>
        public void createInfluence(int pParishID,
            int pUserID,
            int pVotes)
        {
            entryType = 42;
            userID = pUserID;
            areaID = pParishID;
            data1 = pVotes;

            // 1 day
            expiryTimeHours = 1 * 24;
        }

        /// <summary>
        /// data2 encodes the player's gender as 0 for male and 1 otherwise, next to the new rank in
        /// data1.
        /// </summary>
        public void createRankedUp(int pParishID,
            int pUserID,
            int pNewRank,
            bool male)
        {
            entryType = 51;
            userID = pUserID;
            areaID = pParishID;
            data1 = pNewRank;

            if (male == true)
            {
                data2 = 0;
            }
            else
            {
                data2 = 1;
            }

            // 1 day
            expiryTimeHours = 1 * 24;
        }

        /// <summary>
        /// Codes 52 to 55 are one election entry per office. Each stores only the user and parish
        /// and lasts one day.
        /// </summary>
        public void createElectedSteward(int pParishID,
            int pUserID)
        {
            entryType = 52;
            userID = pUserID;
            areaID = pParishID;

            // 1 day
            expiryTimeHours = 1 * 24;
        }

        public void createElectedSheriff(int pParishID,
            int pUserID)
        {
            entryType = 53;
            userID = pUserID;
            areaID = pParishID;

            // 1 day
            expiryTimeHours = 1 * 24;
        }

        public void createElectedGovernor(int pParishID,
            int pUserID)
        {
            entryType = 54;
            userID = pUserID;
            areaID = pParishID;

            // 1 day
            expiryTimeHours = 1 * 24;
        }

        public void createElectedKing(int pParishID,
            int pUserID)
        {
            entryType = 55;
            userID = pUserID;
            areaID = pParishID;

            // 1 day
            expiryTimeHours = 1 * 24;
        }
    }
}
