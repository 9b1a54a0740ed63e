/*
 * Collects what the collision passes report about the player and turns it into one pending
 * reaction, which is applied later. LevelCollisionManager calls HitWall, HitGround, HitWorldBottom
 * and HitLevelCollidable while it resolves a move, and each call may replace the stored reaction
 * and collidable. Most trip, powerup and death reports are ignored once a death is stored, but
 * HitGround does not check for one. Jewels, tokens, multipliers and triggers take effect at once
 * instead of being queued. ApplyHandledCollisions must then be called to act on the stored
 * reaction, and it clears the state afterwards.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.Util;
using TikiTerror.Core;
using TikiTerror.Lava;
using TikiTerror.Level.Collision;
using TikiTerror.Level.Entity;
using TikiTerror.Level.Entity.Tutorial;

namespace TikiTerror.Player
{
	public class PlayerCollisionHandler : ICollisionHandler
	{
		#region Data Members
		
		private PlayerSprite player;
		/// <summary>
		/// Only the latest reaction is kept, so when several entities overlap in one pass, the last
		/// one reported wins unless a death came first.
		/// </summary>
		private PlayerReaction result;
		/// <summary>
		/// Set alongside most entity and lava reactions; read by ApplyHandledCollisions, which
		/// casts it to ILevelEntity or LavaSprite depending on the reaction.
		/// </summary>
		private ILevelCollidable resultCollidable;

		#endregion Data Members
		
		#region Public Methods
		
		public PlayerCollisionHandler(PlayerSprite player)
		{
			this.player = player;
			this.result = PlayerReaction.None;
		}

		/// <summary>
		/// The return value decides the move: when it is true, the manager keeps the raised end
		/// position; when it is false, the manager lowers the position by wallHeight again.
		/// </summary>
		public bool HitWall(float wallHeight, bool collidedOnTunnelTile)
		{
			if (isAlive())
			{
				// Tunnel tiles always trip, whatever their height. Other walls trip only up to
				// MAX_WALL_TRIP_HEIGHT and kill above it.
				if (collidedOnTunnelTile || wallHeight <= GameConstants.MAX_WALL_TRIP_HEIGHT)
				{// "enough" depends on if "wall" is tunnel tile or not
					result = PlayerReaction.WallTrip;
					return true;
				}
				else
				{
					// Lowers the sprite by the wall height, just as the manager drops targetEnd,
					// so the death plays against the wall rather than on top of it.
					player.Display.Position = new Vector2(player.Display.Position.X, player.Display.Position.Y - wallHeight);
					result = PlayerReaction.WallDeath;
					return false;
				}
			}
			// When a death is already stored, false is returned, so the manager also drops the
			// raised position.
			return false;
		}

		public void HitLevelCollidable(ILevelCollidable collidable)
		{
			// ILevelEntity is tested first; a collidable that is neither an ILevelEntity nor a
			// LavaSprite is ignored.
			if (collidable is ILevelEntity)
			{
				handleEntityCollision((ILevelEntity)collidable);
			}
			else if (collidable is LavaSprite)
			{
				handleLavaCollision((LavaSprite)collidable);
			}
		}

		private void handleEntityCollision(ILevelEntity entity)
		{
			switch (entity.Type)
			{
				case LevelEntityType.BeastSpawn:
				case LevelEntityType.Branch:
				case LevelEntityType.VolcanoRock:
				case LevelEntityType.LavaPit:
				case LevelEntityType.SpikePit:
				case LevelEntityType.WaterPit:
				case LevelEntityType.VineTrap:
					if (isAlive())
					{
						result = PlayerReaction.EntityTrip;
						resultCollidable = entity;
					}
					break;
				case LevelEntityType.DynamitePowerup:
					if (isAlive())
					{
						result = PlayerReaction.DynamiteBlast;
						resultCollidable = entity;
					}
					break;
				// Pickups switch off their own collision straight away so that later passes in the
				// same frame cannot collect them twice. They also apply even when a death is
				// already stored.
				case LevelEntityType.JewelMultiplierPowerup:
					entity.IsEntityCollidable = false;
					entity.ReactToPlayerCollision(player);
					player.EarnJewelMultiplier();
					break;
				case LevelEntityType.BoostPowerup:
					if (isAlive())
					{
						result = PlayerReaction.SpeedBoost;
						resultCollidable = entity;
					}
					break;
				case LevelEntityType.InvinciblePowerup:
					if (isAlive())
					{
						result = PlayerReaction.Invincibility;
						resultCollidable = entity;
					}
					break;
				case LevelEntityType.SurfingPowerup:
					if (isAlive())
					{
						result = PlayerReaction.Surf;
						resultCollidable = entity;
					}
					break;
				case LevelEntityType.TikiCupToken:
					entity.IsEntityCollidable = false;
					entity.ReactToPlayerCollision(player);
					player.EarnTikiCupToken();
					break;
				case LevelEntityType.Jewel:
					entity.IsEntityCollidable = false;
					entity.ReactToPlayerCollision(player);
					player.EarnJewel();
					break;
				// Triggers only dispatch an event; no reaction is queued, so any earlier stored
				// reaction stays.
				case LevelEntityType.VolcanoRocksTrigger:
					if (isAlive())
					{
						entity.IsEntityCollidable = false;
						TikiState.Instance.Dispatcher.DispatchVolcanoRocksTriggeredEvent(entity);
					}
					break;
				case LevelEntityType.TutorialTrigger:
					if (isAlive())
					{
						entity.IsEntityCollidable = false;
						TikiState.Instance.Dispatcher.DispatchTutorialTriggeredEvent(((TutorialTriggerLevelEntity)entity).Lesson, entity);
					}
					break;
				// Unlike the other instant pickups, this one is skipped once a death is stored.
				case LevelEntityType.MysteryPowerup:
					if (isAlive())
					{
						entity.IsEntityCollidable = false;
						entity.ReactToPlayerCollision(player);
						player.EarnRandomPowerup();
					}
					break;
			}
		}

		private void handleLavaCollision(LavaSprite lava)
		{
			if (isAlive())
			{
				result = PlayerReaction.LavaDeath;
				resultCollidable = lava;
			}
		}
		
		// The player has fallen into a pit: determine if in lava, spikes, water or nothing
		public void HitWorldBottom(Vector2i tileIndex, LevelCollisionManager collsionManager)
		{
			// The pit path in the manager passes BLANK_TILE_INDEX, for which every tile test
			// returns false, so that case always ends as PitDeath.
			if (isAlive())
			{
				// Default is pit fall death, but look for lava or spikes
				if (collsionManager.IsLavaPitTile(tileIndex))
					result = PlayerReaction.LavaPitDeath;
				else if (collsionManager.IsSpikePitTile(tileIndex))
					result = PlayerReaction.SpikePitDeath;
				else
					result = PlayerReaction.PitDeath;
			}
		}

		public void HitGround()
		{
			// Player already on the ground, and still can hit the ground (sloth case)
			if (player.CurrentVelocity.Y <= 0.0f)
			{
				result = PlayerReaction.LandOnGround;
			}
		}
		
		// Apply a success trip or collision on a LevelCollidable instance
		public void ApplyHandledCollisions()
		{
			switch (result)
			{
				case PlayerReaction.LandOnGround:
					player.HitGround();
					break;
				case PlayerReaction.SpeedBoost:
					resultCollidable.IsEntityCollidable = false;
					((ILevelEntity)resultCollidable).ReactToPlayerCollision(player);
					player.BoostSpeed();
					break;
				case PlayerReaction.DynamiteBlast:
					resultCollidable.IsEntityCollidable = false;
					((ILevelEntity)resultCollidable).ReactToPlayerCollision(player);
					player.DynamiteBlast();
					break;
				case PlayerReaction.Invincibility:
					resultCollidable.IsEntityCollidable = false;
					((ILevelEntity)resultCollidable).ReactToPlayerCollision(player);
					player.GoInvincible();
					break;
				case PlayerReaction.Surf:
					resultCollidable.IsEntityCollidable = false;
					((ILevelEntity)resultCollidable).ReactToPlayerCollision(player);
					player.Surf();
					break;
				case PlayerReaction.EntityTrip:
					// A branch is treated as a platform when the player is in its upper half;
					// otherwise it clotheslines the player.
					if (((ILevelEntity)resultCollidable).Type == LevelEntityType.Branch && isPlayerOnTopOfCollidable(resultCollidable))
					{
						player.HitGround();
						// Snaps the sprite so the bottom of its local collision bounds rests on
						// the branch top, for example top at 100 and local min Y of -4 gives Y =
						// 104.
						player.Display.Position = new Vector2(player.Display.Position.X, resultCollidable.CollisionBounds.Max.Y - player.LocalCollisionBounds.Min.Y);
					}
					else 
					{
						player.HitGround();
						resultCollidable.IsEntityCollidable = false;
						player.TripOverObstacle(getTripType(((ILevelEntity)resultCollidable).Type));
						((ILevelEntity)resultCollidable).ReactToPlayerCollision(player);
					}
					break;
				case PlayerReaction.WallTrip:
					player.HitGround();
					player.TripOverObstacle(PlayerTripType.Tumble, true);
					break;
				case PlayerReaction.WallDeath:
					Console.WriteLine("Wall Dead");
					player.Die(PlayerDeathCause.WallSplat);
					break;
				case PlayerReaction.PitDeath:
					Console.WriteLine("Pit Dead");
					player.Die(PlayerDeathCause.PitFall);
					break;
				case PlayerReaction.LavaPitDeath:
					Console.WriteLine("Lava Pit Dead");
					player.Die(PlayerDeathCause.LavaPitFall);
					break;
				case PlayerReaction.SpikePitDeath:
					Console.WriteLine("Spike Pit Dead");
					player.Die(PlayerDeathCause.SpikePitFall);
					break;
				case PlayerReaction.LavaDeath:
					Console.WriteLine("Lava Dead");
					((LavaSprite)resultCollidable).Controller.EatPlayer();
					break;
				
				case PlayerReaction.None:
				default:
					break;
			}
			// Clearing here means each reported collision acts once, even if the caller applies
			// again before the next collision pass.
			ResetHandledCollisions();
		}

		// A player action caused a change in state, so we know that any previous queued reactions are null
		public void ResetHandledCollisions()
		{
			result = PlayerReaction.None;
			resultCollidable = null;
		}

		#endregion Public Methods
		
		#region Private Methods
		
		// Maps the collidable to a player death or trip animation
		private PlayerTripType getTripType(LevelEntityType entityType)
		{
			// Entity types with no case here, such as powerups, fall back to Tumble.
			switch (entityType)
			{
				case LevelEntityType.Branch:
					return PlayerTripType.Clothesline;
				case LevelEntityType.VolcanoRock:
				case LevelEntityType.LavaPit:
					return PlayerTripType.BurnClutchBum;
				case LevelEntityType.BeastSpawn:
					return PlayerTripType.ClutchBum;
				case LevelEntityType.SpikePit:
					return PlayerTripType.ImpaleClutchBum;
				case LevelEntityType.WaterPit:
				case LevelEntityType.VineTrap:
					return PlayerTripType.FacePlant;
				default:
					return PlayerTripType.Tumble;
			}
		}

		private bool isAlive()
		{
			// Once any death is recorded, a later report cannot overwrite the result.
			return result != PlayerReaction.WallDeath && result != PlayerReaction.PitDeath && result != PlayerReaction.LavaPitDeath && result != PlayerReaction.SpikePitDeath && result != PlayerReaction.LavaDeath;
		}

		// Makes sure that a player is not tripped on a branch
		private bool isPlayerOnTopOfCollidable(ILevelCollidable collidable)
		{
			var collBounds = resultCollidable.CollisionBounds;
			// Example: a branch 20 high with its top at 100 and the player's bottom at 92 gives 8,
			// which is within 10, so the player counts as on top.
			return collBounds.Max.Y - player.CollisionBounds.Min.Y <= collBounds.Size.Y / 2.0f;
		}
		
		#endregion Private Methods
		
		/// <summary>
		/// isAlive checks the five death values by name, so a new death reaction must also be added
		/// there or it will be overwritten.
		/// </summary>
		private enum PlayerReaction
		{
			None,
			LandOnGround,
			Invincibility,
			DynamiteBlast,
			SpeedBoost,
			Surf,
			WallTrip,
			EntityTrip,
			WallDeath,
			PitDeath,
			LavaPitDeath,
			SpikePitDeath,
			LavaDeath
		}
	}
}
