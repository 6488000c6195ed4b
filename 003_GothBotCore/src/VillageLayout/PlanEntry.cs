/*
 * One planned building: its type id and its target X, Y position.
 */
namespace GothBot.Core.VillageLayout
{
    public sealed record PlanEntry
    {
        public int TypeId { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }
}
