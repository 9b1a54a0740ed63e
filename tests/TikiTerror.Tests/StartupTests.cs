using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.Config;
using TikiTerror.UI;
using Xunit;

namespace TikiTerror.Tests
{
	public class StartupTests
	{
		/// <summary>
		/// The intro may come up a little later on a busy machine; a second tap finds no skipBtn
		/// once it has gone and is only skipped.
		/// </summary>
		public const string FirstStartSkippingTheIntro = "wait 240;tap skipBtn;wait 60;tap skipBtn;wait 60";

		/// <summary>The UI scenes the run set, in order.</summary>
		public static string[] Screens(string output)
		{
			return Regex.Matches(output, @"^\[screen\] scene (\w+)", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void FirstStartCreatesTheUserAndPlaysTheIntro()
		{
			GameRun.ClearDocuments();
			ParseServer.Clear("UserData");

			string output = GameRun.Run(FirstStartSkippingTheIntro + ";wait 150");

			Assert.Contains("No local user data found. Creating a new user", output);
			// skipBtn ends the slides; the first round starts with the tutorial, not the main menu.
			Assert.Equal(new[] { "PreLoadUIScene", "IntroCinimaticUIScene", "Scene", "PreLoadUIScene", "GameUIScene" }, Screens(output));
			Assert.Contains("Game Started. Tutorial: True", output);
			Assert.Single(Directory.GetFiles(GameRun.Documents, "userState*"));
		}

		[Fact]
		public void TheIntroShowsEachSlideForNineSecondsThenCompletes()
		{
			var intro = new IntroCinimaticUIScene();
			int completedAt = 0;
			int frame = 0;
			intro.OnComplete += delegate { completedAt = frame; };
			UISystem.SetScene(intro);
			intro.Start();
			var pad = new GamePadData();
			for (frame = 1; frame <= 3400 && completedAt == 0; frame++)
				UISystem.Update(null, ref pad);

			// Six slides, each a one second fade and eight seconds on screen: 54 s at 60 frames a second.
			Assert.InRange(completedAt, 3240, 3255);
		}

		[Fact]
		public void TheNextStartLoadsTheSavedUserAndShowsTheMainMenu()
		{
			GameRun.ClearDocuments();
			ParseServer.Clear("UserData");
			GameRun.Run(FirstStartSkippingTheIntro);

			string output = GameRun.Run("wait 240");

			Assert.Contains("Tracking Event Enqueued: " + ParseServer.Url + "events/AppOpened", output);
			Assert.Contains("Local user data loaded", output);
			Assert.Contains("Sync user inventory complete", output);
			Assert.Contains("Achievement Manager initializing", output);
			Assert.Contains("Init App Complete", output);
			// The intro is seen once: the save after it keeps the user from being a first-time user.
			Assert.Equal(new[] { "PreLoadUIScene", "MainMenuUIScene" }, Screens(output));
		}

		[Fact]
		public void ACorruptProfileGivesANewUser()
		{
			GameRun.ClearDocuments();
			ParseServer.Clear("UserData");
			string file = Path.Combine(GameRun.Documents, Path.GetFileName(AssetPath.LOCAL_USER_STATE));
			byte[] corrupt = Enumerable.Repeat((byte)7, 64).ToArray();
			File.WriteAllBytes(file, corrupt);

			string output = GameRun.Run("wait 240");

			Assert.Contains("Local user data corrupt. Creating new user data.", output);
			Assert.Contains("[screen] scene IntroCinimaticUIScene", output);
			Assert.NotEqual(corrupt, File.ReadAllBytes(file));
		}
	}
}
