using Xunit;

namespace TikiTerror.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// A returning user with the first start's settings: the next start shows the main menu.
		/// </summary>
		static void startAsReturningUser()
		{
			GameRun.ClearDocuments();
			ParseServer.Clear("UserData");
			GameRun.Run(StartupTests.FirstStartSkippingTheIntro);
		}

		[Fact]
		public void EachMenuButtonOpensItsScreenAndItsCloseReturns()
		{
			startAsReturningUser();

			string output = GameRun.Run("wait 240;tap tikiHutBtn;wait 60;tap backBtn;wait 150;tap achievementsBtn;wait 60;tap backBtn;wait 60;" +
				"tap rewardsBtn;wait 60;tap closeBtn;wait 60;tap buyJewelsBtn;wait 90;tap closeBtn;wait 60;" +
				"tap settingsBtn;wait 60;tap closeBtn;wait 60;tap playBtn;wait 30");

			// The Tiki Hut returns through a blank scene and a preload of the main menu.
			Assert.Equal(new[] { "PreLoadUIScene", "MainMenuUIScene", "StoreUIScene", "Scene", "PreLoadUIScene", "MainMenuUIScene",
				"AchievementsUIScene", "MainMenuUIScene", "DailyRewardsUIScene", "MainMenuUIScene", "BuyJewelsUIScene", "MainMenuUIScene",
				"SettingsUIScene", "MainMenuUIScene", "GameUIScene" }, StartupTests.Screens(output));
		}

		[Fact]
		public void SettingsAreSavedOnLeavingAndReadBackAtTheNextStart()
		{
			startAsReturningUser();

			// Music by dragging its thumb, sound effects by a tap on the thumb, the tutorial by a tap
			// on its track; turning the tutorial on again shows its notice.
			string output = GameRun.Run("wait 240;tap settingsBtn;wait 60;down 708 172;wait 5;move 660 172;wait 5;move 600 172;wait 30;up;" +
				"tap sfx_thumb_on;wait 5;tap tutorial_trackImg;wait 5;tap tutorial_thumb_off;wait 60;show;tap tutorialNoticeCloseBtn;wait 60;" +
				"tap tutorial_thumb_on;wait 5;tap creditsBtn;wait 150;tap closeBtn;wait 90;tap closeBtn;wait 120");

			Assert.Contains("[show] tutorialNoticePanel", output);
			Assert.Equal(new[] { "PreLoadUIScene", "MainMenuUIScene", "SettingsUIScene", "CreditsUIScene", "SettingsUIScene", "MainMenuUIScene" }, StartupTests.Screens(output));

			output = GameRun.Run("wait 240;tap settingsBtn;wait 60;show;tap closeBtn;wait 60;tap playBtn;wait 240");

			Assert.Contains("[show] music_thumb_off", output);
			Assert.Contains("[show] sfx_thumb_off", output);
			Assert.Contains("[show] tutorial_thumb_off", output);
			Assert.DoesNotContain("_thumb_on ", output);
			Assert.Contains("Game Started. Tutorial: False", output);
		}
	}
}
