using System;
using System.IO;
using System.Json;
using System.Net;
using elsavex.Util;

namespace TikiTerror.Config.Net
{
	public partial class LoadGameConfigRemote
	{
		/// <summary>
		/// Runs on a worker thread. Reads the newest GameConfig record of the Parse reply
		/// {"results":[...]}: its configData field holds the encrypted config as base64, stored the
		/// same way as a user's inventoryData. No record, or any error, fires OnFail.
		/// </summary>
		private void onResponse (IAsyncResult result)
		{
			try
			{
				var req = (HttpWebRequest)result.AsyncState;
				JsonValue json;
				using (var response = req.EndGetResponse (result))
				using (var reader = new StreamReader (response.GetResponseStream ()))
				{
					json = JsonValue.Parse (reader.ReadToEnd ());
				}

				var records = json["results"];
				if (records.Count == 0)
					throw new Exception ("The server holds no GameConfig record");
				ResultData = Convert.FromBase64String (records[0]["configData"].ReadAs<string> ());
			}
			catch(Exception e)
			{
				Console.WriteLine ("Load game config remote ERROR:");
				Console.WriteLine (e.ToString ());
				EventUtil.NotifyEvent (OnFail, this);
				return;
			}
			EventUtil.NotifyEvent (OnSuccess, this);
		}
	}
}
