/*
 * Fetches one user's inventory record with an asynchronous GET and reports the outcome through
 * OnSuccess or OnFail. Callers read the Result properties inside the OnSuccess handler. An
 * instance handles a single request: once request is set, further calls do nothing until disposal
 * clears it. Disposal also drops the event subscribers, which releases any closures that reference
 * this object.
 */
using System;
using System.Net;
using System.Json;
using TikiTerror.Config;
using elsavex.Util;
using elsavex.Core;

namespace TikiTerror.User.Net
{
	public partial class LoadUserInventoryRemote : BaseDisposable
	{
		/// <summary>
		/// The result of the request. Set before OnSuccess is fired.
		/// </summary>
		public byte[] ResultData { get; private set; }
		public DateTime ResultDataTimestampUtc { get; private set; }
		public string ResultObjectId;
		
		public event EventHandler OnSuccess;
		public event EventHandler OnFail;

		private HttpWebRequest request;
		public LoadUserInventoryRemote () { }

		public void Request(string userId)
		{
			// Guards against a second request while one is held, because a second call would
			// overwrite the field.
			if(request != null)
				return;

			// The where filter matches the userId field, and limit=1 asks the server for at most
			// one matching record.
			string targetURI = ServicePath.LOAD_USER_INVENTORY + "?where={\"userId\":\"" + userId + "\"}&limit=1";
			var reqUri = new Uri(targetURI);

			request = (HttpWebRequest)WebRequest.Create(reqUri);
			request.Method = "GET";
			request.AllowWriteStreamBuffering = false;

			ServicePath.AddParseHeaders(request.Headers);

			try{
				// Only exceptions thrown while starting the request are caught here. They go
				// straight to OnFail, so a subscriber can be called on the caller's thread.
				request.BeginGetResponse(onResponse, request);
				Console.WriteLine("LoaderUserInventoryRemote Started");
			}catch(Exception e)
			{
				Console.WriteLine("Load User Inventory Remote ERROR:");
				Console.WriteLine(e.ToString());
				EventUtil.NotifyEvent(OnFail, this);
			}			
		}

		/// <summary>
		/// Nulling ResultData here means callers must copy what they need before calling Dispose.
		/// </summary>
		protected override void disposeManaged()
		{
			request = null;
			ResultData = null;
			OnSuccess = null;
			OnFail = null;
			base.disposeManaged ();
		}
		
		protected override void disposeUnManaged()
		{
			base.disposeUnManaged ();
		}
	}
}
