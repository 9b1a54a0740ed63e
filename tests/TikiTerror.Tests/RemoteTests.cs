/*
 * Runs the program through GameRun with input scripts against a local Parse server, and checks
 * in-process the rules those runs rest on. The Documents folder and the server's UserData and
 * GameConfig classes are shared state between tests, so most tests clear them first, through
 * SavedUser.Save or GameRun.ClearDocuments and ParseServer.Clear. The helpers turn callbacks into
 * return values: sync and load wait up to ten seconds for a result, withNtpServer swaps the
 * NTP_SERVER variable around one call, and ParseRecorder sits between the program and the server,
 * logging each request it passes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using elsavex.Security.Crypto;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.Config.Net;
using TikiTerror.User;
using TikiTerror.User.Net;
using Xunit;

namespace TikiTerror.Tests
{
	/// <summary>
	/// Remote services: inventory sync, remote game config, event tracking, no server, and the daily reward
	/// with its network time.
	/// </summary>
	public class RemoteTests
	{
		// ---- jobs, run from the program ----

		[Fact]
		public void InventoryReachesTheServerAndANewerServerCopyReplacesTheLocalOne()
		{
			// With Documents and UserData empty, the start is a first start, so the game must
			// create the server entry itself; GameConfig is cleared so no config left by another
			// test is read.
			GameRun.ClearDocuments();
			ParseServer.Clear("UserData");
			ParseServer.Clear("GameConfig");

			string first = GameRun.Run("wait 240");

			Assert.Contains("Creating new user entry on Server", first);
			// Exactly one record after the first run: its userId is this machine's user and its
			// decrypted inventory matches the local jewel count.
			var record = Assert.Single(ParseServer.Query("UserData"));
			Assert.Equal(AppManager.USER_ID, (string)record["userId"]);
			Assert.Equal(SavedUser.Load().Inventory.Jewels, SavedUser.LoadRemote(record).Jewels);

			// The server stamps the posted record at post time, which is after the first run saved
			// locally, so the next start finds the server copy newer and takes its 4321 jewels.
			ParseServer.Clear("UserData");
			var newer = SavedUser.Load().Inventory;
			newer.Jewels = 4321;
			postInventory(newer);
			string second = GameRun.Run("wait 240;tap skipBtn;wait 60");

			Assert.Contains("Server inventory is newer. Overwriting local", second);
			Assert.Equal(4321, SavedUser.Load().Inventory.Jewels);
		}

		[Fact]
		public void RemoteGameConfigIsFetchedCachedAndSelectedByItsDates()
		{
			GameRun.ClearDocuments();
			ParseServer.Clear("UserData");
			// the packaged config with its first daily reward changed: one entry current, one expired that started later
			var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Application/assets/config/GameConfig.xml"));
			// The current entry keeps the packaged dates; the copy started three hours ago but
			// ended an hour ago, so it started later yet must be skipped. A new user's reward of
			// 777 rather than 555 shows which entry was chosen.
			var current = manifest.Root.Element("GameConfig");
			current.Element("ReturnRewardConfig").Element("DailyRewards").Element("JewelReward").Value = "777";
			var expired = new XElement(current);
			expired.Element("ReturnRewardConfig").Element("DailyRewards").Element("JewelReward").Value = "555";
			expired.SetAttributeValue("startDate", DateTime.UtcNow.AddHours(-3).ToString("yyyy-MM-ddTHH:mm:ssZ"));
			expired.SetAttributeValue("endDate", DateTime.UtcNow.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ssZ"));
			manifest.Root.Add(expired);
			// PostGameConfig leaves exactly one GameConfig record, holding the whole manifest
			// encrypted with the remote key.
			ParseServer.PostGameConfig(manifest.ToString());
			try
			{
				string output = GameRun.Run("wait 240");

				Assert.Contains("Parsing remote game config success. Caching...", output);
				Assert.Contains("CoreConfig loaded and selected from cached manifest", output);
				byte[] cached = File.ReadAllBytes(Path.Combine(GameRun.Documents, "GameConfig.xml"));
				// The cache on disk is encrypted with the local key, not the remote one, and holds
				// both entries and not just the selected one.
				string cachedXml = Encoding.UTF8.GetString(AESHasher.Decrypt(GameConfig.LOCAL_DATA_HASH_KEY, cached));
				Assert.Equal(2, XDocument.Parse(cachedXml).Root.Elements("GameConfig").Count());
				// a new user's day-0 reward comes from the selected entry
				Assert.Equal(777, SavedUser.Load().Inventory.Jewels);
			}
			finally
			{
				// Both the server record and the cache are removed, so later tests read the
				// packaged config.
				ParseServer.Clear("GameConfig");
				File.Delete(Path.Combine(GameRun.Documents, "GameConfig.xml"));
			}
		}

		[Fact]
		public void AppOpenedAndStoreEventsReachTheServer()
		{
			SavedUser.Save();
			using (var recorder = new ParseRecorder())
			{
				// The program is pointed at the recorder, which forwards to the real server, so
				// the events are both answered and logged.
				string output = GameRun.Run("wait 240;tap tikiHutBtn;wait 540", parseServerUrl: recorder.Url);

				Assert.Contains("[screen] scene MainMenuUIScene", output);
				// The recorder logs the absolute path, so entries keep the "/1/" prefix.
				Assert.Contains("POST /1/events/AppOpened 200", recorder.Requests);
				Assert.Contains("POST /1/events/ItemStoreOpened 200", recorder.Requests);
			}
		}

		[Fact]
		public void WithoutServerTheNoInternetDialogRetriesThenContinuesToTheMainMenu()
		{
			SavedUser.Save();

			// No server answers at this URL: the first request and the one after retryBtn each
			// print the request line and show the dialog, hence the count of two each, and
			// continueBtn goes on without data.
			string output = GameRun.Run("wait 120;tap retryBtn;wait 120;tap continueBtn;wait 240", parseServerUrl: "http://127.0.0.1:9/1/");

			Assert.Equal(2, count(output, "Requesting current user inventory data from server"));
			Assert.Equal(2, count(output, "[screen] dialog NoInternetDialog shown"));
			Assert.Contains("[screen] scene MainMenuUIScene", output);
		}

		[Fact]
		public void DailyRewardIsEarnedShownCreditedAndSaved()
		{
			// Last play a day ago with a streak of 2 makes this start day 3: 100 jewels plus the
			// 40 reward gives 140, and the streak becomes 3.
			SavedUser.Save(user =>
			{
				user.Stats.PrevPlayUTC = DateTime.Now.AddDays(-1);
				user.Stats.ConsecutiveDaysPlayed = 2;
				user.Inventory.Jewels = 100;
			});
			var controller = AppManager.UserController;
			ParseServer.Clear("GameConfig");
			// A server copy with the same inventory is posted first; its objectId is kept to check
			// that the reward updates this record rather than adding one.
			postInventory(controller.User.Inventory);
			string objectId = (string)ParseServer.Query("UserData")[0]["objectId"];

			string output = GameRun.Run("wait 300;show;tap closeBtn;wait 60;tap rewardsBtn;wait 60;show");

			// day 3 of the streak earns the packaged config's fourth daily reward, 40 jewels
			// shown at start, then again from the main menu's rewardsBtn
			Assert.Equal(2, count(output, "[screen] scene DailyRewardsUIScene"));
			// Exactly two quantity lines end in "x40", one for each time the rewards scene is
			// shown.
			Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("[show] quantityTxt ") && l.EndsWith("\"x40\"")));
			var user = SavedUser.Load();
			Assert.Equal(140, user.Inventory.Jewels);
			Assert.Equal(40, user.LastRewardEarned.DailyJewels);
			Assert.Equal(3u, user.Stats.ConsecutiveDaysPlayed);
			var record = Assert.Single(ParseServer.Query("UserData"));
			Assert.Equal(objectId, (string)record["objectId"]);
			Assert.Equal(140, SavedUser.LoadRemote(record).Jewels);
		}

		[Fact]
		public void WithoutTimeServerNoDailyRewardAndTheStartGoesOn()
		{
			SavedUser.Save(user => user.Stats.PrevPlayUTC = DateTime.Now.AddDays(-1));

			// Time lookups fail at this address; withNtpServer restores the variable even if the
			// run throws.
			string output = withNtpServer("127.0.0.1:9", () => GameRun.Run("wait 300"));

			Assert.Contains("Could not get Network Time", output);
			Assert.DoesNotContain("DailyRewardsUIScene", output);
			Assert.Contains("[screen] scene MainMenuUIScene", output);
		}

		// ---- the rules they rest on, in-process ----

		[Fact]
		public void SyncPullsANewerServerCopyPushesANewerLocalOneAndLeavesEqualOnes()
		{
			SavedUser.Save();
			var controller = AppManager.UserController;

			// Right after Save there is no server record, and the sync is expected to report
			// DidNothing.
			Assert.Equal(SyncUserInventoryResult.DidNothing, sync(controller));

			// Server holds 500 while the local copy holds 0 dated an hour back, so the server copy
			// wins and its objectId is adopted.
			controller.User.Inventory.Jewels = 500;
			postInventory(controller.User.Inventory);
			string objectId = (string)ParseServer.Query("UserData")[0]["objectId"];
			controller.User.Inventory.Jewels = 0;
			controller.User.DateInventorySavedUTC = DateTime.UtcNow.AddHours(-1);
			Assert.Equal(SyncUserInventoryResult.PulledRemoteInventory, sync(controller));
			Assert.Equal(500, controller.User.Inventory.Jewels);
			Assert.Equal(objectId, controller.User.InventoryRemoteObjectID);

			// The local save is now dated an hour ahead, so the sync pushes, and it updates the
			// same record: still one record, now with 600 jewels.
			controller.User.Inventory.Jewels = 600;
			controller.User.DateInventorySavedUTC = DateTime.UtcNow.AddHours(1);
			Assert.Equal(SyncUserInventoryResult.PushedLocalInventory, sync(controller));
			var record = Assert.Single(ParseServer.Query("UserData"));
			Assert.Equal(objectId, (string)record["objectId"]);
			Assert.Equal(600, SavedUser.LoadRemote(record).Jewels);
		}

		[Fact]
		public void LoadersReadTheParseRecords()
		{
			ParseServer.Clear("UserData");
			// Three known bytes stand in for the inventory, so the loader's result can be compared
			// byte for byte along with the objectId and the updatedAt time in UTC.
			ParseServer.Post("UserData", new JsonObject { ["userId"] = "loader-test", ["inventoryData"] = Convert.ToBase64String(new byte[] { 1, 2, 3 }) });
			var record = ParseServer.Query("UserData")[0];

			var found = new LoadUserInventoryRemote();
			Assert.True(load(h => found.OnSuccess += h, h => found.OnFail += h, () => found.Request("loader-test")));
			Assert.Equal(new byte[] { 1, 2, 3 }, found.ResultData);
			Assert.Equal((string)record["objectId"], found.ResultObjectId);
			Assert.Equal(DateTime.Parse((string)record["updatedAt"]).ToUniversalTime(), found.ResultDataTimestampUtc);

			var none = new LoadUserInventoryRemote();
			// An unknown user is still a success, with null data and objectId, not an OnFail.
			Assert.True(load(h => none.OnSuccess += h, h => none.OnFail += h, () => none.Request("nobody")));
			Assert.Null(none.ResultData);
			Assert.Null(none.ResultObjectId);
			ParseServer.Clear("UserData");

			ParseServer.Clear("GameConfig");
			try
			{
				var empty = new LoadGameConfigRemote();
				// With no GameConfig record the loader raises OnFail.
				Assert.False(load(h => empty.OnSuccess += h, h => empty.OnFail += h, empty.Request));

				// Of two records the loader returns the one posted last.
				ParseServer.Post("GameConfig", new JsonObject { ["configData"] = Convert.ToBase64String(new byte[] { 1 }) });
				ParseServer.Post("GameConfig", new JsonObject { ["configData"] = Convert.ToBase64String(new byte[] { 2 }) });
				var newest = new LoadGameConfigRemote();
				Assert.True(load(h => newest.OnSuccess += h, h => newest.OnFail += h, newest.Request));
				Assert.Equal(new byte[] { 2 }, newest.ResultData);
			}
			finally
			{
				ParseServer.Clear("GameConfig");
			}
		}

		[Fact]
		public void GameConfigInitSelectsTheLatestStartedCurrentEntryElseThePackagedOne()
		{
			// The private static coreConfig is saved and restored through reflection so other
			// tests keep their config; clearing it before each Init is what lets Init choose again
			// from the cache.
			var field = typeof(GameConfig).GetField("coreConfig", BindingFlags.NonPublic | BindingFlags.Static);
			object saved = field.GetValue(null);
			string cache = Path.Combine(GameRun.Documents, "GameConfig.xml");
			Func<int, string> hoursFromNow = hours => DateTime.UtcNow.AddHours(hours).ToString("yyyy-MM-ddTHH:mm:ssZ");
			Func<string, int, int, XElement> entry = (id, start, end) =>
				new XElement("GameConfig", new XAttribute("id", id), new XAttribute("startDate", hoursFromNow(start)), new XAttribute("endDate", hoursFromNow(end)));
			try
			{
				field.SetValue(null, null);
				// Current entries are earlier (started 240 h ago), later and longer (both 24 h
				// ago); expired and future are out of range. The latest start is a tie of later
				// and longer, and later, listed first, is expected.
				GameConfig.CacheNewGameConfigData(new XDocument(new XElement("GameConfigManifest",
					entry("earlier", -240, 240), entry("later", -24, 24), entry("longer", -24, 48), entry("expired", -3, -1), entry("future", 1, 240))));
				GameConfig.Init();
				Assert.Equal("later", (string)GameConfig.CoreConfig.Attribute("id"));

				field.SetValue(null, null);
				// With no entry current, Init falls back to the packaged config, whose startDate
				// is the one asserted.
				GameConfig.CacheNewGameConfigData(new XDocument(new XElement("GameConfigManifest", entry("expired", -3, -1), entry("future", 1, 240))));
				GameConfig.Init();
				Assert.Equal("2000-01-01T00:00:00Z", (string)GameConfig.CoreConfig.Attribute("startDate"));
			}
			finally
			{
				field.SetValue(null, saved);
				File.Delete(cache);
			}
		}

		[Fact]
		public void NetworkTimeReadsTheServerAndFailsOnASilentPort()
		{
			// A real time lookup must land within a minute of the local clock.
			Assert.InRange(new NetworkTime().GetDateTime(true), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));

			// A bound UDP socket that never reads or answers gives the lookup a port with no
			// reply, which must end in NoServerFoundException.
			using (var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				string server = "127.0.0.1:" + ((IPEndPoint)silent.Client.LocalEndPoint).Port;
				Assert.Throws<NoServerFoundException>(() => withNtpServer(server, () => new NetworkTime().GetDateTime(true)));
			}
		}

		// ---- helpers ----

		/// <summary>
		/// Posts a server copy of the inventory for this machine's user, encrypted as the game does.
		/// </summary>
		static void postInventory(UserInventoryVO inventory)
		{
			// Encrypted with the remote key and filed under this machine's USER_ID, as the game's
			// own sync posts it.
			byte[] data = XMLUtil.SerializeAndEncryptObject(GameConfig.REMOTE_DATA_HASH_KEY, inventory);
			ParseServer.Post("UserData", new JsonObject { ["userId"] = AppManager.USER_ID, ["inventoryData"] = Convert.ToBase64String(data) });
		}

		static SyncUserInventoryResult sync(UserController controller)
		{
			// The callback may come on another thread; TrySetResult ignores any second call, and
			// the ten-second wait fails the test instead of hanging.
			var result = new TaskCompletionSource<SyncUserInventoryResult>();
			controller.SyncUserInventoryRemote(r => result.TrySetResult(r));
			Assert.True(result.Task.Wait(10000), "no sync result");
			return result.Task.Result;
		}

		/// <summary>
		/// Starts a loader and waits for its one event: true for OnSuccess, false for OnFail.
		/// </summary>
		static bool load(Action<EventHandler> onSuccess, Action<EventHandler> onFail, Action request)
		{
			int successes = 0, failures = 0;
			var done = new ManualResetEventSlim();
			// The counters are incremented atomically, since OnSuccess and OnFail may run on other
			// threads.
			onSuccess((s, e) => { Interlocked.Increment(ref successes); done.Set(); });
			onFail((s, e) => { Interlocked.Increment(ref failures); done.Set(); });
			request();
			Assert.True(done.Wait(10000), "no event");
			// After the first event the helper waits 200 ms more, so a second event arriving late
			// still fails the check for exactly one.
			Thread.Sleep(200);
			Assert.Equal(1, successes + failures);
			return successes == 1;
		}

		static T withNtpServer<T>(string server, Func<T> action)
		{
			// The previous value, null included, is put back, so later tests see the NTP_SERVER
			// they started with.
			string saved = Environment.GetEnvironmentVariable("NTP_SERVER");
			Environment.SetEnvironmentVariable("NTP_SERVER", server);
			try
			{
				return action();
			}
			finally
			{
				Environment.SetEnvironmentVariable("NTP_SERVER", saved);
			}
		}

		static int count(string text, string line)
		{
			// Counts lines that begin with the text, not occurrences inside lines.
			return text.Split('\n').Count(l => l.StartsWith(line));
		}

		/// <summary>
		/// Passes the program's Parse requests on to the Parse server and records "METHOD path status" of each.
		/// </summary>
		sealed class ParseRecorder : IDisposable
		{
			static readonly HttpClient client = new HttpClient();
			readonly HttpListener listener = new HttpListener();
			readonly List<string> requests = new List<string>();

			public string Url { get; }

			public ParseRecorder()
			{
				// The probe asks the system for a free loopback port, then releases it for the
				// HttpListener to take.
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				Url = "http://127.0.0.1:" + port + "/1/";
				listener.Prefixes.Add(Url);
				listener.Start();
				Task.Run(serve);
			}

			/// <summary>
			/// A copy is taken under the lock, as serve adds to the list from another thread.
			/// </summary>
			public List<string> Requests { get { lock (requests) return requests.ToList(); } }

			async Task serve()
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						// Once Dispose closes the listener this await throws, and the loop ends.
						context = await listener.GetContextAsync();
					}
					catch (Exception)
					{
						return;
					}
					// RawUrl keeps the query string; only its "/1/" prefix is replaced by the
					// server's base URL.
					var forward = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), ParseServer.Url + context.Request.RawUrl.Substring("/1/".Length));
					// Only the X-Parse- headers are passed on, which carry the application id and
					// key.
					foreach (string name in context.Request.Headers.AllKeys.Where(k => k.StartsWith("X-Parse-")))
						forward.Headers.Add(name, context.Request.Headers[name]);
					if (context.Request.HasEntityBody)
					{
						var body = new MemoryStream();
						context.Request.InputStream.CopyTo(body);
						forward.Content = new ByteArrayContent(body.ToArray());
						forward.Content.Headers.TryAddWithoutValidation("Content-Type", context.Request.ContentType);
					}
					var response = await client.SendAsync(forward);
					byte[] answer = await response.Content.ReadAsByteArrayAsync();
					// The entry is written after the server has answered, so it records the
					// server's own status.
					lock (requests)
						requests.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + (int)response.StatusCode);
					context.Response.StatusCode = (int)response.StatusCode;
					context.Response.ContentType = "application/json";
					context.Response.OutputStream.Write(answer, 0, answer.Length);
					context.Response.Close();
				}
			}

			public void Dispose()
			{
				listener.Close();
			}
		}
	}
}
