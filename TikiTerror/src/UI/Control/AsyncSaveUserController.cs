/*
 * Runs AppManager.UserController.SaveUser on a background task and reports completion on the
 * per-frame update, optionally behind a loader dialog. Save sets isSaving, hooks
 * StaticUpdateDispatch, shows the dialog, and starts a task that holds a shared lock until the
 * save callback clears isSaving. Each frame checks isSaving. With a dialog, it hides the dialog
 * once the dialog has been shown, and the dialog's Hidden event then fires the completion action.
 * Without a dialog, the update handler calls the completion action itself. Dispose requested
 * during a save is deferred until completion.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System;
using System.Threading;
using System.Threading.Tasks;
using TikiTerror.Config;
using TikiTerror.Core;
using TikiTerror.User;
using TikiTerror.Util;

namespace TikiTerror.UI.Control
{
    /**
     * Encapsulates async save user behavior. 
     * Will call SaveUser and report back while doing so.
     * Initialze with a flag to decide if it should include a dialog.
     */
    public class AsyncSaveUserController : elsavex.Core.BaseDisposable
    {
        private GenericLoaderDialog UI;
        private bool disposePending;

        private Action onComplete;
        private bool uiShown;

        public bool isSaving
        {
            get;
            private set;
        }

        public AsyncSaveUserController()
            : this(true)
        {

        }

        /// <summary>
        /// With useUI false no dialog exists, so Save must be given an onComplete action, as the
        /// assert in Save requires.
        /// </summary>
        public AsyncSaveUserController(bool useUI)
            : base()
        {
            if (useUI)
            {
                UI = new GenericLoaderDialog();
                UI.Shown += HandleUIShown;
                UI.Hidden += HandleUIHidden;
            }
        }

        public void Save()
        {
            Save(null);
        }

        /// <summary>
        /// Static, so saves from every controller instance run one at a time on their background
        /// threads.
        /// </summary>
        private static Object syncObj = new Object();

        public void Save(Action onComplete)
        {
            // A duplicate call returns without storing its onComplete, so that action is never
            // invoked.
            if (this.isSaving)
            {
                //It's already saving. Do not start a new request. 
                return;
            }

            Common.Assert(onComplete != null || UI != null, "If you're going to save you either need to be listening" +
                " for complete or use the UI");

            this.onComplete = onComplete;
            this.isSaving = true;
            StaticUpdateDispatch.OnUpdate += HandleStaticUpdateDispatchOnUpdate;

            if (UI != null)
            {
                UI.Show();
            }

            //We don't want to block the UI thread when saving
            Task.Factory.StartNew(() =>
            {
                lock (syncObj)
                {
                    EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

                    AppManager.UserController.SaveUser(
                        delegate(SaveUserInventoryResult saveResult)
                        {
                            //Once we get a result we stop blocking the thread.
                            isSaving = false;
                            waitHandle.Set();
                        });

                    // The callback may already have run inside SaveUser and cleared isSaving, in
                    // which case no wait is needed. If it fires after this check, the auto-reset
                    // handle stays signaled and WaitOne returns at once.
                    if (isSaving)
                    {
                        waitHandle.WaitOne();
                    }
                    waitHandle.Dispose();
                }
            });
        }

        private void HandleStaticUpdateDispatchOnUpdate(object sender, EventArgs e)
        {
            // Hiding waits for the Shown event, so a save that finishes before the dialog appears
            // still gets a full show and hide before completion.
            if (!isSaving && UI != null)
            {
                if(uiShown)
                {
                    UI.Hide();

                    StaticUpdateDispatch.OnUpdate -= HandleStaticUpdateDispatchOnUpdate;
                    uiShown = false;
                }
            }
            else if(!isSaving)
            {
                // In the no-dialog branch the handler stays subscribed until disposal; onComplete
                // is nulled after its first call, so later frames do not repeat it.
                callComplete();
            }
        }

        private void callComplete()
        {
            if(onComplete != null)
            {
                onComplete();
                onComplete = null;
            }

            // Completes a Dispose call that arrived while the save was still running.
            if(disposePending)
            {
                Dispose();
            }
        }

        private void HandleUIShown(object sender, EventArgs e)
        {
            uiShown = true;
        }

        private void HandleUIHidden(object sender, Sce.PlayStation.HighLevel.UI.DialogEventArgs e)
        {
            callComplete();
        }

        public override void Dispose()
        {
            // Disposing mid-save would unhook the update handler and dialog before the save
            // finishes, so it is flagged and performed by callComplete instead.
            if(isSaving)
            {
                disposePending = true;
            }
            else
            {
                disposePending = false;
                base.Dispose();
            }
        }

        protected override void disposeManaged()
        {
            onComplete = null;
            StaticUpdateDispatch.OnUpdate -= HandleStaticUpdateDispatchOnUpdate;
            base.disposeManaged();
        }

        /// <summary>
        /// Unhooks the dialog events before disposing the dialog so no Shown or Hidden callback
        /// reaches this controller afterwards.
        /// </summary>
        protected override void disposeUnManaged()
        {
            if(UI != null)
            {
                UI.Hidden -= HandleUIHidden;
                UI.Shown -= HandleUIShown;
                UI.Dispose();
            }

            base.disposeUnManaged();
        }
    }
}
