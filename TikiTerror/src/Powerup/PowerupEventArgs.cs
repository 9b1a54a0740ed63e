/*
 * Event arguments that carry one powerup type, set by the constructor and read-only outside the
 * class.
 */
using System;

namespace TikiTerror.Powerup {
    public class PowerupEventArgs : EventArgs {
        public PowerupType PowerupType { get; private set; }

        public PowerupEventArgs(PowerupType powerupType) {
            this.PowerupType = powerupType;
        }
    }
}
