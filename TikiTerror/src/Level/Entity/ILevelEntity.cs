/*
 * Extends the collidable contract with a type tag, settable position, angle and origin, a motion
 * flag, a reaction to player collisions, and disposal.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using TikiTerror.Level.Collision;
using TikiTerror.Player;

namespace TikiTerror.Level.Entity
{
	public interface ILevelEntity : ILevelCollidable, IDisposable
	{
		LevelEntityType Type { get; }

		/// <summary>
		/// Redeclares the get-only collidable members with setters, so one implementation serves
		/// both interfaces.
		/// </summary>
		Vector2 WorldPosition { get; set; }

		float Angle { get; set; }

		Vector2 Origin { get; set; }

		bool IsInMotion { get; }

		void ReactToPlayerCollision(PlayerSprite player);
	}
}
