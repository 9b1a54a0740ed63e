/*
 * Holds the results of one run: jewels and cup tokens collected, distance reached, whether a
 * tutorial was active, and the powerups slotted in.
 */
using TikiTerror.Powerup;

namespace TikiTerror.Player {
    public class GameSessionVO {
        public int Jewels;
        public int TikiCupTokens;
        public uint Distance;
        public bool TutorialActive;
        public PowerupType[] SlottedPowerups;
    }
}
