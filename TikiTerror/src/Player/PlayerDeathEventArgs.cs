/*
 * Carries a player's cause of death to event handlers; the cause is set once when constructed.
 */
using System;

namespace TikiTerror.Player
{
    public class PlayerDeathEventArgs : EventArgs
    {
        public PlayerDeathCause Cause
        {
            get;
            private set;
        }

        public PlayerDeathEventArgs(PlayerDeathCause cause)
        {
            Cause = cause;
        }
    }
}
