using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using elsavex.Core;
using TikiTerror.Level.Collision;

namespace TikiTerror.Level.Entity.Trigger
{
	/// <summary>
	/// Trigger level entity is a dummy entity that is responsible for reacting
	/// to certain collision cases, hence why there is no Sprite attached to it.
	/// </summary>
	public class TriggerLevelEntity : BaseDisposable, ILevelEntity
	{
		/// <summary>
		/// Kept in entity-local space; world bounds are built on demand by adding the world
		/// position.
		/// </summary>
		private Bounds2 localCollisionBounds;
		private Vector2 origin;


		#region Object properties

		/// <summary>
		/// The entity type of this instance
		/// </summary>
		public LevelEntityType Type { get; private set; }

		/// <summary>
		/// The origin point of this entity
		/// </summary>
		public Vector2 Origin
		{
			get { return origin; }
			set
			{
				origin = value;
				// Since the collision bounds are statically created relative to the given origin at construction
				// it is necessary to update the bounds, when the origin is adjusted.
				updateCollisionBounds();
			}
		}

		/// <summary>
		/// Gets and sets whether or not this entity is collidable
		/// </summary>
		public bool IsEntityCollidable { get; set; }

		/// <summary>
		/// Gets whether the given entity is currently in motion (that is moving around the scene)
		/// </summary>
		public bool IsInMotion { get; private set; }

		/// <summary>
		/// Gets and sets the angle at which the entity is facing.
		/// </summary>
		public float Angle { get; set; }


		#endregion


		#region ILevelCollidable properties

		/// <summary>
		/// Gets and sets the world position of the given entity
		/// </summary>
		public Vector2 WorldPosition { get; set; }

		/// <summary>
		/// Gets the collision bounds of the entity in world space
		/// </summary>
		public Bounds2 CollisionBounds
		{
			// Collision bounds local to the entity is created at entity construction
			// and only have to add the world position to give world space bounds.
			get { return localCollisionBounds + WorldPosition; }
		}

		#endregion


		/// <summary>
		/// Default constructor. Default bounds will be centered around the world position and
		/// have a size equal to the given size parameter.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="size"></param>
		public TriggerLevelEntity(LevelEntityType type, Vector2 size)
		{
			Type = type;
			// Starts anchored at the minimum corner; setting Origin later recenters it.
			localCollisionBounds = new Bounds2(Vector2.Zero, size);
		} // TriggerLevelEntity()

		/// <summary>
		/// Origin is a fraction of the size. Example: size 100x40 with origin (0.5, 0) gives bounds
		/// from (-50, 0) to (50, 40).
		/// </summary>
		private void updateCollisionBounds()
		{
			// Since the collision bounds will always be relative to the given origin of the entity, when it has 
			// been created, it is necessary to update the bounds, when changing the rotation point.
			var boundsSize = localCollisionBounds.Size;
			var minBound = -(boundsSize*origin);
			var maxBound = (Vector2.One - origin)*boundsSize;
			localCollisionBounds = new Bounds2(minBound, maxBound);
		}

		/// <summary>
		/// Callback for when the player has collided with this entity in the scene
		/// </summary>
		public void ReactToPlayerCollision(Player.PlayerSprite player) { }
	}
}
