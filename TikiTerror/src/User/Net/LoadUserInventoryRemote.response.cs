using System;
using System.Globalization;
using System.IO;
using System.Json;
using System.Net;
using elsavex.Util;

namespace TikiTerror.User.Net
{
	public partial class LoadUserInventoryRemote
	{
		/// <summary>
		/// Runs on a worker thread. Reads the first record of the Parse reply {"results":[...]}:
		/// objectId, updatedAt (the remote save time, UTC) and the base64 inventoryData. No record,
		/// or a record without data, is a success with ResultData null. Any error fires OnFail.
		/// </summary>
		private void onResponse(IAsyncResult result)
		{
			try
			{
				var req = (HttpWebRequest)result.AsyncState;
				JsonValue json;
				using (var response = req.EndGetResponse(result))
				using (var reader = new StreamReader(response.GetResponseStream()))
				{
					json = JsonValue.Parse(reader.ReadToEnd());
				}

				var records = json["results"];
				if (records.Count > 0)
				{
					var record = records[0];
					ResultObjectId = record["objectId"].ReadAs<string>();
					ResultDataTimestampUtc = DateTime.Parse(record["updatedAt"].ReadAs<string>(), CultureInfo.InvariantCulture,
						DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
					if (record.ContainsKey("inventoryData") && record["inventoryData"] != null)
						ResultData = Convert.FromBase64String(record["inventoryData"].ReadAs<string>());
				}
			}
			catch(Exception e)
			{
				Console.WriteLine("Load User Inventory Remote ERROR:");
				Console.WriteLine(e.ToString());
				EventUtil.NotifyEvent(OnFail, this);
				return;
			}
			EventUtil.NotifyEvent(OnSuccess, this);
		}
	}
}
