using System.IO;
using System.Linq;
using Xunit;

namespace TikiTerror.Tests
{
	public class StartupTests
	{
		[Fact]
		public void FirstStartCreatesTheUserAndPlaysTheIntro()
		{
			GameRun.ClearDocuments();
			ParseServer.Clear("UserData");

			string output = GameRun.Run("wait 400");

			Assert.Contains("[screen] scene PreLoadUIScene", output);
			Assert.Contains("No local user data found. Creating a new user", output);
			Assert.Contains("[screen] scene IntroCinimaticUIScene", output);
			Assert.Single(Directory.GetFiles(GameRun.Documents, "userState*"));
		}
	}
}
