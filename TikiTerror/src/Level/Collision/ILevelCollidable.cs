using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TikiTerror.Level.Collision
{
	/// <summary>
	/// Exposes what collision needs from a level object: an entity-collision flag, world position,
	/// angle and bounds.
	/// </summary>
	public interface ILevelCollidable
	{
		bool IsEntityCollidable { get; set; }

		Vector2 WorldPosition { get; }

		float Angle { get; }

		Bounds2 CollisionBounds { get; }
	}
}
