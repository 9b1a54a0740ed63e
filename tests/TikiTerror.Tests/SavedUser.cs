using System;
using System.IO;
using System.Text.Json.Nodes;
using elsavex.Util;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Config;
using TikiTerror.User;

namespace TikiTerror.Tests
{
	/// <summary>
	/// The user state file beside the tests' copy of the program, written and read with the game's own code.
	/// </summary>
	public static class SavedUser
	{
		/// <summary>
		/// Clears Documents and the server's UserData records, then saves a returning user (intro seen, tutorial
		/// off, last play now) after change, so the next start goes to the main menu.
		/// </summary>
		public static UserVO Save(Action<UserVO> change = null)
		{
			if (AppManager.UserController == null)
				AppManager.Init();
			GameRun.ClearDocuments();
			ParseServer.Clear("UserData");
			AppManager.UserController.ForceCreateNewUser();
			UserVO user = AppManager.User;
			user.isFirstTimeUser = false;
			user.TutorialEnabled = false;
			user.Stats.PrevPlayUTC = DateTime.Now;
			if (change != null)
				change(user);
			File.WriteAllBytes(AssetPath.LOCAL_USER_STATE, XMLUtil.SerializeAndEncryptObject(GameConfig.LOCAL_DATA_HASH_KEY, user));
			return user;
		}

		/// <summary>
		/// The saved user, read with the game's own code; the app is started first, as reading it sets the sound channels.
		/// </summary>
		public static UserVO Load()
		{
			if (AppManager.UserController == null)
				AppManager.Init();
			return XMLUtil.DecryptAndDeserializeData<UserVO>(GameConfig.LOCAL_DATA_HASH_KEY, File.ReadAllBytes(AssetPath.LOCAL_USER_STATE));
		}

		/// <summary>
		/// The inventory of a UserData record on the Parse server, decrypted with the game's remote key.
		/// </summary>
		public static UserInventoryVO LoadRemote(JsonNode record)
		{
			return XMLUtil.DecryptAndDeserializeData<UserInventoryVO>(GameConfig.REMOTE_DATA_HASH_KEY, Convert.FromBase64String((string)record["inventoryData"]));
		}

		/// <summary>
		/// The app and the game config, as the preload starts them; the config is read once a process, a later
		/// call is refused by the game's own assert.
		/// </summary>
		public static void InitConfig()
		{
			if (AppManager.UserController == null)
				AppManager.Init();
			try
			{
				GameConfig.Init();
			}
			catch (Common.AssertFailed)
			{
			}
		}
	}
}
