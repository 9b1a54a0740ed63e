/*
 * Screen for the cup bonus game, played once per Tiki cup token. After the play-in, it waits three
 * frames and enters Started. The start animation then arms the cup-touch handler and a hint every
 * 5 seconds. A touch disarms both, draws a weighted reward and rolls the win odds. The UI then
 * reveals the picked cup and the real cup, and the state becomes Won or Lost. Won updates stats
 * and lets the UI claim the reward; Lost resets the streak. Both spend a token and either replay
 * or, at zero tokens, move on to the game-over view.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using elsavex.HighLevel.GameEngine2D;
using elsavex.HighLevel.UI.Control;
using elsavex.Util;
using elsavex.View;
using TikiTerror.Config;
using TikiTerror.Level;
using TikiTerror.Player;
using TikiTerror.Powerup;
using TikiTerror.UI;
using elsavex.Serialization.Collection;

namespace TikiTerror.View
{
	public class TikiCupsView : BaseView
	{
		enum GameState
		{
			None,
			Started,
			Won,
			Lost,
			Resetting
		}
		
		GameSessionVO sessionData;
		/// <summary>
		/// Starts at None, so the first Started transition always runs.
		/// </summary>
		GameState currentState;
		IEnumerable<TikiCupRewardGroup> rewards;
		/// <summary>
		/// The win chance is compared with a uniform roll in [0,1); e.g. 0.3 wins about 30% of
		/// picks.
		/// </summary>
		float winOdds;
		
		public TikiCupsGameUIScene GameUI { get { return UI as TikiCupsGameUIScene; }}
		
		public TikiCupsView (GameSessionVO sessionData) : base (ViewManager.BlankScene, new TikiCupsGameUIScene (sessionData.SlottedPowerups), null)
		{
			this.sessionData = sessionData;
			currentState = GameState.None;
			rewards = TikiCupsConfigLookup.GetRewards ();
			winOdds = TikiCupsConfigLookup.GetOddsToWin ();
			
			GameUI.SetJewelCount (sessionData.Jewels);
			GameUI.SetTokensLeft (sessionData.TikiCupTokens);
			GameUI.SetPowerupCounts (AppManager.User.Inventory.PowerupInventory);
			
			OnPlayInComplete += handleOnPlayInComplete;
			
		}

		void handleOnPlayInComplete (object sender, EventArgs e)
		{
			// The handler removes itself, so the delayed start is queued only once.
			OnPlayInComplete -= handleOnPlayInComplete;
			// hackery: there seems to be some lag if we start the game immediately, so we wait 3 frames
			(new DelayFramesExecutor (3, startGame)).Start ();
		}
		
		void startGame ()
		{
			setState (GameState.Started);
		}
		
		void setState (GameState state)
		{
			// Repeated states are ignored. Rounds pass through Won or Lost between Started
			// transitions, so each new round still starts.
			if (state == currentState) 
			{
				// no change?
				return;
			}
			currentState = state;
			
			switch (state) {
				case GameState.Started:
					GameUI.PlayGameStartAnimation(onStartGameComplete);
					break;
				
				case GameState.Won:
					// count consecutive cup wins
					AppManager.User.Stats.ConsecutiveTikiCupsWins += 1;
					GameUI.ClaimReward (onRewardCashed, nextRound);
					break;
				
				case GameState.Lost:
					// reset consecutive cup wins
					AppManager.User.Stats.ConsecutiveTikiCupsWins = 0;
					nextRound ();
					break;
			}
		}
		
		void onStartGameComplete ()
		{
			// Touches are accepted only after the start animation has finished.
			GameUI.OnCupTouched += handleGameUICupTouched;
			startHintCupInterval ();
		}
		
		void startHintCupInterval ()
		{
			SpriteScene.ScheduleInterval (onHintCup, 5f);
		}
		
		void onHintCup (float dt)
		{
			// The hinted cup is uniform over 0 to CupCount - 1.
			GameUI.HintCup (RandUtil.Rand.Next (GameUI.CupCount));
		}
		
		void stopHintCupInterval ()
		{
			SpriteScene.Unschedule (onHintCup);
		}
		
		void handleGameUICupTouched (object sender, CupTouchedEventArgs args)
		{
			// The handler is removed at once, so only one pick is taken per round.
			GameUI.OnCupTouched -= handleGameUICupTouched;
			stopHintCupInterval ();
			
			bool isMajorPrize;
			TikiCupReward reward = selectReward (out isMajorPrize);
			bool won = (float) RandUtil.Rand.NextDouble () < winOdds;
			// On a loss, the reward is shown under the next cup; e.g. with 3 cups, touching cup 2
			// reveals cup 0.
			int realCup = won ? args.CupIndex : (args.CupIndex + 1) % GameUI.CupCount;
			
			Console.WriteLine (won);
			GameUI.PickCup (args.CupIndex, realCup, reward, isMajorPrize, () => {
				if (won)
				{
					setState (GameState.Won);
				}
				else
				{
					setState (GameState.Lost);
				}
			});
		}
		
		TikiCupReward selectReward (out bool isMajor)
		{
			// Weighted pick: the group odds are summed, a roll is scaled to that total, and the
			// first group whose running sum passes the roll wins. E.g. odds 0.7 and 0.3 with a
			// roll of 0.85 skip the first group (0.7) and pick the second (1.0). An empty list or
			// a zero total finds no group and fails the assert.
			var ratio = 0f;
			foreach (var group in rewards)
			{
				ratio += group.Odds;
			}

			var currentProbability = ratio * (float) RandUtil.Rand.NextDouble ();
			ratio = 0;

			TikiCupRewardGroup winningGroup = null;
			foreach (var group in rewards)
			{
				ratio += group.Odds;
				if (currentProbability < ratio)
				{
					winningGroup = group;
					break;
				}
			}

			Common.Assert (winningGroup != null,"Group selection failed");
			
			isMajor = winningGroup.IsMajor;
			// A reward is chosen uniformly within the winning group.
			var index = RandUtil.Rand.Next (winningGroup.Rewards.Count ());
			Console.WriteLine ("WIN INDEX: " + index);
			return winningGroup.Rewards.ElementAt (index);
		}
		
		void onRewardCashed (TikiCupRewardType rewardType, int quantity)
		{
			// Jewels go to the session total, and powerups go straight into the user's inventory;
			// each case refreshes and pulses the matching UI counter.
			switch (rewardType) {
			case TikiCupRewardType.Jewels:
				sessionData.Jewels += quantity;
				GameUI.SetJewelCount (sessionData.Jewels);
				GameUI.PulseJewel ();
				break;
			
			case TikiCupRewardType.Powerup_ExtraLives:
				AppManager.User.Inventory.PowerupInventory[PowerupType.ExtraLives] += quantity;
				GameUI.SetPowerupCounts (AppManager.User.Inventory.PowerupInventory);
				GameUI.PulsePowerup ();
				break;
			
			case TikiCupRewardType.Powerup_HandOfGod:
				AppManager.User.Inventory.PowerupInventory[PowerupType.HandOfGod] += quantity;
				GameUI.SetPowerupCounts (AppManager.User.Inventory.PowerupInventory);
				GameUI.PulsePowerup ();
				break;
			
			case TikiCupRewardType.Powerup_UFO:
				AppManager.User.Inventory.PowerupInventory[PowerupType.UFO] += quantity;
				GameUI.SetPowerupCounts (AppManager.User.Inventory.PowerupInventory);
				GameUI.PulsePowerup ();
				break;
			
			default:
				Common.Assert (false, "Powerup Type unsuppored!");
				break;
			}
		}
		
		void nextRound ()
		{
			// Every round, won or lost, spends one token; e.g. 3 tokens leave 2 after the first
			// round, and the view ends when the count reaches 0.
			sessionData.TikiCupTokens--;
			if (sessionData.TikiCupTokens <= 0)
			{
				nextView ();
			}
			else
			{
				// startGame begins the next round after the animation; updateTokensLeft refreshes
				// the counter during it.
				GameUI.PlayGameOverAnimation (startGame, updateTokensLeft);
			}
		}
		
		void updateTokensLeft ()
		{
			GameUI.SetTokensLeft (sessionData.TikiCupTokens);
		}
		
		void nextView ()
		{
			ViewManager.SetView(new BounceView(() => {
				return new GameOverView (sessionData);
			}));		
		}	
	}
}
