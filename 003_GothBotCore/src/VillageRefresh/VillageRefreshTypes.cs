namespace GothBot.Core.VillageRefresh
{
    /// <summary>The view the client shows: the village, or another (the castle).</summary>
    public enum VillageView { Village, Castle }

    public enum RefreshPlan { FullBuild, NumbersOnly, DataOnly }

    /// <summary>Handed in by the library's caller.</summary>
    public interface IVillageRefreshActions
    {
        void FullBuild(int villageId);
        void NumbersOnly(int villageId);
        void DataOnly(int villageId);
    }

    /// <summary>Handed in by the library's caller.</summary>
    public interface IVillageDownloadActions
    {
        void RequestRefresh(int villageId);
    }
}
