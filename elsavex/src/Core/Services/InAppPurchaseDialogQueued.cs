/*
 * Runs requests to one in-app purchase dialog one after another. Each call is queued as an action,
 * and Update, which must be polled, starts the next one only once the dialog is no longer running.
 * A callback passed to NotifyWhenResponse sits in the same queue, so it runs only after every
 * request queued before it has finished.
 */
using System;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.Core.Environment;
using System.Collections.Generic;


namespace elsavex.Core.Services
{
	public class InAppPurchaseDialogQueued : BaseDisposable
	{		
		public InAppPurchaseDialog Instance { get; private set; }
		
		Queue<Action> queue;
		bool isDialogResponsePending;
		
		public InAppPurchaseDialogQueued() {
			queue = new Queue<Action>();
			Instance = new InAppPurchaseDialog();
		}

		public void GetProductInfo(string[] labels) {
			queue.Enqueue(()=>Instance.GetProductInfo(labels));
		}

		public void GetTicketInfo(){
			queue.Enqueue(Instance.GetTicketInfo);
		}

		public void Purchase(string label) {
			queue.Enqueue(()=>Instance.Purchase(label));
		}

		public void Consume(string label) {
			queue.Enqueue(()=>Instance.Consume(label));
		}

		public void NotifyWhenResponse(Action callback) {
			queue.Enqueue(callback);
		}

		public void AbortAll() {
			queue.Clear();
			Instance.Abort();
		}

		/// <summary>
		/// Loops until the dialog is running, the queue is empty or the object is disposed, so
		/// several queued callbacks can drain in one call.
		/// </summary>
		public void Update() {
			while(true) {
				if (IsDisposed) {
					break;
				}
				
				if (Instance.State == CommonDialogState.Running) {
					break;
				}
				
				if (isDialogResponsePending) {
					handleResponse();
				}
				
				if (queue.Count <= 0) {
					break;
				}
				
				executeAction(queue.Dequeue());
			}
		}

		void executeAction(Action action) {
			isDialogResponsePending = true;
			action();
		}

		void handleResponse() {
			isDialogResponsePending = false;
		}

		protected override void disposeManaged ()
		{
			queue.Clear();
			queue = null;
			
			base.disposeManaged ();
		}

		protected override void disposeUnManaged ()
		{
			Instance.Dispose();
			Instance = null;
			
			base.disposeUnManaged ();
		}
	}
}
