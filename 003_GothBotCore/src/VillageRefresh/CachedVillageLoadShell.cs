/*
 * Replays a fixed sequence of rendering and notification steps when a village is shown from cache.
 * The caller supplies each step as a delegate, and any step left unset stays a no-op, so only the
 * needed steps must be assigned.
 */
using System;

namespace GothBot.Core.VillageRefresh
{
    public sealed class CachedVillageLoadActions
    {
        /// <summary>
        /// Shared default for every action property, so Run can call each step without a null
        /// check; assigning null to a property makes Run throw at that step.
        /// </summary>
        private static void Noop()
        {
        }

        public Action LoadVillageBuildingsGfx { get; set; } = Noop;
        public Action LoadBackgroundImage { get; set; } = Noop;
        public Action ReinitializeVillageGraphics { get; set; } = Noop;
        public Action InitializeClickMask { get; set; } = Noop;
        public Action ReAddBuildingsToMap { get; set; } = Noop;
        public Action UpdateConstructionOnCachedLoad { get; set; } = Noop;
        public Action ReinitializeCastleGraphics { get; set; } = Noop;
        public Action ResetCastleCreateMode { get; set; } = Noop;
        public Action NotifyVillageDownloaded { get; set; } = Noop;
        public Action ShowCastle { get; set; } = Noop;
    }

    public static class VillageCachedLoadShell
    {
        public static void Run(CachedVillageLoadActions actions)
        {
            if (actions == null) throw new ArgumentNullException(nameof(actions));

            // The steps always run in this order: graphics and background, click mask, building
            // re-add, construction update, castle graphics, castle mode reset, download
            // notification, and finally the castle is shown.
            actions.LoadVillageBuildingsGfx();
            actions.LoadBackgroundImage();
            actions.ReinitializeVillageGraphics();
            actions.InitializeClickMask();
            actions.ReAddBuildingsToMap();
            actions.UpdateConstructionOnCachedLoad();
            actions.ReinitializeCastleGraphics();
            actions.ResetCastleCreateMode();
            actions.NotifyVillageDownloaded();
            actions.ShowCastle();
        }
    }
}
