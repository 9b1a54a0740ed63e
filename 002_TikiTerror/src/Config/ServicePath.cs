using System.Net;

namespace TikiTerror.Config
{
	/// <summary>
	/// Parse REST endpoints and headers; loading and saving inventory use the same UserData class.
	/// </summary>
	public static class ServicePath
	{
		//Event Tracking
		public const string TRACKING_BASE_PATH = "https://api.parse.com/1/events/";
		public const string APP_OPEN = TRACKING_BASE_PATH + "AppOpened";
		public const string ITEM_STORE_OPEN = TRACKING_BASE_PATH + "ItemStoreOpened";
		public const string ITEM_STORE_PURCHASE = TRACKING_BASE_PATH + "ItemStorePurchased";
		public const string JEWEL_STORE_OPEN = TRACKING_BASE_PATH + "JewelStoreOpened";
		public const string JEWEL_STORE_PURCHASE = TRACKING_BASE_PATH + "JewelStorePurchased";
		public const string PROMO_FOLLOW = TRACKING_BASE_PATH + "PromoFollowed";
		public const string GAME_SESSION_COMPLETE = TRACKING_BASE_PATH + "GameSessionCompleted";

		//Data Components
		public const string DATA_BASE_PATH = "https://api.parse.com/1/classes/";
		public const string LOAD_USER_INVENTORY = ServicePath.DATA_BASE_PATH + "UserData/";
		/// <summary>
		/// POST goes to this path to create a record; PUT appends the objectId to update one.
		/// </summary>
		public const string SAVE_USER_INVENTORY = LOAD_USER_INVENTORY;
		
		public const string LOAD_GAME_CONFIG = ServicePath.DATA_BASE_PATH + "GameConfig/";

		private const string PARSE_APP_ID = "YOUR_PARSE_APP_ID";
		private const string PARSE_APP_KEY = "YOUR_PARSE_REST_API_KEY";

		/// <summary>
		/// Every Parse REST request needs these two headers, otherwise the service rejects it.
		/// </summary>
		public static void AddParseHeaders(WebHeaderCollection headers)
		{
			headers.Add("X-Parse-Application-Id", PARSE_APP_ID);
			headers.Add("X-Parse-REST-API-Key", PARSE_APP_KEY);
		}
	}
}
