using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using elsavex.Security.Crypto;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.Powerup;
using TikiTerror.Store;
using TikiTerror.User;
using TikiTerror.Util;
using TikiTerror.View;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

namespace TikiTerror.Tests
{
	public class StoreTests
	{
		/// <summary>
		/// A fresh returning user (intro seen, tutorial off) holding these jewels, saved with the game's
		/// own code; prevPlay decides the daily reward on the next start (today: none).
		/// </summary>
		static void saveReturningUser(int jewels, DateTime prevPlay)
		{
			SavedUser.Save(user =>
			{
				user.Inventory.Jewels = jewels;
				user.Stats.PrevPlayUTC = prevPlay;
			});
		}

		/// <summary>
		/// Serves the PNG at any path on 127.0.0.1 (the promo images) until disposed; returns the base URL.
		/// </summary>
		static HttpListener servePng(out string baseUrl)
		{
			byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Application/assets/blocker.png"));
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add(baseUrl);
			listener.Start();
			new Thread(() =>
			{
				try
				{
					for (;;)
					{
						HttpListenerContext context = listener.GetContext();
						context.Response.ContentLength64 = png.Length;
						context.Response.OutputStream.Write(png, 0, png.Length);
						context.Response.Close();
					}
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		/// <summary>
		/// Puts a remote GameConfig record on the server: the packaged config with this PromoConfig,
		/// encrypted with the game's remote key, as the game reads it.
		/// </summary>
		static void postRemoteConfigWithPromo(string promoConfig)
		{
			string xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Application/assets/config/GameConfig.xml"));
			xml = xml.Replace("<PromoConfig isEnabled=\"false\"/>", promoConfig);
			ParseServer.PostGameConfig(xml);
		}

		/// <summary>
		/// The saved jewels, or -1 while the file is being written.
		/// </summary>
		static int savedJewels()
		{
			try
			{
				return SavedUser.Load().Inventory.Jewels;
			}
			catch (Exception)
			{
				return -1;
			}
		}

		/// <summary>
		/// Runs frames of the game's own loop in this process (input, update dispatch, UI), one every
		/// few milliseconds so that the game's background saves can finish, until done or 10 s.
		/// </summary>
		static void frames(Func<bool> done)
		{
			for (int i = 0; i < 1000 && !done(); i++)
			{
				SystemEvents.CheckEvents();
				GamePadData pad = GamePad.GetData(0);
				StaticUpdateDispatch.Update();
				UISystem.Update(Touch.GetData(0), ref pad);
				Thread.Sleep(10);
			}
		}

		[Fact]
		public void StoreListsItemsBuysWearsAndSendsShortUsersToBuyJewels()
		{
			saveReturningUser(1000, DateTime.Now);

			// Fire Mask (500) bought and worn, the plain mask worn again, a Hand of God (100) bought, then
			// the Islander outfit (500) is more than the 400 left.
			string output = GameRun.Run("wait 250;tap tikiHutBtn;wait 60;swipe 700 300 400 300;wait 60;show;tap getItBtn;wait 30;show;"
				+ "swipe 400 300 700 300;wait 60;tap wearItBtn;wait 10;tap powerUpBtn;wait 60;show;tap getItBtn;wait 30;"
				+ "tap outfitBtn;wait 60;swipe 700 300 400 300;wait 60;show;tap getItBtn;wait 60;show;tap buyJewelsBtn;wait 120");

			Assert.Contains("itemNameTxt Label 295,28 359x53 \"Fire Mask\"", output);
			Assert.Contains("itemPriceTxt Label 373,145 202x64 \"500\"", output);
			Assert.Contains("\"Hand of God\"", output);
			Assert.Contains("itemPriceTxt Label 373,145 202x64 \"100\"", output);
			Assert.Contains("\"Islander\"", output);
			Assert.Contains("[show] wearItBtn", output);
			Assert.Equal(2, output.Split("events/ItemStorePurchased").Length - 1);
			Assert.Contains("YOU NEED MORE JEWELS", output);
			Assert.Contains("[screen] scene BuyJewelsUIScene", output);
			UserVO user = SavedUser.Load();
			Assert.Equal(400, user.Inventory.Jewels);
			Assert.Contains(1u, user.Inventory.MasksOwned);
			Assert.Equal(0u, user.Inventory.PlayerData.MaskID);
			Assert.Equal(2, user.Inventory.PowerupInventory[PowerupType.HandOfGod]);
			Assert.Single(ParseServer.Query("UserData"));
		}

		[Fact]
		public void JewelPacksComeFromTheStoreAndAnUnpaidPurchaseFailsWithoutJewels()
		{
			saveReturningUser(1000, DateTime.Now);

			string output = GameRun.Run("wait 250;tap buyJewelsBtn;wait 60;show;tap 200 200;wait 40;tap yesBtn;wait 120;show");

			Assert.Contains("nameTxt Label 325,192 255x32 \"Medium Jewel Pack\"", output);
			Assert.Contains("priceTxt Label 489,223 73x30 \"$2.99\"", output);
			Assert.Contains("jewelAmntTxt Label 340,223 133x31 \"385\"", output);
			Assert.Contains("[screen] dialog JewelConfirmDialog hidden", output);
			Assert.Contains("PURCHASE FAILED", output);
			Assert.DoesNotContain("events/JewelStorePurchased", output);
			Assert.Equal(1000, SavedUser.Load().Inventory.Jewels);
		}

		[Fact]
		public void PaidPurchaseIsConsumedCreditedAndSavedAndClaimRestoresTickets()
		{
			// The game's callbacks run on plain threads, as on the device, not on the test framework's.
			SynchronizationContext.SetSynchronizationContext(null);
			saveReturningUser(1000, DateTime.Now);
			SavedUser.InitConfig();
			if (Director.Instance == null)
				Director.Initialize(500, 400, new GraphicsContext());
			InAppPurchaseDialog.TestPaid = true;
			try
			{
				// A medium pack paid earlier whose ticket was never consumed.
				new InAppPurchaseDialog().Purchase("jewels_medium");
				var view = new BuyJewelsView(null, new Sce.PlayStation.HighLevel.GameEngine2D.Scene());
				view.PlayIn(null);

				// Buy the small pack (100).
				HostInput.Enqueue("wait 60\ntap 200 200\nwait 40\ntap yesBtn\nwait 120\ntap okBtn\nwait 120");
				frames(() => savedJewels() == 1100);
				Assert.Equal(1100, savedJewels());

				// Restore the medium pack (350 + 10%).
				HostInput.Enqueue("tap claimPurchasesBtn\nwait 60");
				frames(() => savedJewels() == 1485);
				Assert.Equal(1485, savedJewels());
				Assert.Equal(1485, AppManager.User.Inventory.Jewels);
			}
			finally
			{
				InAppPurchaseDialog.TestPaid = false;
			}
		}

		[Fact]
		public void PromoIsCachedAndItsSaleDialogLeadsToTheJewelStoreOrTheStoreAndPauseShowsIt()
		{
			saveReturningUser(1000, DateTime.Now);
			string url;
			using (var listener = servePng(out url))
			{
				try
				{
					postRemoteConfigWithPromo("<PromoConfig isEnabled=\"true\"><AppStartImg>" + url + "img/sale.png</AppStartImg><PauseGameImg>" + url + "img/pause.png</PauseGameImg><PromoTarget>JewelStore</PromoTarget></PromoConfig>");
					string output = GameRun.Run("wait 300;tap buyJewelsBtn;wait 100;tap closeBtn;wait 60;tap playBtn;wait 200;tap pauseBtn;wait 60;show");

					Assert.True(File.Exists(Path.Combine(GameRun.Documents, "imgCache/promo/sale.png")));
					Assert.True(File.Exists(Path.Combine(GameRun.Documents, "imgCache/promo/pause.png")));
					Assert.Contains("[screen] scene MainMenuUIScene\n[screen] dialog SaleUIDialog shown\n[screen] scene BuyJewelsUIScene", output);
					Assert.Contains("[screen] dialog SaleUIDialog hidden", output);
					string pause = output.Substring(output.IndexOf("[screen] dialog PauseGameDialog shown"));
					Assert.Contains("[show] promoImg", pause);
					Assert.Contains("[show] buyJewelsBtn", pause);

					postRemoteConfigWithPromo("<PromoConfig isEnabled=\"true\"><AppStartImg>" + url + "img/sale.png</AppStartImg><PauseGameImg>" + url + "img/pause.png</PauseGameImg><PromoTarget>TikiHut_Powerups</PromoTarget></PromoConfig>");
					output = GameRun.Run("wait 300;tap tikiHutBtn;wait 100;show");

					Assert.Contains("[screen] dialog SaleUIDialog shown\n[screen] scene StoreUIScene", output);
					Assert.Contains("\"Hand of God\"", output);

					// images the server can't give turn the promo off, and the start goes on to the main menu
					postRemoteConfigWithPromo("<PromoConfig isEnabled=\"true\"><AppStartImg>" + url + "img/none.png</AppStartImg><PauseGameImg>" + url + "img/none2.png</PauseGameImg><PromoTarget>JewelStore</PromoTarget></PromoConfig>");
					listener.Stop();
					output = GameRun.Run("wait 300");

					Assert.Contains("Caching Promo Images Failed", output);
					Assert.Contains("[screen] scene MainMenuUIScene", output);
					Assert.DoesNotContain("SaleUIDialog", output);
				}
				finally
				{
					ParseServer.Clear("GameConfig");
					File.Delete(Path.Combine(GameRun.Documents, "GameConfig.xml"));
				}
			}
		}

		[Fact]
		public void DailyRewardsScreenShowsTheLastRewardReturnsAndLeadsToTheJewelStore()
		{
			// Played yesterday: today's start grants the day-1 reward (20) and shows it.
			saveReturningUser(1000, DateTime.Now.AddDays(-1));

			string output = GameRun.Run("wait 250;tap closeBtn;wait 60;tap rewardsBtn;wait 60;show;tap buyJewelsBtn;wait 60;tap closeBtn;wait 230;tap closeBtn;wait 60");

			Assert.Contains("[screen] scene DailyRewardsUIScene\n[screen] scene MainMenuUIScene\n[screen] scene DailyRewardsUIScene", output);
			Assert.Contains("quantityTxt Label 213,346 129x41 \"x20\"", output);
			Assert.Contains("jewelsTxt Label 700,33 127x36 \"1,020\"", output);
			Assert.EndsWith("[screen] scene BuyJewelsUIScene\n[screen] scene DailyRewardsUIScene\n[screen] scene MainMenuUIScene", string.Join("\n", output.Split('\n').Where(l => l.StartsWith("[screen] scene"))));
		}

		[Fact]
		public void StorePricesTakeTheDiscountOffTruncated()
		{
			SavedUser.InitConfig();
			StoreItemVO fireMask = StoreItemLookup.GetAllMasks().Single(m => m.ID == 1);
			Assert.Equal(500u, fireMask.ActualPrice);
			Assert.Equal(120u, new StoreItemVO { JewelValue = 150, Discount = 0.2f }.ActualPrice);
			Assert.Equal(75u, new StoreItemVO { JewelValue = 99, Discount = 0.25f }.ActualPrice);
		}

		[Fact]
		public void JewelPacksCreditTheirJewelsPlusTheBonusAndUnknownLabelsThrow()
		{
			SavedUser.InitConfig();
			Assert.Equal(100, JewelConfigLookup.GetJewelPackConfig("jewels_small").ActualJewelValue);
			Assert.Equal(385, JewelConfigLookup.GetJewelPackConfig("jewels_medium").ActualJewelValue);
			Assert.Equal(1750, JewelConfigLookup.GetJewelPackConfig("jewels_huge").ActualJewelValue);
			Assert.True(JewelConfigLookup.GetJewelPackConfig("jewels_huge").BestValue);
			Assert.Throws<InvalidOperationException>(() => JewelConfigLookup.GetJewelPackConfig("jewels_unknown"));
		}

		[Fact]
		public void PromoIsOffInThePackagedConfigAndItsImagesAreCachedByFileName()
		{
			SavedUser.InitConfig();
			Assert.False(PromoConfigLookup.IsPromoEnabled);
			var promo = new PromoConfigVO { AppStartImgPath = "http://127.0.0.1:8080/a/sale.png", PauseGameImgPath = "http://127.0.0.1:8080/a/pause.png" };
			Assert.Equal("/Documents/imgCache/promo/sale.png", promo.LocalAppStartImgPath);
			Assert.Equal("/Documents/imgCache/promo/pause.png", promo.LocalPauseGameImgPath);
		}
	}
}
