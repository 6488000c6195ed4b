namespace CommonTypes
{
    /// <summary>One grid step of a troop's route.</summary>
    public class RouteCoord
    {
        public int x;
        public int y;
    }
}
