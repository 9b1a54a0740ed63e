/*
 * Queues analytics events and posts them as JSON over HTTP from a background loop. TrackEvent adds
 * events from any thread to a concurrent queue. A background worker started by the static
 * constructor wakes every PROCESS_REQUESTS_FREQUENCY and, while Enabled, drains the queue one
 * request at a time, blocking until each send reports success or failure. Failed events are
 * gathered and put back on the queue after the drain, so the next poll retries them.
 * TrackingEventVO supplies each event's endpoint path and a body of the form {"dimensions":
 * {...}}.
 */
using Sce.PlayStation.Core.Environment;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Json;
using System.Net;
using System.Text;
using System.Threading;
using elsavex.Core;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.Player;
using TikiTerror.Store;
using TikiTerror.Util;
using System.Collections.Generic;

namespace TikiTerror.Tracking
{
    public static class TrackingManager
    {
        /// <summary>
        /// Milliseconds, passed to Thread.Sleep between drains.
        /// </summary>
        private const int PROCESS_REQUESTS_FREQUENCY = 10000;// 10 seconds

        //--------------------------------------
        // PROPERTIES
        //--------------------------------------

        public static bool Enabled { get; set; }

        //--------------------------------------
        // PRIVATE VARIABLES
        //--------------------------------------

        private static ConcurrentQueue<TrackingEventVO> pendingRequests = new ConcurrentQueue<TrackingEventVO>();

        //--------------------------------------
        // INITIALIZATION
        //--------------------------------------

        static TrackingManager()
        {
            // The static constructor runs on first use of TrackingManager, so polling starts with
            // the first TrackEvent call or Enabled access.
            Enabled = true;
            
            startTrackingPoll();
        }

        private static void startTrackingPoll()
        {
            BackgroundWorker pollBackgroundWorker = new BackgroundWorker();
            pollBackgroundWorker.DoWork += (sender, e) =>
            {
                // The loop never returns, so the worker runs for the life of the process. While
                // Enabled is false, events stay queued and are not sent.
                while (true)
                {
                    if (Enabled)
                    {
                        sendPendingRequests();
                    }

                    Thread.Sleep(PROCESS_REQUESTS_FREQUENCY);
                }
            };

            // DoWork can only end by throwing, so this handler runs only on an error, which it
            // rethrows.
            pollBackgroundWorker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    throw e.Error;
                }
            };

            pollBackgroundWorker.RunWorkerAsync();
        }

        private static void sendPendingRequests()
        {
            TrackingEventVO currentEvent;
            // One request object and one wait handle serve the whole drain. They are created
            // lazily on the first dequeued event, so an empty queue allocates nothing.
            SendTrackingRequest sendRequest = null;
            EventWaitHandle currentlySending = null;
            Queue<TrackingEventVO> failedRequests = null;

            while(pendingRequests.TryDequeue(out currentEvent))
            {
                if(sendRequest == null)
                {
                    currentlySending = new EventWaitHandle(false, EventResetMode.AutoReset);
                    sendRequest = new SendTrackingRequest(
                               () =>
                               {
                                   // Both callbacks capture the shared currentEvent variable. The
                                   // worker waits on the handle before dequeuing again, so when a
                                   // callback fires, the variable still holds the event that was
                                   // just submitted.
                                   currentlySending.Set();
                               }, () =>
                               {
                                   if(failedRequests == null)
                                   {
                                       failedRequests = new Queue<TrackingEventVO>();
                                   }
                                   failedRequests.Enqueue(currentEvent);
                                   currentlySending.Set();
                               });
                }

                // Clears any leftover signal before submitting, so WaitOne waits for this event's
                // own callback.
                currentlySending.Reset();
                sendRequest.Submit(currentEvent);

                // Submit may call onFail synchronously (busy request or exception while writing),
                // in which case the handle is already set and this returns at once.
                currentlySending.WaitOne();
            }

            if(sendRequest != null)
            {
                sendRequest.Dispose();
                sendRequest = null;

                currentlySending.Dispose();
                currentlySending = null;
            }

            // Failed events are re-enqueued only after the drain loop ends; re-enqueuing inside it
            // would make TryDequeue pick them up again immediately and retry in a tight loop. They
            // go to the back, behind anything added during the drain.
            while(failedRequests != null && failedRequests.Count > 0)
            {
                pendingRequests.Enqueue(failedRequests.Dequeue());
            }
        }

        public static void TrackEvent(TrackingEventVO vo)
        {
            System.Console.WriteLine("Tracking Event Enqueued: " + vo.Path);
            pendingRequests.Enqueue(vo);
        }
    }

    /// <summary>
    /// Sends a single event as an HTTP POST and reports the outcome through the onSuccess or onFail
    /// callback. The request field is non-null while a send is in flight and marks the sender as
    /// busy.
    /// </summary>
    class SendTrackingRequest : BaseDisposable
    {
        private Action onSuccess;
        private Action onFail;

        private HttpWebRequest request;

        public SendTrackingRequest(Action onSuccess, Action onFail)
        {
            this.onSuccess = onSuccess;
            this.onFail = onFail;
        }

        public void Submit(TrackingEventVO vo)
        {
            // A second Submit during an in-flight send is failed rather than queued, so the
            // caller's failure path re-enqueues it.
            if (request != null)
            {
                System.Console.WriteLine("WARNING: Tracking call discarded, httpRequest busy");
                onFail();
                return;
            }
            Uri url = new Uri(vo.Path);
            request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            ServicePath.AddParseHeaders(request.Headers);

            // ContentLength is the UTF-8 byte count, not the character count; for example, "é" is
            // one character but two bytes.
            byte[] requestDataBytes = Encoding.UTF8.GetBytes(vo.JSON.ToString());
            request.ContentLength = requestDataBytes.Length;
            request.ContentType = "application/json";


            try
            {
                Stream stream = request.GetRequestStream();
                stream.Write(requestDataBytes, 0, requestDataBytes.Length);
                stream.Close();

                // Returns immediately; onResponse runs later on a thread-pool thread and fires
                // exactly one of the callbacks.
                request.BeginGetResponse(onResponse, request);
            }
            catch (OutOfMemoryException e)
            {
                Console.Write("Managed Memory: " + GC.GetTotalMemory(false));
                Sce.PlayStation.Core.Environment.SystemMemory.Dump();

                Console.WriteLine("SendTrackingRequeste ERROR:");
                Console.WriteLine(e.ToString());

                // Clears the busy marker so the next Submit is not rejected.
                reset();
                onFail();
            }
            catch (Exception e)
            {
                Console.WriteLine("SendTrackingRequest ERROR:");
                Console.WriteLine(e.ToString());

                reset();
                onFail();
            }
        }

        private void reset()
        {
            request = null;
        }

        private void onResponse(IAsyncResult result)
        {
            try
            {
                // EndGetResponse throws a WebException for error HTTP statuses, so a 4xx or 5xx
                // reply takes the failure path and the event is retried. Closing releases the
                // connection.
                request.EndGetResponse(result).Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("SendTrackingRequest ERROR:");
                Console.WriteLine(e.ToString());

                // Reset happens before the callback because the callback wakes the waiting worker,
                // which may call Submit at once; with request still set, that call would be
                // rejected as busy.
                reset();
                onFail();

                return;
            }

            // Same ordering as the failure path: the busy marker is cleared before the worker is
            // released.
            reset();
            onSuccess();
        }

        private void dumpResponse()
        {
            Stream dataStream = request.GetResponse().GetResponseStream();

            string responseFromServer;
            using (StreamReader reader = new StreamReader(dataStream))
            {
                responseFromServer = reader.ReadToEnd();
            }

            Console.WriteLine("RESPONSE");
            Console.WriteLine(responseFromServer);
        }

        /// <summary>
        /// Drops the callbacks and the request reference so nothing is invoked after disposal.
        /// </summary>
        protected override void disposeManaged()
        {
            onSuccess = null;
            onFail = null;

            reset();

            base.disposeManaged();
        }
    }

    /// <summary>
    /// An immutable event: the endpoint path plus a JSON body. The static factory methods build one
    /// event type each, sending enum values by their member names.
    /// </summary>
    public class TrackingEventVO
    {
        public static TrackingEventVO CreateAppOpenEvent()
        {
            return new TrackingEventVO(ServicePath.APP_OPEN, new JsonObject());
        }

        public static TrackingEventVO CreateItemStoreOpenEvent(StoreCategory targetCategory)
        {
            return new TrackingEventVO(ServicePath.ITEM_STORE_OPEN,
                                new JsonObject(new KeyValuePair<string, JsonValue>[]
                                    {
                                        new KeyValuePair<string, JsonValue>("targetCategory",
                                                                            new JsonPrimitive(Enum.GetName(typeof(StoreCategory), targetCategory))),
                                    }));
        }

        public static TrackingEventVO CreateItemStorePurchaseEvent(StoreCategory itemCategory, string itemName, uint itemId)
        {
            return new TrackingEventVO(ServicePath.ITEM_STORE_PURCHASE,
                                new JsonObject(new KeyValuePair<string, JsonValue>[]
                                    {
                                        new KeyValuePair<string, JsonValue>("itemCategory",
                                                                            new JsonPrimitive(Enum.GetName(typeof(StoreCategory), itemCategory))),
                                        new KeyValuePair<string, JsonValue>("itemName",
                                                                            new JsonPrimitive(itemName)),
                                        new KeyValuePair<string, JsonValue>("itemId",
                                                                            new JsonPrimitive(itemId)),
                                    }));
        }

        public static TrackingEventVO CreateJewelStoreOpenEvent()
        {
            return new TrackingEventVO(ServicePath.JEWEL_STORE_OPEN, new JsonObject());
        }

        public static TrackingEventVO CreateJewelStorePurchaseEvent(string productId, string productName)
        {
            return new TrackingEventVO(ServicePath.JEWEL_STORE_PURCHASE,
                                new JsonObject(new KeyValuePair<string, JsonValue>[]
                                    {
                                        new KeyValuePair<string, JsonValue>("productId",
                                                                            new JsonPrimitive(productId)),
                                        new KeyValuePair<string, JsonValue>("productName",
                                                                            new JsonPrimitive(productName)),
                                    }));
        }

        public static TrackingEventVO CreatePromoEvent(PromoOrigin origin, PromoTarget destination)
        {
            return new TrackingEventVO(ServicePath.PROMO_FOLLOW,
                                new JsonObject(new KeyValuePair<string, JsonValue>[] 
                                    {
                                        new KeyValuePair<string, JsonValue>("promoOrigin",
                                                                            new JsonPrimitive(Enum.GetName(typeof(PromoOrigin), origin))),
                                        new KeyValuePair<string, JsonValue>("promoDestination",
                                                                            new JsonPrimitive(Enum.GetName(typeof(PromoTarget), destination)))
                                    }));
        }

        public static TrackingEventVO CreateGameSessionCompleteEvent(PlayerDeathCause deathCause, int jewelsCollected, int tikiTokensCollected, uint distanceRun)
        {
            // Jewel count and distance are passed through MathUtil.RoundToNearest with steps of 50
            // and 1000 before being sent; the death cause and token count are sent as given.
            jewelsCollected = (int)MathUtil.RoundToNearest(jewelsCollected, 50);
            distanceRun = (uint)MathUtil.RoundToNearest(distanceRun, 1000);

            return new TrackingEventVO(ServicePath.GAME_SESSION_COMPLETE,
                                new JsonObject(new KeyValuePair<string, JsonValue>[] 
                                    {
                                        new KeyValuePair<string, JsonValue>("playerDeathCause",
                                                                            new JsonPrimitive(Enum.GetName(typeof(PlayerDeathCause), deathCause))),
                                        new KeyValuePair<string, JsonValue>("jewelsCollected",
                                                                            new JsonPrimitive(jewelsCollected)),
                                        new KeyValuePair<string, JsonValue>("tikiTokensCollected",
                                                                            new JsonPrimitive(tikiTokensCollected)),
                                        new KeyValuePair<string, JsonValue>("distanceRun",
                                                                            new JsonPrimitive(distanceRun))
                                    }));
        }

        //--------------------------------------
        // PROPERTIES
        //--------------------------------------

        public JsonObject JSON
        {
            get;
            private set;
        }

        public string Path
        {
            get;
            private set;
        }

        /// <summary>
        /// Private, so events come only from the factories. The given fields are nested under a
        /// single "dimensions" key, for example
        /// {"dimensions":{"productId":"...","productName":"..."}}.
        /// </summary>
        private TrackingEventVO(string path, JsonObject dimensions)
        {
            Path = path;
            JSON = new JsonObject(new KeyValuePair<string, JsonValue>("dimensions", dimensions));
        }
    }
}
