/*
 * Fills an empty level slot with an entity that has a type and a position but draws nothing and
 * never collides.
 */
using System;
using TikiTerror.Level.Collision;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Player;

namespace TikiTerror.Level.Entity
{
    /// <summary>
    /// A level entity that does not show, it is just a place holder or blank space
    /// </summary>
    public class BlankLevelEntity : ILevelEntity, ILevelCollidable
    {
        #region ILevelEntity implementation

        private LevelEntityType type;
        public LevelEntityType Type { get { return this.type; } }

        public Vector2 WorldPosition{ get; set; }

        public Vector2 Origin{ get; set; }

        public float Angle{ get; set; }

        public bool IsInMotion
        {
            get{ return false; }
        }

        #endregion

        #region ILevelCollidable implementation

        /// <summary>
        /// Always reports non-collidable, and assignments are ignored.
        /// </summary>
        public bool IsEntityCollidable{ get { return false; } set{ } }

        public void ReactToPlayerCollision(PlayerSprite player)
        {
        }

        public Bounds2 CollisionBounds
        {
            // A zero-sized box, consistent with IsEntityCollidable being false.
            get{ return Bounds2.Zero; }
        }

        #endregion

        /// <summary>
        /// Position starts at the origin; Origin and Angle keep their default values.
        /// </summary>
        public BlankLevelEntity(LevelEntityType type)
        {
            WorldPosition = Vector2.Zero;
            this.type = type;
        }

        public void Dispose()
        {
        }
    }
}
