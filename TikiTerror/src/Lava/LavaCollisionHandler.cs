/*
 * Collects lava collision results during a pass and acts on them later: touching a PlayerSprite
 * records an eat reaction, and ApplyHandledCollisions forwards it to LavaController.EatPlayer.
 * Wall, world-bottom and ground hits cause no reaction.
 */
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Level.Collision;
using TikiTerror.Player;

namespace TikiTerror.Lava
{
	public class LavaCollisionHandler : ICollisionHandler
	{
		enum LavaReaction
		{
			None,
			EatPlayer
		}
		
		private LavaController lavaController;		
		private LavaReaction currentReaction;
		
		public LavaCollisionHandler (LavaController lavaController)
		{
			this.lavaController = lavaController;
			currentReaction = LavaReaction.None;
		}
		
		public bool HitWall (float wallHeight, bool collidedOnTunnelTile)
		{
			return true;
		}
		
		/// <summary>
		/// Other collidable types leave the pending reaction unchanged.
		/// </summary>
		public void HitLevelCollidable (ILevelCollidable collidable)
		{
			if (collidable is PlayerSprite)
				currentReaction = LavaReaction.EatPlayer;
		}
		
		public void HitWorldBottom (Vector2i tileIndex, LevelCollisionManager collisionManager)
		{
		}
		
		public void HitGround ()
		{
			
		}
		
		public void ApplyHandledCollisions ()
		{
			LavaReaction reaction = this.currentReaction;
			switch (reaction)
			{
			case LavaReaction.EatPlayer:
				lavaController.EatPlayer ();
				break;
			}
			
			// Clearing after acting means one recorded hit triggers EatPlayer once per apply.
			ResetHandledCollisions ();
		}
		
		public void ResetHandledCollisions ()
		{
			currentReaction = LavaReaction.None;
		}
	}
}
