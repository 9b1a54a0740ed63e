/*
 * Fetches the newest game config record from a remote service with an asynchronous GET and reports
 * the outcome through OnSuccess, OnFail and ResultData.
 */
using elsavex.Core;
using System;
using System.IO;
using System.Net;
using elsavex.Util;

namespace TikiTerror.Config.Net
{
	public partial class LoadGameConfigRemote : BaseDisposable
	{
		public event EventHandler OnSuccess, OnFail;

		public byte[] ResultData { get; private set; }

		private HttpWebRequest request;
		
		public LoadGameConfigRemote ()
		{
			
		}

		public void Request ()
		{
			// Only the first call sends; later calls return until disposal clears the request.
			if (request != null)
				return;

			// The query asks for records sorted newest first and for only one of them.
			string strUrl = ServicePath.LOAD_GAME_CONFIG + "?order=-createdAt&limit=1";
			Uri url = new Uri (strUrl);
			request = (HttpWebRequest)WebRequest.Create (url);
			request.Method = "GET";
			request.AllowWriteStreamBuffering = false;
			ServicePath.AddParseHeaders (request.Headers);

			try 
			{
				request.BeginGetResponse (new AsyncCallback (onResponse), request);
			} 
			catch(Exception e)
			{
				Console.WriteLine ("Load game config remote ERROR:");
				Console.WriteLine (e.ToString());

				EventUtil.NotifyEvent (OnFail, this);
			}
		}

		protected override void disposeManaged () 
		{
			request = null;
			ResultData = null;

			OnSuccess = null;
			OnFail = null;

			base.disposeManaged ();
		}

		protected override void disposeUnManaged () 
		{
			base.disposeUnManaged ();
		}
	}
}
