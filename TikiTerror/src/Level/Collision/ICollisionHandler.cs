/*
 * Declares the collision callbacks an implementer receives: a wall hit that returns a bool, level
 * collidables, the world bottom at a tile index, and the ground, plus steps to apply and reset
 * handled collisions.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Level.Entity.Sprite;

namespace TikiTerror.Level.Collision
{
	public interface ICollisionHandler
	{
		bool HitWall(float wallHeight, bool collidedOnTunnelTile);

		void HitLevelCollidable(ILevelCollidable collidable);

		void HitWorldBottom(Vector2i tileIndex, LevelCollisionManager collsionManager);

		void HitGround();

		void ApplyHandledCollisions();

		void ResetHandledCollisions();
	}
}
