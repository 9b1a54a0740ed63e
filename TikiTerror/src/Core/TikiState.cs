/*
 * Holds game-wide state through a lazily created singleton: four flags that raise PropertyChanged
 * only when their value changes, and a TikiDispatcher for game events. Disposing the instance
 * disposes the dispatcher and clears the singleton. The next Instance access then builds a fresh
 * state with a new dispatcher, and handlers attached to the old dispatcher stay with the old one.
 * It also shows the out-of-disk-space error dialog.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using System.Threading;

using elsavex.Core;
using elsavex.HighLevel.UI.Control;
using elsavex.Util;

using TikiTerror.Level;
using TikiTerror.Config;
using TikiTerror.Level.Entity;
using TikiTerror.Level.Entity.Tutorial;
using TikiTerror.UI;

namespace TikiTerror.Core
{
    public class TikiState : BaseDisposable, INotifyPropertyChanged
    {
        private static TikiState instance;

        #region Booleans
        private bool lavaIsClose;
        private bool isPlayerInTunnel;
        private bool isPlayerBoosting;
        private bool isJewelMultiplierEnabled;
        #endregion

        #region Setup
        public static TikiState Instance
        {
            get
            {
                // Creates the state on first access, and again after disposal, since
                // disposeManaged sets the field back to null.
                if (instance == null)
                {
                    instance = new TikiState();
                }

                return TikiState.instance;
            }
        }

        public TikiDispatcher Dispatcher { get; private set; }
        #endregion

        #region Getters, Setters
        public bool LavaIsClose
        {
            get { return lavaIsClose; }
            set { SetField(ref lavaIsClose, value, "LavaIsClose"); }
        }

        public bool IsPlayerInTunnel
        {
            get { return isPlayerInTunnel; }
            set { SetField(ref isPlayerInTunnel, value, "IsPlayerInTunnel"); }
        }

        public bool IsPlayerBoosting
        {
            get { return isPlayerBoosting; }
            set { SetField(ref isPlayerBoosting, value, "IsPlayerBoosting"); }
        }

        public bool IsJewelMultiplierEnabled
        {
            get { return isJewelMultiplierEnabled; }
            set { SetField(ref isJewelMultiplierEnabled, value, "IsJewelMultiplierEnabled"); }
        }
        #endregion

        #region Constructor, Destructor
        private TikiState()
        {
            this.Dispatcher = new TikiDispatcher();
        }

        protected override void disposeManaged()
        {
            if (Dispatcher != null)
            {
                Dispatcher.Dispose();
                Dispatcher = null;
            }

            instance = null;

            base.disposeManaged();
        }
        #endregion

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With equal values under the type's default comparer, returns false and raises nothing.
        /// Otherwise it stores the value and raises PropertyChanged with the given name, so setting
        /// LavaIsClose to true twice raises one event.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;

            this.OnPropertyChanged(propertyName);
            
            return true;
        }

        public void ShowOutOfDiskSpaceError()
        {
            // Hands showNoDiskSpaceErrorDialog to a DelayFramesExecutor with a count of 1 instead
            // of calling it here. On the main thread the call then returns; on any other thread
            // the caller is parked below.
            new DelayFramesExecutor(1, showNoDiskSpaceErrorDialog).Start();
            if (TikiTerrorCore.MainThreadID != Thread.CurrentThread.ManagedThreadId)
            {
                // Re-sleeps if Sleep(int.MaxValue) ever returns, so a non-main thread never leaves
                // this method.
                while (true)
                {
                    System.Threading.Thread.Sleep(int.MaxValue);
                }
            }
        }

        private void showNoDiskSpaceErrorDialog()
        {
            NoInternetDialog dialog = new NoInternetDialog();
            dialog.SetErrorPopup(NoInternetDialog.ErrorID.NoDiskSpaceError);
            // The dialog disposes itself once hidden, through the local captured by the lambda.
            dialog.Hidden += (object sender, DialogEventArgs e) => { dialog.Dispose(); };
            dialog.Show();
        }
    }

    #region Event Dispatcher
    /// <summary>
    /// Game-level event hub reached through TikiState.Instance.Dispatcher; each Dispatch method
    /// raises its event through EventUtil.NotifyEvent with the caller's sender.
    /// </summary>
    public class TikiDispatcher : BaseDisposable
    {
        public event EventHandler<GameEndedEventArgs> OnGameEnded;
        public event EventHandler OnNewGameStarted;
        public event EventHandler OnVolcanoRocksTriggered;
        public event EventHandler<TutorialTriggeredEventArgs> OnTutorialTriggered;

        /// <summary>
        /// Internal, so only code in this assembly, such as TikiState, can create one.
        /// </summary>
        internal TikiDispatcher() { }

        #region Dispatch
        public void DispatchNewGameStarted(object sender)
        {
            EventUtil.NotifyEvent(OnNewGameStarted, sender);
        }

        public void DispatchGameEnded(object sender, GameEndedEventArgs args)
        {
            EventUtil.NotifyEvent(OnGameEnded, sender, args);
        }

        public void DispatchVolcanoRocksTriggeredEvent(object sender)
        {
            EventUtil.NotifyEvent(OnVolcanoRocksTriggered, sender);
        }

        public void DispatchTutorialTriggeredEvent(TutorialLesson lesson, object sender)
        {
            EventUtil.NotifyEvent(OnTutorialTriggered, sender, new TutorialTriggeredEventArgs(lesson));
        }
        #endregion

        protected override void disposeManaged()
        {

            // Only these two events are cleared on disposal; OnGameEnded and OnNewGameStarted keep
            // their handlers.
            OnVolcanoRocksTriggered = null;
            OnTutorialTriggered = null;

            base.disposeManaged();
        }
    }
    #endregion

    #region Event Args
    public class GameEndedEventArgs : EventArgs
    {
        /// <summary>
        /// Fixed by the constructor; the setter is private.
        /// </summary>
        public bool UserQuit { get; private set; }

        public GameEndedEventArgs(bool userQuit)
        {
            this.UserQuit = userQuit;
        }
    }

    #endregion

}
