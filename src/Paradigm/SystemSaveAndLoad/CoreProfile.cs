/*
 * Plain [Serializable] data with public fields, so a serializer can write and restore them. Unset
 * fields start at zero or false, sound and music start on, and the three cur ID fields start at 0,
 * 1 and 2.
 */
namespace Paradigm.SystemSaveAndLoad
{
    [System.Serializable]
    public class CoreProfile
    {
        public int money;
        public int midleDistance;
        public int maximumDistance;

        public int curSwapID = 0;
        public int curFlyID = 1;
        public int curGravityID = 2;

        public int skillRunning;
        public int skillShieldCounter;
        public int skillMagnedTime;
        public int skillMagnedRadius;

        public bool hdMode;
        public bool soundMode = true;
        public bool musicMode = true;
        public bool premium;

        public bool tutorialSwap;
        public bool tutorialFly;
        public bool tutorialGravity;
    }
}
