/*
 * A serializable snapshot of a player's quest and tutorial progress. The quest arrays stay null
 * until they are assigned, and both stage fields use -1 to mean "not set".
 */
using System.Net.Sockets;

using System;


namespace CommonTypes
{
    [Serializable()]
    public class QuestsAndTutorialInfo
    {
        public int[] questsActive;
        public int[] questsCompleted;
        public int tutorialStage = -1;
        public bool tutorialActive = false;
        public bool tutorialCompleted = false;
        public int resumeStage = -1;

    }
}
