using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.Powerup;
using TikiTerror.User;
using Xunit;

namespace TikiTerror.Tests
{
	/// <summary>
	/// Playing a round (jobs 8-14): the program is started as a user would, with an input script.
	/// </summary>
	public class RoundTests
	{
		/// <summary>
		/// A returning user (intro seen) saved with the game's own code, so the next start goes to the main menu.
		/// </summary>
		static void saveUser(bool tutorial, int ufos, int handsOfGod, int extraLives, Action<UserVO> change = null)
		{
			SavedUser.Save(user =>
			{
				user.TutorialEnabled = tutorial;
				user.Inventory.PowerupInventory[PowerupType.UFO] = ufos;
				user.Inventory.PowerupInventory[PowerupType.HandOfGod] = handsOfGod;
				user.Inventory.PowerupInventory[PowerupType.ExtraLives] = extraLives;
				if (change != null)
					change(user);
			});
		}

		/// <summary>Job 8: the touch and the pad move the runner; the distance shown in the pause dialog grows.</summary>
		[Fact]
		public void RoundStartsAndTheRunnerJumpsGlidesAndSlides()
		{
			saveUser(false, 0, 0, 0, u => { u.Stats.TotalGlideDistance = 99; u.Stats.TotalSlideDistance = 99; });

			string output = GameRun.PlayRound("safe", "safe",
				"down 480 300;wait 10;up;wait 3;swipe 300 300 700 300;wait 90;swipe 480 100 480 450;wait 40;"
				+ "tap pauseBtn;wait 30;show;tap resumeBtn;wait 40;"
				+ "wait 60;tap pauseBtn;wait 30;show");

			Assert.Contains("Game Started. Tutorial: False", output);
			// a glide starts only in the air: the held touch jumped, the swipe glided (Glider: 100 m glided); a slide once landed
			Assert.Contains("Player Swipe Right", output);
			Assert.Contains("Achievement Complete: Glider", output);
			Assert.Contains("Player Swipe Bottom", output);
			Assert.Contains("Achievement Complete: Slider", output);
			uint[] distances = GameRun.Shown(output, "distanceTxt").Select(t => uint.Parse(Regex.Match(t, "\\d+").Value)).ToArray();
			Assert.Equal(2, distances.Length);
			Assert.True(distances[0] > 0 && distances[1] > distances[0], string.Join(",", distances));
		}

		/// <summary>Job 8: the pad: Triangle jumps, Circle glides in the air, Down slides.</summary>
		[Fact]
		public void PadButtonsJumpGlideAndSlide()
		{
			saveUser(false, 0, 0, 0, u => { u.Stats.TotalGlideDistance = 99; u.Stats.TotalSlideDistance = 99; });

			string output = GameRun.PlayRound("safe", "safe", "press Triangle;wait 5;press Circle;wait 20;release Circle;release Triangle;wait 40;press Down;wait 30;release Down;wait 10");

			Assert.Contains("Achievement Complete: Glider", output);
			Assert.Contains("Achievement Complete: Slider", output);
			Assert.DoesNotContain("Player Swipe", output);
		}

		/// <summary>The HUD powerup counts (slots 1, 2, 3) at each `show`.</summary>
		static int[][] powerupCounts(string output)
		{
			string[][] slots = new[] { 1, 2, 3 }.Select(n => GameRun.Shown(output, "powerupCountTxt" + n)).ToArray();
			return Enumerable.Range(0, slots[0].Length).Select(i => slots.Select(s => int.Parse(s[i])).ToArray()).ToArray();
		}

		/// <summary>Job 9 and 11: the pickups piece: jewels count, the multiplier shows its icon, the mystery powerup adds one; the volcano rocks fly.</summary>
		[Fact]
		public void PickupsTakeTheirEffect()
		{
			saveUser(false, 1, 1, 1, u => u.Stats.TotalJewelsCollected = 99);

			string output = GameRun.PlayRound("safe", "piece_pickups", "wait 240;show;wait 240;show");

			Assert.Contains("Achievement Complete: Shiny", output);
			Assert.Contains("[show] jewelMultiplierImg", output);
			int[][] counts = powerupCounts(output);
			Assert.Equal(4, counts.Last().Sum());
			// the volcano rocks trigger launches three rocks (each prints its fall angle)
			Assert.Equal(3, Regex.Matches(output, "^-?\\d+\\.\\d+$", RegexOptions.Multiline).Count);
		}

		/// <summary>Job 10: UFO and Hand of God from the HUD are used up; a button with none left does nothing.</summary>
		[Fact]
		public void HudPowerupsCarryTheRunnerAndCountDown()
		{
			saveUser(false, 1, 1, 0);

			string output = GameRun.PlayRound("safe", "safe", "show;tap powerup2;wait 400;show;tap powerup1;wait 300;show;tap powerup2;wait 60;show");

			int[][] counts = powerupCounts(output);
			Assert.Equal(new[] { 1, 1, 0 }, counts[0]);
			Assert.Equal(new[] { 1, 0, 0 }, counts[1]);
			Assert.Equal(new[] { 0, 0, 0 }, counts[2]);
			Assert.Equal(new[] { 0, 0, 0 }, counts[3]);
			Assert.Contains("Achievement Complete: Power Up", output);
		}

		/// <summary>Job 11 and 12: a wall kills; with a life left yesBtn continues with one fewer, then noBtn ends the round.</summary>
		[Fact]
		public void WallKillsAndAnExtraLifeContinuesTheRound()
		{
			saveUser(false, 0, 0, 2);

			string output = GameRun.PlayRound("safe", "piece_walls", "wait 600;show;tap yesBtn;wait 60;show;wait 600;show;tap noBtn;wait 60");

			// each death stops the round; the dialog offers the lives left; yes continues with one fewer, no ends the round
			Assert.Equal(2, Regex.Matches(output, "Wall Dead\nGame Stopped").Count);
			Assert.Equal(new[] { "2", "1" }, GameRun.Shown(output, "livesRemainingTxt").Distinct());
			Assert.Equal(2, Regex.Matches(output, "Game Started. Tutorial: False").Count);
			Assert.Equal(new[] { 0, 0, 1 }, powerupCounts(output)[1]);
			string afterNo = output.Substring(output.LastIndexOf("dialog ExtraLivesDialog hidden"));
			Assert.Contains("events/GameSessionCompleted", afterNo);
			Assert.DoesNotContain("Game Started", afterNo);
		}

		/// <summary>
		/// Job 11: each pit kills with its own cause, as printed (a gap, the lava floor, the spike floor: a jump clears
		/// the lava floor so the spike floor comes next), and the pit deaths count towards their achievements.
		/// </summary>
		[Fact]
		public void PitsKillWithTheirOwnCause()
		{
			saveUser(false, 0, 0, 3, u => { u.Stats.TotalLavaPitDeaths = 4; u.Stats.TotalSpikePitDeaths = 4; });

			// the gap is in the start segment; after each continue the runner goes on from a safe segment to the pits
			string output = GameRun.PlayRound("piece_gap", "piece_pits",
				"wait 300;tap yesBtn;wait 215;press Up;wait 12;release Up;wait 350;tap yesBtn;wait 580");

			string[] deaths = Regex.Matches(output, "^(\\w+ )*Dead$", RegexOptions.Multiline).Select(m => m.Value).ToArray();
			Assert.Equal(new[] { "Pit Dead", "Spike Pit Dead", "Lava Pit Dead" }, deaths);
			Assert.Contains("Achievement Complete: Spiked", output);
			Assert.Contains("Achievement Complete: Lava Bath", output);
		}

		/// <summary>
		/// Job 11: the lava and spike pit hazards trip (burned, impaled: their achievements), the trips slow the
		/// runner until the lava catches and eats him; with no lives left the round ends.
		/// </summary>
		[Fact]
		public void HazardsTripAndTheLavaEatsTheRunner()
		{
			saveUser(false, 0, 0, 0, u => { u.Stats.TotalTimesBurned = 9; u.Stats.TotalTimesImpaled = 9; });

			string output = GameRun.PlayRound("safe", "piece_hazards_b", "wait 1200");

			Assert.Contains("Achievement Complete: Hot Seat", output);
			Assert.Contains("Achievement Complete: Pincushion", output);
			Assert.Contains("Lava Dead\nGame Stopped", output);
			Assert.DoesNotContain("Pit Dead", output);
			Assert.Contains("events/GameSessionCompleted", output.Substring(output.IndexOf("Lava Dead")));
		}

		/// <summary>Job 13: pause by button and by restore; resume; the toggles; quit to the main menu.</summary>
		[Fact]
		public void PauseResumesAndQuitsToTheMainMenu()
		{
			saveUser(false, 0, 0, 0);

			string output = GameRun.PlayRound("safe", "safe", "tap pauseBtn;wait 60;show;tap musicOnBtn;wait 10;tap sfxOnBtn;wait 10;show;tap resumeBtn;wait 90;"
				+ "minimize;wait 10;restore;wait 30;tap retryBtn;wait 400;tap pauseBtn;wait 30;tap quitBtn;wait 20;tap exitConfirmOkBtn;wait 200");

			// the toggles swap to their off buttons at once
			string[] firstPause = output.Split("[screen] dialog PauseGameDialog hidden")[0].Split("[show] powerupCountTxt1");
			Assert.Contains("[show] musicOnBtn", firstPause[1]);
			Assert.Contains("[show] musicOffBtn", firstPause[2]);
			Assert.Contains("[show] sfxOffBtn", firstPause[2]);
			Assert.Equal(3, Regex.Matches(output, "dialog PauseGameDialog shown").Count);
			string afterRestore = output.Substring(output.IndexOf("Restored"));
			Assert.Contains("Game Started. Tutorial: False", afterRestore);
			Assert.Contains("[screen] scene MainMenuUIScene", afterRestore.Substring(afterRestore.IndexOf("Game Started")));
		}

		/// <summary>Job 14: with the tutorial on, the jump lesson pauses the round and a touch closes its dialog.</summary>
		[Fact]
		public void TutorialLessonPausesTheRoundUntilTouched()
		{
			saveUser(true, 0, 0, 0);

			string output = GameRun.PlayRound("safe", "safe", "wait 300;show;tap 480 300;wait 60;show");

			Assert.Contains("Game Started. Tutorial: True", output);
			Assert.Contains("[screen] dialog TutorialTapToJumpDialog shown", output);
			Assert.Contains("[screen] dialog TutorialTapToJumpDialog hidden", output);
		}
	}
}
