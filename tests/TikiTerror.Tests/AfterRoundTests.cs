using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.Powerup;
using TikiTerror.User;
using Xunit;

namespace TikiTerror.Tests
{
	/// <summary>
	/// After a round (jobs 15, 16, 20): game over and its screens, the tiki cups, achievements.
	/// </summary>
	public class AfterRoundTests
	{
		/// <summary>
		/// A returning user (intro seen, no tutorial, no extra lives) saved with the game's own code, so the next
		/// start goes to the main menu and a death ends the round.
		/// </summary>
		static UserVO saveUser(Action<UserVO> change = null)
		{
			ParseServer.Clear("GameConfig");
			return SavedUser.Save(user =>
			{
				user.Inventory.PowerupInventory[PowerupType.ExtraLives] = 0;
				if (change != null)
					change(user);
			});
		}

		static int shownNumber(string output, string name, int index = 0)
		{
			return int.Parse(Regex.Match(GameRun.Shown(output, name)[index], "\\d+").Value);
		}

		static string after(string output, string line)
		{
			int at = output.IndexOf(line);
			Assert.True(at >= 0, "missing: " + line);
			return output.Substring(at + line.Length);
		}

		// ---- jobs, run from the program ----

		/// <summary>
		/// Job 15: death with no extra lives, game over banks the round's jewels, shows the distance and best,
		/// saves locally and to the server; its buttons open their screens and come back; play again starts a round.
		/// </summary>
		[Fact]
		public void GameOverBanksTheJewelsShowsTheDistancesSavesAndItsScreensReturn()
		{
			int jewelsBefore = saveUser(u => u.Inventory.Jewels = 7).Inventory.Jewels;

			string output = GameRun.PlayRound("safe", "piece_walls",
				"wait 1100;show;"
				+ "tap tikiHutBtn;wait 90;tap backBtn;wait 90;tap buyPowerupsBtn;wait 90;tap backBtn;wait 90;"
				+ "tap buyJewelsBtn;wait 90;tap closeBtn;wait 90;tap rewardsBtn;wait 90;tap closeBtn;wait 120;"
				+ "tap settingsBtn;wait 90;tap closeBtn;wait 90;tap playAgainBtn;wait 200");

			string gameOver = after(output, "[screen] scene GameOverUIScene");
			int roundJewels = shownNumber(gameOver, "jewelsTxt");
			int distance = shownNumber(gameOver, "distanceTxt");
			Assert.True(roundJewels > 0 && distance > 0);
			Assert.Equal(distance, shownNumber(gameOver, "bestDistanceTxt"));
			Assert.Equal(jewelsBefore + roundJewels, shownNumber(gameOver, "totalJewelsTxt"));
			UserVO saved = SavedUser.Load();
			Assert.Equal(jewelsBefore + roundJewels, saved.Inventory.Jewels);
			Assert.Equal(distance, (int)saved.Stats.FurthestDistanceRun);
			Assert.Equal(jewelsBefore + roundJewels, SavedUser.LoadRemote(Assert.Single(ParseServer.Query("UserData"))).Jewels);
			string[] screens = Regex.Matches(gameOver, "\\[screen\\] scene (\\w+)").Select(m => m.Groups[1].Value).ToArray();
			Assert.Equal(new[] { "StoreUIScene", "GameOverUIScene", "StoreUIScene", "GameOverUIScene", "BuyJewelsUIScene", "GameOverUIScene",
				"DailyRewardsUIScene", "GameOverUIScene", "SettingsUIScene", "GameOverUIScene", "Scene", "PreLoadUIScene", "GameUIScene" }, screens);
		}

		/// <summary>
		/// Job 16: a round ending with tokens opens the cups; each touched cup spends a token and (odds to win 1)
		/// its reward reaches the inventory; with none left, game over.
		/// </summary>
		[Fact]
		public void TikiCupsSpendTheTokensAndTheWonRewardsReachTheInventory()
		{
			saveUser(u => u.Inventory.PowerupInventory[PowerupType.UFO] = 0);

			string output = GameRun.PlayRound("piece_pickups", "piece_walls",
				"wait 900;" + string.Concat(Enumerable.Repeat("tap noBtn;wait 60;tap cup2;wait 60;", 25)),
				config => Regex.Replace(config.Replace("<OddsToWin>0.5</OddsToWin>", "<OddsToWin>1</OddsToWin>"),
					"<Rewards>.*?</Rewards>", "<Rewards><RewardGroup odds=\"1\" isMajor=\"false\"><Reward type=\"Powerup_UFO\" quantity=\"50\"/></RewardGroup></Rewards>",
					RegexOptions.Singleline));

			string cups = after(output, "[screen] scene TikiCupsGameUIScene");
			int wins = Regex.Matches(cups, "^True$", RegexOptions.Multiline).Count;
			Assert.True(wins >= 1);
			Assert.DoesNotMatch("(?m)^False$", cups);
			after(cups, "[screen] scene GameOverUIScene");
			// mystery pickups in the round may add a UFO or two
			UserVO saved = SavedUser.Load();
			Assert.Equal(wins, saved.Inventory.PowerupInventory[PowerupType.UFO] / 50);
			// the round's other pickups were each taken: boost, dynamite, invincibility, surfboard, the token
			Assert.Equal(new uint[] { 1, 1, 1, 1, 1 }, new[] { saved.Stats.TotalBoostsCollected, saved.Stats.TotalDynamiteCollected,
				saved.Stats.TotalAlienInvincibilityCollected, saved.Stats.TotalSurfboardsCollected, saved.Stats.TotalTikiCupsTokensCollected }.Select(n => System.Math.Min(n, 1u)));
		}

		/// <summary>
		/// Job 20: the round earns the achievements whose rules are met (Classic: first outfit; Shiny: 100 jewels
		/// in total), shown after the round, saved with the user; the list shows them, secret ones only once earned.
		/// </summary>
		[Fact]
		public void PlayingEarnsAchievementsThatAreSavedAndListed()
		{
			saveUser(u => u.Stats.TotalJewelsCollected = 98);

			string output = GameRun.PlayRound("safe", "piece_walls", "wait 1350;tap achievementsBtn;wait 120;show;tap backBtn;wait 90");

			Assert.Contains("Achievement Complete: Classic", output);
			Assert.Contains("Achievement Complete: Shiny", output);
			Assert.Contains("[screen] dialog AchievementEarnedDialog shown", output);
			var completed = SavedUser.Load().CompletedAchievements;
			Assert.Contains(TikiTerror.Achievement.AchievementID.PlayGameInFirstOutfit, completed);
			Assert.Contains(TikiTerror.Achievement.AchievementID.TotalJewelCount_1, completed);
			string[] listed = GameRun.Shown(after(output, "[screen] scene AchievementsUIScene"), "nameTxt");
			Assert.Contains("Classic", listed);
			Assert.Contains("Shiny", listed);
			Assert.DoesNotContain("Ascetic", listed);
			Assert.DoesNotContain("New Year Run", listed);
			Assert.Equal(output.Contains("Achievement Complete: Night Owl"), listed.Contains("Night Owl"));
			Assert.Equal(36 + (listed.Contains("Night Owl") ? 1 : 0), listed.Length);
			Assert.Contains("[screen] scene GameOverUIScene", after(output, "[screen] scene AchievementsUIScene"));
		}

		// ---- rules the jobs rest on ----

		/// <summary>The cups' reward groups, their weights, major flag and rewards, and the odds to win, as configured.</summary>
		[Fact]
		public void TikiCupsConfigLookupReadsTheWeightedRewardGroupsAndTheOddsToWin()
		{
			SavedUser.InitConfig();

			var groups = TikiCupsConfigLookup.GetRewards().ToArray();

			Assert.Equal(new[] { 0.5f, 0.3f, 0.15f, 0.05f }, groups.Select(g => g.Odds));
			Assert.Equal(new[] { false, false, false, true }, groups.Select(g => g.IsMajor));
			Assert.Equal(new[] { TikiCupRewardType.Jewels, TikiCupRewardType.Powerup_ExtraLives, TikiCupRewardType.Powerup_UFO, TikiCupRewardType.Powerup_HandOfGod },
				groups.Select(g => g.Rewards.Single().Type));
			Assert.Equal(new[] { 50, 1, 1, 2 }, groups.Select(g => g.Rewards.Single().Quantity));
			Assert.Equal(0.5f, TikiCupsConfigLookup.GetOddsToWin());
		}

		/// <summary>
		/// Tracker rules on UserStatsVO changes and round events: a lifetime total completes at its target, once;
		/// the no-jewel round completes only for a finished (not quit) round without jewels.
		/// </summary>
		[Fact]
		public void AchievementTrackersCompleteWhenTheirRulesAreMet()
		{
			SavedUser.InitConfig();
			AppManager.UserController.ForceCreateNewUser();
			var stats = AppManager.User.Stats;
			var dispatcher = new TikiTerror.Achievement.AchievementDispatcher();
			Func<string, string, TikiTerror.Achievement.AchievementVO> vo = (key, value) => new TikiTerror.Achievement.AchievementVO
			{
				Params = key == null ? new System.Collections.Generic.Dictionary<string, string>() : new System.Collections.Generic.Dictionary<string, string> { { key, value } },
			};

			// a completed tracker drops its achievement
			var jewels = new TikiTerror.Achievement.Tracker.TotalJewelCountTracker(vo("JewelCount", "100"), dispatcher);
			stats.TotalJewelsCollected = 99;
			Assert.NotNull(jewels.Achievement);
			stats.TotalJewelsCollected = 100;
			Assert.Null(jewels.Achievement);

			var game = TikiTerror.Core.TikiState.Instance.Dispatcher;
			var noJewels = new TikiTerror.Achievement.Tracker.NoJewelTracker(vo(null, null), dispatcher);
			game.DispatchNewGameStarted(this);
			stats.TotalJewelsCollected = 101;
			game.DispatchGameEnded(this, new TikiTerror.Core.GameEndedEventArgs(false));
			game.DispatchNewGameStarted(this);
			game.DispatchGameEnded(this, new TikiTerror.Core.GameEndedEventArgs(true));
			Assert.NotNull(noJewels.Achievement);
			game.DispatchNewGameStarted(this);
			game.DispatchGameEnded(this, new TikiTerror.Core.GameEndedEventArgs(false));
			Assert.Null(noJewels.Achievement);
		}
	}
}
