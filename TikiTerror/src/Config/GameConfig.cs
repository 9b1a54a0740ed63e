/*
 * Holds the game's core configuration XML, chosen once at startup. Init first tries an encrypted
 * manifest cached in /Documents and picks the GameConfig entry whose date range covers the current
 * UTC time. If the cache is missing, unreadable or has no current entry, it falls back to the copy
 * shipped in the app package. CacheNewGameConfigData encrypts a new manifest into that same file,
 * where a later Init reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System.IO;
using System.Text;
using elsavex.Security.Crypto;
using TikiTerror.Core;

namespace TikiTerror.Config
{
	public static class GameConfig
	{
		/// <summary>
		/// The local key both encrypts and decrypts the cached file.
		/// </summary>
		public static readonly byte[] LOCAL_DATA_HASH_KEY = AESHasher.GetHashKey("LOCAL_DATA_KEY_PLACEHOLDER");
		public static readonly byte[] REMOTE_DATA_HASH_KEY = AESHasher.GetHashKey ("REMOTE_DATA_KEY_PLACEHOLDER");
		private static XElement coreConfig;

		public static XElement CoreConfig 
		{
			get 
			{
				Common.Assert(coreConfig != null, "GameConfig has not been initialized yet!");
				return coreConfig;
			}
		}

		public static void CacheNewGameConfigData(XDocument gameConfig)
		{
			// Caching is asserted to happen before Init selects a config, and the written file is
			// read only by Init.
			Common.Assert (coreConfig == null, "New game configs may only be cached before initialized");
			byte[] rawData = Encoding.UTF8.GetBytes (gameConfig.ToString ());
			rawData = AESHasher.Encrypt (LOCAL_DATA_HASH_KEY, rawData);

			try
			{
				File.WriteAllBytes ("/Documents/GameConfig.xml", rawData);
			}
			//disk full
			catch (System.IO.IOException) {
				TikiState.Instance.ShowOutOfDiskSpaceError();
			}
		}

		public static void Init()
		{
			Common.Assert (coreConfig == null, "GameConfig has already been initialized!");

			XElement manifest;
			// Because of short-circuiting, selection runs only on a manifest that was decrypted
			// and parsed. A failure at either step leads to the packaged default.
			if (loadCachedGameConfig (out manifest) && selectConfigFromManifest (manifest, out coreConfig)) {
				Console.WriteLine ("CoreConfig loaded and selected from cached manifest");
				return;
			}

			Console.WriteLine ("Game config loaded from app package");
			coreConfig = loadDefaultConfigFromAppPackage ();
		}

		private static bool loadCachedGameConfig(out XElement gameConfig)
		{
			gameConfig = null;

			//load cached manifest if it exists
			if (!File.Exists ("/Documents/GameConfig.xml"))
			{
				Console.WriteLine ("No cached game config found");
				return false;
			}

			Console.WriteLine ("Cached game config found");
			try
			{
				byte[] rawData = File.ReadAllBytes ("/Documents/GameConfig.xml");
				string strData = Encoding.UTF8.GetString (AESHasher.Decrypt (LOCAL_DATA_HASH_KEY, rawData));
				gameConfig = XDocument.Parse (strData).Root;
			}
			catch (Exception e)
			{
				Console.WriteLine ("Load from cache failed");
				Console.WriteLine (e.ToString());
				return false;
			}

			Console.WriteLine ("Load from cache success!");
			return true;
		}

		private static XElement loadDefaultConfigFromAppPackage()
		{
			XDocument defaultConfigData = XDocument.Load ("/Application/assets/config/GameConfig.xml");
			return defaultConfigData.Root.Element ("GameConfig");
		}

		private static bool selectConfigFromManifest(XElement manifest, out XElement config)
		{
			config = null;
			IEnumerable<XElement> configList = manifest.Elements("GameConfig").Where(el => isCurrentlyValidDateRange(el.Attribute("startDate").Value, el.Attribute("endDate").Value));

			if (configList.Count() < 1)
				return false;

			//if multiple conditions match (ie, current date is within the endDate of another temporary 
			//previous configuration, then pick the latest matching one)
			config = configList.OrderBy(el => DateTime.Parse(el.Attribute("startDate").Value))
				.ThenByDescending(el => DateTime.Parse(el.Attribute("endDate").Value))
				.Last();

			return true;
		}

		private static bool isCurrentlyValidDateRange(string startDateStr, string endDateStr)
		{
			DateTime currentDate = DateTime.UtcNow;
			DateTime startDate;
			if (!DateTime.TryParse (startDateStr, out startDate))
				return false;
			
			DateTime endDate;
			if (!DateTime.TryParse (endDateStr, out endDate))
				return false;
			
			return startDate <= currentDate && endDate >= currentDate;
		}
		
	}
}
