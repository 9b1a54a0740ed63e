/*
 * Builds every REST address for the Parse-style backend from one base URL, and supplies the two
 * authentication headers each request carries. The base is resolved once, when the type is first
 * used. The tracking and data paths are then built by concatenating onto it. Static field
 * initializers run in textual order, so PARSE_BASE_PATH must stay declared above every field that
 * reads it.
 */
using System;
using System.Net;

namespace TikiTerror.Config
{
	public static class ServicePath
	{
		/// <summary>
		/// Base of every Parse address: the environment variable PARSE_SERVER_URL when set
		/// (e.g. http://127.0.0.1:1337/1/), otherwise the service's own.
		/// </summary>
		private static readonly string PARSE_BASE_PATH = getParseBasePath();

		//Event Tracking
		public static readonly string TRACKING_BASE_PATH = PARSE_BASE_PATH + "events/";
		public static readonly string APP_OPEN = TRACKING_BASE_PATH + "AppOpened";
		public static readonly string ITEM_STORE_OPEN = TRACKING_BASE_PATH + "ItemStoreOpened";
		public static readonly string ITEM_STORE_PURCHASE = TRACKING_BASE_PATH + "ItemStorePurchased";
		public static readonly string JEWEL_STORE_OPEN = TRACKING_BASE_PATH + "JewelStoreOpened";
		public static readonly string JEWEL_STORE_PURCHASE = TRACKING_BASE_PATH + "JewelStorePurchased";
		public static readonly string PROMO_FOLLOW = TRACKING_BASE_PATH + "PromoFollowed";
		public static readonly string GAME_SESSION_COMPLETE = TRACKING_BASE_PATH + "GameSessionCompleted";

		//Data Components
		public static readonly string DATA_BASE_PATH = PARSE_BASE_PATH + "classes/";
		public static readonly string LOAD_USER_INVENTORY = ServicePath.DATA_BASE_PATH + "UserData/";
		/// <summary>
		/// Saving targets the same class path as loading. Updates append the record's object ID to
		/// it, which is why the path ends in a slash.
		/// </summary>
		public static readonly string SAVE_USER_INVENTORY = LOAD_USER_INVENTORY;
		
		public static readonly string LOAD_GAME_CONFIG = ServicePath.DATA_BASE_PATH + "GameConfig/";

		private static string getParseBasePath()
		{
			string url = Environment.GetEnvironmentVariable("PARSE_SERVER_URL");
			if (string.IsNullOrEmpty(url))
				return "https://api.parse.com/1/";
			return url.EndsWith("/") ? url : url + "/";
		}

		private const string PARSE_APP_ID = "YOUR_PARSE_APP_ID";
		private const string PARSE_APP_KEY = "YOUR_PARSE_REST_API_KEY";

		/// <summary>
		/// Each remote request in this code calls this once on its freshly created request, before
		/// sending.
		/// </summary>
		public static void AddParseHeaders(WebHeaderCollection headers)
		{
			headers.Add("X-Parse-Application-Id", PARSE_APP_ID);
			headers.Add("X-Parse-REST-API-Key", PARSE_APP_KEY);
		}
	}
}
