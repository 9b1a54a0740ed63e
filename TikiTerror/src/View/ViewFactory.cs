/*
 * Builds the gameplay view for a loaded sprite scene with a fixed default powerup loadout and the
 * user's tutorial setting.
 */
#region Using Statements
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using TikiTerror.Config;
using TikiTerror;
using TikiTerror.Player;
using TikiTerror.Powerup;
using System.Json;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.SpriteScene;
using TikiTerror.Util;
using elsavex.Core;
#endregion

namespace TikiTerror.View
{
	public static class ViewFactory
	{
		/// <summary>
		/// Returns a new array on each call, so a caller can change its copy without affecting
		/// later defaults.
		/// </summary>
		public static PowerupType[] GetDefaultSlottedPowerups()
		{
			PowerupType[] defaultSlots = { PowerupType.HandOfGod, PowerupType.UFO, PowerupType.ExtraLives };

			return defaultSlots;
		}

		public static GameView CreateGameView(GameSpriteScene gameScene)
		{
			GameSessionVO playerData = new GameSessionVO
			{
				SlottedPowerups = GetDefaultSlottedPowerups(),
				TutorialActive = AppManager.User.TutorialEnabled
			};

			GameView gameView = new GameView(playerData, gameScene);

			return gameView;
		}
	}
}
