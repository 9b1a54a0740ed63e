/*
 * Uploads a user's encrypted inventory blob as base64 JSON, either creating a UserData record or
 * replacing an existing one. Submit picks POST or PUT from whether a remote object ID is known. It
 * writes the body synchronously and then waits for the response asynchronously. onResponse runs
 * when the response arrives and records the resulting object ID. It raises onSuccess, or raises
 * onFail when any step throws, so a caller receives exactly one of the two events. On success,
 * ResponseObjectID holds the ID passed in for an update, or the ID the server returned for a
 * creation.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Json;
using TikiTerror.Config;
using elsavex.Util;
using System.IO;
using elsavex.Core;

namespace TikiTerror.User.Net
{
	public class SaveUserInventoryRemote : BaseDisposable
	{
		public event EventHandler onSuccess;
		public event EventHandler onFail;

		public string ResponseObjectID;
		HttpWebRequest request;

		public SaveUserInventoryRemote () { }

		public void Submit(string userID, byte[] inventoryData, DateTime saveTime, string remoteObjectID)
		{
			string httpMethod;
			string targetUrl = ServicePath.SAVE_USER_INVENTORY;
			// A null or empty ID means no server record exists yet. For example, with
			// remoteObjectID "abc" the request becomes PUT ".../classes/UserData/abc", and with
			// null it becomes POST ".../classes/UserData/".
			bool remoteObjectExists = !string.IsNullOrEmpty(remoteObjectID);
			if(!remoteObjectExists)
			{
				Console.WriteLine("Creating new user entry on Server");
				httpMethod = "POST";
			}
			else
			{
				Console.WriteLine("Updating existing user entry on Server");
				targetUrl += remoteObjectID;
				httpMethod = "PUT";
				// Set before sending because a PUT response body is never read for an ID.
				ResponseObjectID = remoteObjectID;
			}

			var reqUri = new Uri(targetUrl);
			request = (HttpWebRequest)WebRequest.Create(reqUri);
			request.Method = httpMethod;

			ServicePath.AddParseHeaders(request.Headers);

			// The body has two string fields. Binary data is carried as base64, so bytes {1,2,3}
			// are sent as "AQID".
			var reqBody = new JsonObject (
				new KeyValuePair<string, JsonValue>("userId", new JsonPrimitive (userID)),
				new KeyValuePair<string, JsonValue>("inventoryData", new JsonPrimitive(Convert.ToBase64String(inventoryData)))
			);
			
			var bytes = Encoding.UTF8.GetBytes(reqBody.ToString());
			// HttpWebRequest expects exactly ContentLength bytes to be written. This is the UTF-8
			// byte count, which can exceed the string length.
			request.ContentLength = bytes.Length;
			request.ContentType = "application/json";


			try
			{
				Console.WriteLine("Save Remote: Getting stream");
				// GetRequestStream blocks the calling thread while the connection opens, so this
				// part of Submit is synchronous.
				var stream = request.GetRequestStream();

				Console.WriteLine("Save Remote: writing data to stream");
				stream.Write(bytes, 0, bytes.Length);
				Console.WriteLine("Save Remote: Closing Stream");
				stream.Close();
				bytes = null;


				Console.WriteLine("Save Remote: Sending Data...");
				// The request is passed as state, but onResponse reads the field instead.
				request.BeginGetResponse(onResponse, request);
			}
			catch(OutOfMemoryException e)
			{
				Console.Write("Managed Memory: " +GC.GetTotalMemory(false));
				Sce.PlayStation.Core.Environment.SystemMemory.Dump();
				Console.WriteLine("Save User Inventory Remote ERROR:");
				Console.WriteLine(e.ToString());
				EventUtil.NotifyEvent(onFail, this);
			}
			catch(Exception e)
			{
				Console.WriteLine("Save User Inventory Remote ERROR:");
				Console.WriteLine(e.ToString());
				EventUtil.NotifyEvent(onFail, this);
			}

		}

		private void onResponse(IAsyncResult result)
		{
			try{
				// GetTotalMemory(true) forces a collection first, and >>20 turns bytes into
				// megabytes: 52,428,800 >> 20 = 50.
				Console.WriteLine(GC.GetTotalMemory(true)>>20); //Sometimes PSM runs out of memory; Check here to see if max memory is close to it.
				var response = request.EndGetResponse(result);
				// Only a creation returns the new object ID, so only POST has its body read. For
				// PUT the response is just closed.
				if(request.Method == "POST")
					ResponseObjectID = extractNewObjectId();
				else
					response.Close();
			}catch(Exception e)
			{
				Console.WriteLine("Load User Inventory Remote ERROR:");
				Console.WriteLine(e.ToString());
				EventUtil.NotifyEvent(onFail, this);
				// Returning here keeps onSuccess from firing after onFail.
				return;
			}
			EventUtil.NotifyEvent(onSuccess, this);
		}

		//Extract Newly created userData Ovject ID from POST /1/classes/UserData
		private string extractNewObjectId()
		{
			// Reads the whole body and parses it as JSON. The exception thrown when objectId is
			// missing lands in onResponse's catch and becomes onFail.
			var responseStream = request.GetResponse().GetResponseStream ();
			string jsonStr;
			using(var reader = new StreamReader(responseStream))
			{
				 jsonStr = reader.ReadToEnd();
			}
			var json = JsonValue.Parse(jsonStr);

			if(!json.ContainsKey("objectId"))
				throw new Exception("Newly created server object did not return objectId");

			return json["objectId"].ReadAs<string>();
		}

		protected override void disposeManaged()
		{
			onSuccess = null;
			onFail = null;
			request = null;
			base.disposeManaged ();
		}
	}
}
