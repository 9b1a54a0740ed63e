/*
 * Event data for an earned powerup: its type plus a sprite frame to show, both set once in the
 * constructor and read-only afterwards.
 */
using elsavex.HighLevel.GameEngine2D.Sprite;
using System;
using TikiTerror.Powerup;

namespace TikiTerror.Player
{
    public class PowerupEarnedEventArgs : EventArgs
    {
        public PowerupType Type
        {
            get;
            private set;
        }

        public SpriteFrame Visual
        {
            get;
            private set;
        }

        public PowerupEarnedEventArgs(PowerupType type, SpriteFrame visual)
        {
            Type = type;
            Visual = visual;
        }
    }
}
