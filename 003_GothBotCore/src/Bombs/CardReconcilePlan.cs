/*
 * Turns three facts about a bomb's single-use card (what is loaded now, what the bomb wants, and
 * which ids are account-wide) into one immutable plan. The plan tells the caller whether to
 * cancel, play, do both or do nothing. Plans come only from Compute, so callers read Action first
 * and then use the cancel or play id that it makes meaningful; every unused id is 0. Nothing here
 * talks to the server, and the caller carries out the plan.
 */
using System.Collections.Generic;

namespace GothBot.Core.Bombs
{
    /// <summary>
    /// Pure decision logic for reconciling a scheduled bomb's live
    /// single-use card with the intended one. Given the card currently
    /// loaded on the account (<paramref name="liveTypeId"/>, 0 if
    /// none), the intended card for this bomb
    /// (<paramref name="neededTypeId"/>, 0 if nothing is intended),
    /// and the full set of "global" card type ids that may only be
    /// active once account-wide (<paramref name="globalCardIds"/>),
    /// return the single bounded action to take.
    /// </summary>
    public sealed class CardReconcilePlan
    {
        /// <summary>The single action the caller should take.</summary>
        public CardReconcileAction Action { get; }

        /// <summary>
        /// The card type id to cancel before doing anything else.
        /// Meaningful when <see cref="Action"/> is
        /// <see cref="CardReconcileAction.CancelOnly"/> or
        /// <see cref="CardReconcileAction.CancelThenPlay"/>; otherwise
        /// 0.
        /// </summary>
        public int CancelTypeId { get; }

        /// <summary>
        /// The card type id to play. Meaningful when
        /// <see cref="Action"/> is
        /// <see cref="CardReconcileAction.JustPlay"/> or
        /// <see cref="CardReconcileAction.CancelThenPlay"/>; otherwise
        /// 0.
        /// </summary>
        public int PlayTypeId { get; }

        /// <summary>
        /// Private so every plan comes out of Compute, which leaves any id the chosen action does
        /// not use at 0.
        /// </summary>
        private CardReconcilePlan(CardReconcileAction action, int cancelTypeId, int playTypeId)
        {
            Action = action;
            CancelTypeId = cancelTypeId;
            PlayTypeId = playTypeId;
        }

        /// <summary>
        /// Computes the reconcile action, checking in this order:
        /// <list type="number">
        ///   <item><description>Nothing intended → cancel whatever is
        ///   still live, or do nothing.</description></item>
        ///   <item><description>Intended is a "global" card already
        ///   loaded → no-op. A global card is account-wide, so it's
        ///   already doing its job.</description></item>
        ///   <item><description>Something needed but something else
        ///   loaded → cancel the live one, then play the needed one.</description></item>
        ///   <item><description>Nothing loaded but something needed →
        ///   just play it.</description></item>
        /// </list>
        /// <paramref name="liveTypeId"/> is evaluated as passed, with
        /// no normalization here; 0 means "no card loaded".
        /// </summary>
        public static CardReconcilePlan Compute(
            int liveTypeId,
            int neededTypeId,
            HashSet<int> globalCardIds)
        {
            // An intended id of 0 wins over everything else, so the global set is never consulted
            // in this branch and a null set causes no exception here.
            if (neededTypeId == 0)
            {
                if (liveTypeId != 0)
                    return new CardReconcilePlan(CardReconcileAction.CancelOnly, cancelTypeId: liveTypeId, playTypeId: 0);
                return new CardReconcilePlan(CardReconcileAction.NoOp, 0, 0);
            }

            // A global card is harmless and account-wide — leave it
            // running rather than churning it off and back on every
            // time a non-global card gets scheduled through us.
            if (globalCardIds.Contains(neededTypeId) && liveTypeId == neededTypeId)
                return new CardReconcilePlan(CardReconcileAction.NoOp, 0, 0);

            // Reached for any live card that is not the exempt global case, including a non-global
            // card equal to the needed one. Live 9, needed 9, with 9 not global, gives
            // CancelThenPlay with 9 in both fields; live 7, needed 9 gives cancel 7, play 9.
            if (liveTypeId != 0)
                return new CardReconcilePlan(CardReconcileAction.CancelThenPlay, cancelTypeId: liveTypeId, playTypeId: neededTypeId);

            // Only when nothing is loaded: live 0, needed 9 gives JustPlay with PlayTypeId 9 and
            // CancelTypeId 0.
            return new CardReconcilePlan(CardReconcileAction.JustPlay, 0, playTypeId: neededTypeId);
        }
    }
}
