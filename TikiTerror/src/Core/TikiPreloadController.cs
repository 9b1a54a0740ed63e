/*
 * Runs the app's startup loading and the per-game asset loading on background threads, then hands
 * results back through a queue that UpdateFromMainThread drains on the caller's thread. initApp
 * runs one BackgroundWorker through a fixed sequence: local user data and a remote inventory sync,
 * then the remote game config, then optional promo images, then sprite atlases. The network steps
 * are made blocking with wait handles. When an inventory sync fails, a warning callback is queued
 * and the worker stays blocked until that retry succeeds or continue is invoked.
 * UpdateFromMainThread must keep being called while loading, or those dialogs and every onComplete
 * or onResult callback never run.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Linq;
using TikiTerror.Config;
using TikiTerror.Store;
using TikiTerror.Achievement;
using TikiTerror.Config.Net;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;

using Tasks = System.Threading.Tasks;

using elsavex.Core.Texture;
using elsavex.HighLevel.GameEngine2D.Sprite;

using System.Text;
using elsavex.Security.Crypto;
using HighLevelTouchManager = elsavex.HighLevel.Input.TouchManager;
using TikiTerror.User;
using TikiTerror.Powerup;
using TikiTerror.Player;


namespace TikiTerror.Core
{
	public class TikiPreloadController
	{
		/// <summary>
		/// The handler must eventually invoke retryCallback or continueCallback, because the
		/// startup worker stays blocked on its wait handle until one of them leads to the handle
		/// being set.
		/// </summary>
		public delegate void ShowNewUserNoInternetWarning (Action retryCallback, Action continueCallback);

		/// <summary>
		/// Shown for every sync failure except a failed remote pull for a freshly created user.
		/// </summary>
		public delegate void ShowNoInternetWarning (Action retryCallback, Action continueCallback);

		/// <summary>
		/// Worker and task threads enqueue into it, and only UpdateFromMainThread dequeues, so the
		/// concurrent queue lets both sides run without locks.
		/// </summary>
		ConcurrentQueue<Action> pendingMainThreadActions;

		/// <summary>
		/// Static and set only after initApp's worker completes without error, so a later initApp
		/// on any instance calls onComplete at once.
		/// </summary>
		public static bool HasAppPreloaded { get; private set; }

		private ShowNewUserNoInternetWarning showNewUserNoInternetWarning;
		private ShowNoInternetWarning showNoInternetWarning;

		public TikiPreloadController (ShowNewUserNoInternetWarning showNewUserNoInternetWarning,
		                             ShowNoInternetWarning showNoInternetWarning)
		{
			this.showNewUserNoInternetWarning = showNewUserNoInternetWarning;
			this.showNoInternetWarning = showNoInternetWarning;
			pendingMainThreadActions = new ConcurrentQueue<Action> ();
		}

		/// <summary>
		/// On a repeat call onComplete runs synchronously on the caller's thread; otherwise it
		/// arrives later through the queue. AppManager.Init runs on the calling thread before the
		/// worker starts.
		/// </summary>
		public void initApp (Action onComplete)
		{
			if (HasAppPreloaded) {
				onComplete ();
				return;
			}

			AppManager.Init ();

			var worker = new BackgroundWorker ();

			worker.DoWork += (object sender, DoWorkEventArgs e) => {
				startInitAppTasks ();
				AchievementManager.Init ();
				Console.WriteLine ("Init App Complete");
			};

			// If DoWork threw, the exception is rethrown here and HasAppPreloaded stays false, so
			// onComplete is never queued.
			worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) => {
				if (e.Error != null) {
					throw e.Error;
				}
				HasAppPreloaded = true;
				pendingMainThreadActions.Enqueue (onComplete);
			};
			worker.RunWorkerAsync ();
		}

		/// <summary>
		/// Steps run in order on the worker thread: user and inventory, then game config, then
		/// promo images, then atlases. Both network steps block until finished, so every later step
		/// runs after them. The return value is always null.
		/// </summary>
		private Tasks.Task[] startInitAppTasks ()
		{
			initAppManagerAndUserInventory ();
			loadAndInitGameConfig ();

			// If either promo image fails to cache, DisablePromo is called for this run.
			if (PromoConfigLookup.IsPromoEnabled) {
				var didCacheImagesCorrectly = loadAndCachePromoImages ();
				if (!didCacheImagesCorrectly) {
					PromoConfigLookup.DisablePromo ();
				}
			}

			// The lava animations are parsed straight from their XML. The five environment atlases
			// are first registered through SpriteAtlasManager.AddAtlas, and their animations are
			// parsed from the atlas data it returns.
			SpriteAnimationLookup.AddAnimation (SpriteAnimationParser.ParseAtlas (XDocument.Load ("/Application/assets/sprites/lava.xml"), "/Application/assets/"));
			var atlasData = SpriteAtlasManager.AddAtlas("/Application/assets/sprites/environment_hires.xml", "/Application/assets/");
			SpriteAnimationLookup.AddAnimation (SpriteAnimationParser.ParseAtlas (atlasData));
			atlasData = SpriteAtlasManager.AddAtlas("/Application/assets/sprites/environment_base.xml", "/Application/assets/");
			SpriteAnimationLookup.AddAnimation (SpriteAnimationParser.ParseAtlas (atlasData));
			atlasData = SpriteAtlasManager.AddAtlas("/Application/assets/sprites/environment_beast.xml", "/Application/assets/");
			SpriteAnimationLookup.AddAnimation (SpriteAnimationParser.ParseAtlas (atlasData));
			atlasData = SpriteAtlasManager.AddAtlas("/Application/assets/sprites/environment_decal_0.xml", "/Application/assets/");
			SpriteAnimationLookup.AddAnimation (SpriteAnimationParser.ParseAtlas (atlasData));
			atlasData = SpriteAtlasManager.AddAtlas("/Application/assets/sprites/environment_decal_1.xml", "/Application/assets/");
			SpriteAnimationLookup.AddAnimation (SpriteAnimationParser.ParseAtlas (atlasData));

			return null;
		}

		/// <summary>
		/// Turns the callback-based loader into a blocking call. OnFail and OnSuccess each set the
		/// auto-reset handle, so the wait ends whether the fetch fails, succeeds, or succeeds but
		/// cannot be parsed.
		/// </summary>
		private void loadAndInitGameConfig ()
		{
			Console.WriteLine("Loading Game Remote Config");

			var handle = new EventWaitHandle (false, EventResetMode.AutoReset);

			var loader = new LoadGameConfigRemote ();

			loader.OnFail += (object sender, EventArgs e) => {
				Console.WriteLine("Loading Game Remote Config Failed");
				loader.Dispose ();
				handle.Set ();
			};

			loader.OnSuccess += (object sender, EventArgs e) => {
				Console.WriteLine("Loading Game Remote Config Success. Parsing Result...");

				var encryptedData = loader.ResultData;
				loader.Dispose ();

				// The pipeline is decrypt, then decode as UTF-8, then parse as XML. Any failure
				// there is logged and swallowed, leaving the cached config untouched. A caching
				// failure is logged with its own message.
				try {
					var decryptedData = AESHasher.Decrypt (GameConfig.REMOTE_DATA_HASH_KEY, encryptedData);
					var xmlString = Encoding.UTF8.GetString (decryptedData);
					var data = XDocument.Parse (xmlString);
					Console.WriteLine("Parsing remote game config success. Caching...");
					try {
						GameConfig.CacheNewGameConfigData (data);
					}
					catch (Exception ex) {
						Console.WriteLine ("Caching remote game config failed: " + ex.ToString ());
					}
				} catch (Exception ex) {
					Console.WriteLine("Parsing remote game config Failed: "+ex.ToString ());
				}

				handle.Set ();
			};

			loader.Request ();

			handle.WaitOne ();
			handle.Dispose ();

			// Runs after the wait on every path, so GameConfig.Init runs even when the remote
			// fetch failed. The touch config is read only after Init.
			GameConfig.Init ();
			HighLevelTouchManager.Instance.Config = GameplayConfigLookup.GetTouchManagerConfig ();
		}

		/// <summary>
		/// The promo cache folder is deleted recursively once it holds more than 20 files, so 21
		/// files clear it and 20 are kept. Both images are then fetched again unless they already
		/// exist.
		/// </summary>
		private bool loadAndCachePromoImages ()
		{
			Console.WriteLine("Loading/Caching Promo Images");
			var handle = new EventWaitHandle (false, EventResetMode.AutoReset);
			var promoConfigVO = PromoConfigLookup.GetPromoConfigVO();
			if (Directory.Exists ("/Documents/imgCache/promo/")) {
				var cachedFileCount = Directory.GetFiles ("/Documents/imgCache/promo/").Length;
				if (cachedFileCount > 20) {
					Directory.Delete ("/Documents/imgCache/promo/", true);
				}
			}
				
			// && short-circuits, so the pause image is only fetched when the app-start image
			// succeeded.
			var result = loadAndCacheImage(promoConfigVO.AppStartImgPath, promoConfigVO.LocalAppStartImgPath) &&
				loadAndCacheImage (promoConfigVO.PauseGameImgPath, promoConfigVO.LocalPauseGameImgPath);
			Console.WriteLine(result ? "Caching Promo Images Success":"Caching Promo Images Failed");
			return result;
		}

		/// <summary>
		/// Returns true when cacheTo already exists, without checking it against loadFrom, so a
		/// changed URL needs a new local path. Network errors from GetResponse return false.
		/// </summary>
		private bool loadAndCacheImage (string loadFrom, string cacheTo)
		{
			//Load image from cache if its already cached
			if (File.Exists (cacheTo)) {
				Console.WriteLine ("Image already cached: " + loadFrom);
				return true;
			}
			Console.WriteLine ("Loading new promo image: " + loadFrom);
			HttpWebResponse response;
			// Only a WebException is caught here; other exceptions from creating the request or
			// reading the response propagate to the worker.
			try {
				var request = (HttpWebRequest)WebRequest.Create (loadFrom);
				response = (HttpWebResponse)request.GetResponse ();
			} catch (WebException e) {
				Console.WriteLine ("Request Failed: " + e.ToString ());
				return false;
			}

			// HttpWebResponse.ContentLength is -1 when the server sends no length, so responses
			// without a Content-Length header are treated as failures too.
			if (response.ContentLength <= 0) {
				Console.WriteLine ("Response Empty");
				return false;
			}
			// For "/Documents/imgCache/promo/a.png" this yields "/Documents/imgCache/promo". With
			// no slash, the whole path is used as the folder.
			int lastSlashIndex = cacheTo.LastIndexOf ('/');
			var addedFolderPath = lastSlashIndex > -1 ? cacheTo.Remove (lastSlashIndex) : cacheTo;

			var responseStream = response.GetResponseStream ();
			byte[] imageDataAr;
			using (var reader = new BinaryReader (responseStream)) {
				using (var ms = new MemoryStream ()) {
					byte[] buffer;
					// ReadBytes returns an empty array at end of stream, which ends the loop. The
					// chunks are then copied into an array of exactly ms.Length bytes.
					while ((buffer = reader.ReadBytes (512)).Length > 0) {
						ms.Write (buffer, 0, buffer.Length);
					}

					imageDataAr = new byte[ms.Length];
					ms.Position = 0;
					ms.Read (imageDataAr, 0, imageDataAr.Length);
				}
			}

			try {
				// Any exception from building or decoding the image lands in the outer catch. The
				// folder is created and the file saved only after decoding. A save failure is
				// reported as out of disk space and returns false.
				using (var img = new Image (imageDataAr)) {
					img.Decode ();

					if (!Directory.Exists (addedFolderPath)) {
						Directory.CreateDirectory (addedFolderPath);
					}

					try {
						img.SaveAs (cacheTo);
					} catch (Exception) {
						TikiState.Instance.ShowOutOfDiskSpaceError ();
						return false;
					}
				}
			} catch (Exception e) {
				Console.WriteLine ("Invalid Response: " + e.ToString ());
				return false;
			}

			responseStream.Close ();
			response.Close ();
			Console.WriteLine ("Successfully cached: " + loadFrom);
			return true;
		}

		/// <summary>
		/// A load error forces a new user. isNewUser is true only for Success_NewUserCreated, so a
		/// forced new user after a load error gets the general warning, not the new-user one.
		/// </summary>
		private void initAppManagerAndUserInventory ()
		{
			var initResult = AppManager.UserController.InitLocalUserData ();
			if (initResult == InitLocalUserDataResult.Fail_LoadError) {
				AppManager.UserController.ForceCreateNewUser ();
				Console.WriteLine ("Local user data corrupt. Creating new user data.");
			}

			var handle = new EventWaitHandle (false, EventResetMode.AutoReset);

			var isNewUser = initResult == InitLocalUserDataResult.Success_NewUserCreated;

			syncUserInventoryRemote (isNewUser, handle);

			// Blocks the worker until a sync succeeds or continue is invoked. Retries reuse this
			// same handle.
			handle.WaitOne ();
			handle.Dispose ();
		}

		/// <summary>
		/// retryCallback re-enters this method with the same flag and handle, so any number of
		/// retries keep the worker blocked on one handle. The handle is set on success, or when
		/// continueCallback is invoked.
		/// </summary>
		void syncUserInventoryRemote (bool isNewUser, EventWaitHandle handle)
		{
			AppManager.UserController.SyncUserInventoryRemote (syncResult => {
				if (syncResult.wasFailure ()) {
					Console.WriteLine ("Sync user inventory failed");
					Action retryCallback = () => syncUserInventoryRemote(isNewUser, handle);

					Action continueCallback = () => {
						handle.Set();
					};

					// The new-user dialog is chosen only when both conditions hold. Any other
					// failure, or an existing user, gets the general warning.
					if (syncResult == SyncUserInventoryResult.PullRemoteInventoryFailed && isNewUser) {
						Action dialogQueueItem = () => showNewUserNoInternetWarning (retryCallback, continueCallback);
						// The dialog is queued rather than called here, so it runs only when
						// UpdateFromMainThread drains the queue.
						pendingMainThreadActions.Enqueue (dialogQueueItem);
					} else {
						Action dialogQueueItem = () => showNoInternetWarning (retryCallback, continueCallback);
						pendingMainThreadActions.Enqueue (dialogQueueItem);
					}
				} else {
					Console.WriteLine ("Sync user inventory complete");
					handle.Set ();
				}
			});
		}

		/// <summary>
		/// Runs the check on a thread-pool task and queues onResult, so the callback fires during a
		/// later UpdateFromMainThread call.
		/// </summary>
		public void CheckForDailyReward (Action<bool> onResult)
		{
			Tasks.Task.Factory.StartNew (() => {
				bool isRewarding;
				
				AppManager.UserController.CheckForDailyReward (out isRewarding);

				pendingMainThreadActions.Enqueue (() => {
					onResult (isRewarding);
				});
			});
		}

		/// <summary>
		/// Loads the atlases for the player's current mask and outfit on a worker. When the lookup
		/// returns a null or empty path, it falls back to mask01 and outfit01. Completion reaches
		/// onComplete only through the queue.
		/// </summary>
		public void InitGame (Action onComplete)
		{
			var worker = new BackgroundWorker ();

			worker.DoWork += (object sender, DoWorkEventArgs e) => {
				var playerData = AppManager.User.Inventory.PlayerData;

				//Mask XML
				var maskAssetPath = AssetMappingLookup.GetStoreItemDescriptorById (StoreCategory.Masks, playerData.MaskID).InGameAssetPath;

				//Outfit XML
				var outfitAssetPath = AssetMappingLookup.GetStoreItemDescriptorById (StoreCategory.Outfits, playerData.OutfitID).InGameAssetPath;
				Console.WriteLine ("maskPath"+maskAssetPath);
				Console.WriteLine ("outfitPath"+outfitAssetPath);
				if (string.IsNullOrEmpty (maskAssetPath)) {
					maskAssetPath = "/Application/assets/sprites/masks/mask01.xml";
				}
				if (string.IsNullOrEmpty (outfitAssetPath)) {
					outfitAssetPath = "/Application/assets/sprites/outfits/outfit01.xml";
				}

				var spriteAtlasVO = SpriteAtlasParser.ParseAtlas (XDocument.Load (maskAssetPath), "/Application/assets/");
				// Rgba4444 is requested for the atlas path parsed from the XML before its
				// animations are added.
				TexturePool.SetPreferredFormat (spriteAtlasVO.AtlasPath,  PixelFormat.Rgba4444);
				SpriteAnimationLookup.AddAnimation (SpriteAnimationParser.ParseAtlas (spriteAtlasVO), true);

				spriteAtlasVO = SpriteAtlasParser.ParseAtlas (XDocument.Load (outfitAssetPath), "/Application/assets/");
				TexturePool.SetPreferredFormat (spriteAtlasVO.AtlasPath,  PixelFormat.Rgba4444);
				SpriteAnimationLookup.AddAnimation (SpriteAnimationParser.ParseAtlas (spriteAtlasVO), true);
			};

			worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) => {
				if (e.Error != null) {
					throw e.Error;
				}
				pendingMainThreadActions.Enqueue (onComplete);
			};

			worker.RunWorkerAsync ();
		}

		/// <summary>
		/// Count is rechecked on each pass, so actions that enqueue more actions during the drain
		/// also run in the same call. An exception thrown by an action stops the drain and leaves
		/// the remaining items queued.
		/// </summary>
		public void UpdateFromMainThread ()
		{
			while (pendingMainThreadActions.Count > 0) {
				Action action;
				if (!pendingMainThreadActions.TryDequeue(out action)) {
					break;
				} 
				action ();
			}
		}
	}
}
