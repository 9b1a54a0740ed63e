/*
 * Runs one play session as a view that connects a GameSpriteScene and its GameUIScene to input,
 * player events, dialogs and user stats. Play-in triggers the session start once, and a scheduled
 * callback calls startGame; from then on the per-frame update buffers inputs, accumulates distance
 * and drives the lava warning. Player death stops the game, then after a delay either offers an
 * extra life, which restarts via startGame(false), or ends the session. Ending replays queued
 * achievements before moving to the next view. Pause, tutorial and extra-life dialogs pause and
 * resume the scene scheduler, and every handler added to shared managers is removed in PlayOut or
 * disposeManaged.
 */
using System;
using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

using elsavex.Audio;
using elsavex.View;
using elsavex.HighLevel;
using elsavex.HighLevel.Input;
using elsavex.Util;

using TikiTerror.Achievement;
using TikiTerror.Audio;
using TikiTerror.Config;
using TikiTerror.Core;
using TikiTerror.Level.Entity.Tutorial;
using TikiTerror.Player;
using TikiTerror.Powerup;
using TikiTerror.SpriteScene;
using TikiTerror.Store;
using TikiTerror.Tracking;
using TikiTerror.UI;
using TikiTerror.UI.Base;
using TikiTerror.UI.Control;
using TikiTerror.User;

namespace TikiTerror.View
{
    public class GameView : BaseView
    {

        #region Properties
        public UserVO UserData { get; set; }
        public GameSessionVO SessionData { get; set; }
        #endregion

        /// <summary>
        /// Each dialog field is non-null only while its dialog exists; the show methods return
        /// early when the field is already set, so there is at most one of each.
        /// </summary>
        private PauseGameDialog pauseDialog;
		private ExtraLivesDialog extraLivesDialog;
		private AchievementEarnedDialog achievementEarnedDialog;
		private TutorialDialog currentTutorialDialog;
        
        /// <summary>
        /// These casts hold because the constructor passes a GameSpriteScene and a new GameUIScene
        /// to the base view.
        /// </summary>
        public GameUIScene GameUI { get { return (GameUIScene)UI; } }
        public GameSpriteScene GameScene { get { return (GameSpriteScene)SpriteScene; } }
        
        /// <summary>
        /// Stopwatch time in milliseconds of the most recent jump, glide or slide input, used by
        /// handleThresholdInput to decide how long to keep retrying it.
        /// </summary>
        private long inputTimeStamp;
        /// <summary>
        /// At most one of these three flags is true: each input setter clears the other two.
        /// </summary>
        private bool shouldAttemptJump;
        private bool shouldAttemptGlide;
        private bool shouldAttemptSlide;
        /// <summary>
        /// Retry window in milliseconds, reloaded from gameplay config whenever input handling is
        /// added.
        /// </summary>
        private int minimumInputThreshold;
        
        /// <summary>
        /// Player X at view creation; distance is measured from here, so a respawn further along
        /// keeps counting from the original start.
        /// </summary>
        private float playerStartX;
        
        /// <summary>
        /// True between startGame and stopGame; tells a later play-in whether input must be
        /// re-added.
        /// </summary>
        private bool gameStarted;
				
		/// <summary>
		/// Achievements completed during this session, shown one by one at game over; set to null
		/// when tracking ends.
		/// </summary>
		private Queue<AchievementVO> sessionAchievements;

		// vo for promo "HOT DEAL"
		private PromoConfigVO promoConfig;

        /// <summary>
        /// The UI scene is built from the session's slotted powerups, and the user comes from
        /// AppManager.User, not from the session.
        /// </summary>
        public GameView(GameSessionVO sesssionData, GameSpriteScene gameScene)
            : base
            (
                gameScene, 
                new GameUIScene(sesssionData.SlottedPowerups)
            )
        {
            SessionData = sesssionData;
            UserData = AppManager.User;

            init();
        }

        private void init()
        {
		    // create vo for promo "HOT DEAL"
		    if (PromoConfigLookup.IsPromoEnabled)
		    {
				promoConfig = PromoConfigLookup.GetPromoConfigVO();
		    }
            
            // Subscriptions are made before PrepLevel so the scene and player handlers are in
            // place before the level is prepared.
            initUI();
            
            addSystemEvents();                     
            addPlayerEvents();
            addTutorialEvents();
			initSessionAchievementTracking();
            
            // Read before PrepLevel and before any movement, so it records the player's position
            // at construction.
            playerStartX = GameScene.Player.WorldPosition.X;
            
            // The one-shot init handler is added first, so on the first play-in it runs before
            // HandleOnPlayInComplete; gameStarted is still false at that point, which makes the
            // second handler do nothing.
            OnPlayInComplete += HandleOnPlayInComplete_Init;
            OnPlayInComplete += HandleOnPlayInComplete;
            
            GameScene.PrepLevel(SessionData.TutorialActive);
            
            // Powerup buttons stay disabled until startGame, or until the Powerup tutorial lesson
            // enables them.
            GameUI.PowerupBtnsEnabled = false;
        }

        /// <summary>
        /// wait to show the Game screen until play in, because we need all the GA2D gear
        /// to be ready for display first.
        /// </summary>
        protected override void doPlayIn()
        {            
            // The game scene UI is shown before the base play-in starts, so it is already visible
            // when the view animates in.
            GameScene.ShowGameSceneUI();
            base.doPlayIn();
        }

        private void addSound()
        {
            // Registers the high-score clip on the SFX channel with a count of 1; removeSound
            // takes the same path and count.
            SoundChannel sfxSoundChannel = TikiSoundChannel.SFX.Get();
            sfxSoundChannel.AddSound("/Application/assets/audio/TTHISCORE.wav", 1);
        }

        private void removeSound()
        {
            SoundChannel sfxSoundChannel = TikiSoundChannel.SFX.Get();
            sfxSoundChannel.RemoveSound("/Application/assets/audio/TTHISCORE.wav", 1);
        }

        private void addSystemEvents()
        {
            // SystemEvents is static, so these handlers keep this view reachable until
            // removeSystemEvents runs in disposeManaged.
            SystemEvents.OnRestored += HandleSystemEventsOnRestored;
            SystemEvents.OnMinimized += HandleSystemEventsOnMinimized;
        }

        void HandleSystemEventsOnRestored (object sender, RestoredEventArgs e)
        {
            Console.WriteLine("Restored");
            // Returning from the background always pauses and opens the pause dialog; pauseGame
            // ignores the call if already paused.
            pauseGame();
        }
        
        void HandleSystemEventsOnMinimized (object sender, MinimizedEventArgs e)
        {
        }
        
        private void removeSystemEvents()
        {
            SystemEvents.OnRestored -= HandleSystemEventsOnRestored;
            SystemEvents.OnMinimized -= HandleSystemEventsOnMinimized ;
        }

        private void addTutorialEvents()
        {
			TikiState.Instance.Dispatcher.OnTutorialTriggered += HandleTikiStateInstanceDispatcherOnTutorialTriggered;
        }

        private void removeTutorialEvents()
        {
            TikiState.Instance.Dispatcher.OnTutorialTriggered -= HandleTikiStateInstanceDispatcherOnTutorialTriggered;
        }

        /// <summary>
        /// Shows the lesson dialog, which also pauses the scene. The Powerup lesson is the point
        /// where powerup buttons become usable during a tutorial run.
        /// </summary>
        void HandleTikiStateInstanceDispatcherOnTutorialTriggered (object sender, TutorialTriggeredEventArgs e)
        {
            showTutorial(e.Lesson);
            
            if (e.Lesson == TutorialLesson.Powerup)
            {
                GameUI.PowerupBtnsEnabled = true;   
            }
            
            // A glide in progress is switched to a jump when a lesson appears.
            if(GameScene.Player.IsGliding)
            {
                GameScene.Player.StartJump();
            }
        }
        
        private void showTutorial(TutorialLesson lesson)
        {
            // The dialog is kept in a field so its Hidden handler can dispose it and so
            // disposeManaged can clean it up if the view goes first.
            currentTutorialDialog = TutorialDialogFactory.GetDialogByTutorialLesson(lesson);
            currentTutorialDialog.Hidden += HandleCurrentTutorialDialogHidden;
            // The scene scheduler and actions are paused before showing, and they are resumed only
            // when this dialog's Hidden fires.
            GameScene.PauseSchedulerAndActionsRecursive();
            currentTutorialDialog.Show();
        }

        void HandleCurrentTutorialDialogHidden (object sender, DialogEventArgs e)
        {
            // Unsubscribes before disposing so the disposed dialog keeps no reference back to this
            // view.
            currentTutorialDialog.Hidden -= HandleCurrentTutorialDialogHidden;
			Common.DisposeAndNullify(ref currentTutorialDialog);
            GameScene.ResumeSchedulerAndActionsRecursive();
        }

        void HandleOnPlayInComplete (object sender, EventArgs e)
        {
            // Only re-adds input when play-in completes on an already running game; the first
            // play-in starts input through startGame instead.
            if(gameStarted)
            {
                addInputHandling();   
            }
        }

        void HandleOnPlayInComplete_Init (object sender, EventArgs e)
        {
            // Removes itself so the session start (dispatch, stat logging, scheduling) happens on
            // the first play-in only.
            OnPlayInComplete -= HandleOnPlayInComplete_Init;
            
            //START THE GAME
            TikiState.Instance.Dispatcher.DispatchNewGameStarted(this);
            UserData.Stats.LogPlayWithClothing(UserData.Inventory.PlayerData.MaskID, UserData.Inventory.PlayerData.OutfitID);
			UserData.Stats.LogNewRoundStarted();
            // Delays the real start; the scheduled callback unschedules itself on its first call,
            // so startGame(true) runs once.
            GameScene.ScheduleInterval(startGameNextUpdate, 3, 2);
        }

        private void startGameNextUpdate(float dt)
        {
            GameScene.Unschedule(startGameNextUpdate);
            startGame(true);
        }

        /// <summary>
        /// Subscribes to the singleton touch and gamepad managers and enables them;
        /// removeInputHandling undoes exactly these steps.
        /// </summary>
        private void addInputHandling()
        {
            TouchManager touchManager = TouchManager.Instance;
            touchManager.OnTapDown += OnPlayerTapDown;
            touchManager.OnTapUp += OnPlayerTapUp;
            touchManager.OnSwipe += OnPlayerSwipe;
            
            GamePadManager gamePadManager = GamePadManager.Instance;
            gamePadManager.OnButtonDown += OnPlayerButtonDown;
            gamePadManager.OnButtonUp += OnPlayerButtonUp;
            
            // Clears any jump left pending from before, but leaves glide and slide flags as they
            // were.
            shouldAttemptJump = false;
            minimumInputThreshold = GameplayConfigLookup.GetInputThreshold();
            
            //INPUT
            touchManager.Enabled = true;
            gamePadManager.Enabled = true;
        }        
        
        private void removeInputHandling()
        {
            TouchManager touchManager = TouchManager.Instance;
            touchManager.OnTapDown -= OnPlayerTapDown;
            touchManager.OnTapUp -= OnPlayerTapUp;
            touchManager.OnSwipe -= OnPlayerSwipe;
            
            GamePadManager gamePadManager = GamePadManager.Instance;
            gamePadManager.OnButtonDown -= OnPlayerButtonDown;
            gamePadManager.OnButtonUp -= OnPlayerButtonUp;
            
            //INPUT
            touchManager.Enabled = false;
            gamePadManager.Enabled = false;
        }
        
        private void initUI()
        {
            // Powerup presses and the pause button reach the view only through these two UI
            // events.
            GameUI.OnPowerupActivated += handleGameUIOnPowerupActivated;
            GameUI.OnPauseGame += handleGameUIOnPauseGame;
        }
		
		private void initSessionAchievementTracking()
		{
			// A fresh queue per view, so only achievements completed while this view is tracking
			// are shown at its game over.
			sessionAchievements = new Queue<AchievementVO>();
			AchievementManager.Dispatcher.OnCompleteAchievement += HandleAchievementManagerDispatcherOnCompleteAchievement;
		}
		
		private void endSessionAchievementTracking()
		{
			sessionAchievements = null;
			AchievementManager.Dispatcher.OnCompleteAchievement -= HandleAchievementManagerDispatcherOnCompleteAchievement;
		}

		void HandleAchievementManagerDispatcherOnCompleteAchievement (object sender, CompleteAchievementEventArgs e)
		{
			// Only queues the achievement; nothing is shown until gameOver drains the queue.
			sessionAchievements.Enqueue(e.Achievement);
		}

        private void handleGameUIOnPowerupActivated (object sender, PowerupEventArgs e)
        {
            PowerupType pType = e.PowerupType;
            
            // The powerup is taken from inventory only when the scene reports success through this
            // callback.
            Action<bool> callback = delegate(bool result)
            {
                if(result) consumePowerup(pType);
            };
            
            // Buttons are disabled before executing so a second powerup can't start while one is
            // running; consumePowerup re-enables them when the player next lands.
            GameUI.PowerupBtnsEnabled = false;
            
            // Only HandOfGod and UFO are executed here; any other type runs no powerup.
            switch(e.PowerupType)
            {
                case PowerupType.HandOfGod:
                    GameScene.ExecuteHandOfGodPowerup(callback);
                break;
                case PowerupType.UFO:
                    GameScene.ExecuteUfoPowerup(callback);
                break;
            }
        }

        private void consumePowerup(PowerupType type)
        {
            UserData.Stats.LogPowerupUse(type);
            // Decrements the count for this type in the user's inventory, and the UI buttons are
            // refreshed afterwards to show the new count.
            UserData.Inventory.PowerupInventory[type]--;
            // One-shot landing handler; it removes itself when it fires, and removePlayerEvents
            // also removes it in case the view is disposed first.
            GameScene.Player.OnPlayerHitGround += HandleGameScenePlayerHitGroundAfterPowerup;
            GameUI.UpdatePowerupButtons();
        }
         
        private void HandleGameScenePlayerHitGroundAfterPowerup (object sender, EventArgs e)
        {
            GameScene.Player.OnPlayerHitGround -= HandleGameScenePlayerHitGroundAfterPowerup;
            GameUI.PowerupBtnsEnabled = true;
        }
        
        private void handleGameUIOnPauseGame (object sender, EventArgs e)
        {
            pauseGame();
        }
        
        /// <summary>
        /// Guards pauseGame and resumeGame so repeated pause requests (button and system restore)
        /// pause and open the dialog only once.
        /// </summary>
        private bool isGamePaused;
        private void pauseGame()
        {
            if (isGamePaused) return;
            isGamePaused = true;
            GameScene.PauseSchedulerAndActionsRecursive();
            showPauseDialog();
        }
        
        private void resumeGame()
        {
            if (!isGamePaused) return;
            isGamePaused = false;
            GameScene.ResumeSchedulerAndActionsRecursive();
        }
        
        private void showUseExtraLifeDialog(Action<bool> onDecisionMade)
        {
            // Ignores the request while an extra-lives dialog already exists.
            if (extraLivesDialog != null) return;
            extraLivesDialog = new ExtraLivesDialog(UserData.Inventory.PowerupInventory[PowerupType.ExtraLives]);
            extraLivesDialog.Hidden += (sender, e) =>
            {
                // The dialog's initial hide result decides the choice: Ok means use a life,
                // anything else means decline. The dialog is disposed after the callback has run.
                onDecisionMade((sender as ExtraLivesDialog).InitialHideResult == DialogResult.Ok);
                Common.DisposeAndNullify(ref extraLivesDialog);
            };
            extraLivesDialog.Show();
        }
        
        private void showPauseDialog()
        {
            // Ignores the request while a pause dialog already exists, which also blocks reopening
            // while the current one is hiding.
            if (pauseDialog != null) return;
			pauseDialog = new PauseGameDialog(promoConfig);
			pauseDialog.Hidden += HandlePauseDialogHidden;
	
			pauseDialog.OnPromoFollowed += HandlePauseDialogOnPromoFollowed;
			
			pauseDialog.OnSFXToggled += HandlePauseDialogOnSFXToggled;
			pauseDialog.OnMusicToggled += HandlePauseDialogOnMusicToggled;
			pauseDialog.OnQuit += HandlePauseDialogOnQuit;
			pauseDialog.OnResume += HandlePauseDialogOnResume;
			pauseDialog.OnRetry += HandlePauseDialogOnRetry;
			
			// The checkboxes show the inverse of the user's mute flags; the toggle handlers write
			// the inverse back.
			pauseDialog.MusicEnabledChecked = !AppManager.User.MusicMuted;
			pauseDialog.SFXEnabledChecked = !AppManager.User.SFXMuted;
			
			// Shows this run's distance next to the user's furthest run.
			pauseDialog.SetDistance(SessionData.Distance, AppManager.User.Stats.FurthestDistanceRun);
			
			pauseDialog.Show();
        }

        private void destroyPauseDialog()
        {
            // Unsubscribes every handler added in showPauseDialog before disposing, then clears
            // the field so showPauseDialog can build a new dialog.
            if (pauseDialog == null) return;
			pauseDialog.Hidden -= HandlePauseDialogHidden;

			pauseDialog.OnPromoFollowed -= HandlePauseDialogOnPromoFollowed;
			
			pauseDialog.OnSFXToggled -= HandlePauseDialogOnSFXToggled;
			pauseDialog.OnMusicToggled -= HandlePauseDialogOnMusicToggled;
			pauseDialog.OnQuit -= HandlePauseDialogOnQuit;
			pauseDialog.OnResume -= HandlePauseDialogOnResume;
			pauseDialog.OnRetry -= HandlePauseDialogOnRetry;
			pauseDialog.Dispose();
			pauseDialog = null;
        }

		void HandlePauseDialogHidden (object sender, DialogEventArgs e)
		{
			destroyPauseDialog();
		}

		void HandlePauseDialogOnPromoFollowed (object sender, EventArgs e)
		{
			// Without a promo config there is no target to track, so it falls back to the store
			// with no category.
			if (promoConfig == null)
			{
				// we should have promo config, but just in case like the trans glitch
				goToStore(StoreCategory.None);
				return;
			}

			// track this
			TrackingManager.TrackEvent(TrackingEventVO.CreatePromoEvent(PromoOrigin.PauseMenu, promoConfig.Target));
			
			switch (promoConfig.Target)
			{
				case PromoTarget.JewelStore:
					
					// The jewel store gets a BounceView whose factory builds a PreloadView for the
					// main menu.
					endGame(new BuyJewelsView(new BounceView(()  => { return new PreloadView(TargetView.MainMenu); })));
					break;
					
				case PromoTarget.TikiHut_Masks:
					
					goToStore(StoreCategory.Masks);
					break;
					
				case PromoTarget.TikiHut_Outfits:
					
					goToStore(StoreCategory.Outfits);
					break;
					
				case PromoTarget.TikiHut_Powerups:
					
					goToStore(StoreCategory.Powerups);
					break;
			}
		}
		
		private void goToStore(StoreCategory category)
		{
			// Ends the session and opens the store on the given category, passing a BounceView
			// whose factory builds a main-menu PreloadView.
			endGame(new StoreView(new BounceView(() => new PreloadView(TargetView.MainMenu)), category));
		}

		void HandlePauseDialogOnSFXToggled (object sender, EventArgs e)
		{
			// The mute flag is the inverse of the checkbox: checked means sound on, so SFXMuted
			// becomes false.
			AppManager.User.SFXMuted = !pauseDialog.SFXEnabledChecked;
		}

		void HandlePauseDialogOnMusicToggled (object sender, EventArgs e)
		{
			AppManager.User.MusicMuted = !pauseDialog.MusicEnabledChecked;
		}

		void HandlePauseDialogOnQuit (object sender, EventArgs e)
		{
            endGame(new BounceView(() => new PreloadView(TargetView.MainMenu)));
		}

		void HandlePauseDialogOnResume (object sender, EventArgs e)
		{
			// Resuming waits for the dialog to finish hiding. HandlePauseDialogHidden was
			// subscribed earlier, so it may already have destroyed the dialog by the time this
			// handler runs.
			pauseDialog.Hidden += HandlePauseDialogHiddenToResume;
			pauseDialog.Hide();	
		}
		
		void HandlePauseDialogHiddenToResume (object sender, DialogEventArgs e)
		{
			// If HandlePauseDialogHidden already ran, pauseDialog is null and there is nothing
			// left to unsubscribe from; resumeGame still runs.
			if (pauseDialog != null)
			{
				pauseDialog.Hidden -= HandlePauseDialogHiddenToResume;
			}
			resumeGame();
		}

		void HandlePauseDialogOnRetry (object sender, EventArgs e)
		{
			// Retry builds a new session through a BounceView whose factory builds a PreloadView
			// targeting the game view.
			endGame(new BounceView(() => new PreloadView(TargetView.GameView)));
		}
        
        /// <summary>
        /// Used for quit, retry and promo exits; it dispatches GameEnded with true, while gameOver
        /// dispatches it with false.
        /// </summary>
        private void endGame(BaseView destination)
        {
            TikiState.Instance.Dispatcher.DispatchGameEnded(this, new GameEndedEventArgs(true));
            ViewManager.SetView(destination);
        }
        
        /// <summary>
        /// isNewGame is true for the first start and false after an extra-life respawn; both paths
        /// re-schedule update and add input.
        /// </summary>
        private void startGame(bool isNewGame)
        {
            Console.WriteLine("Game Started. Tutorial: " + SessionData.TutorialActive);
            
            GameScene.StartGame(SessionData.TutorialActive, isNewGame);
            
            GameUI.RootWidget.TouchResponse = true;
            
            // During a tutorial, powerup buttons stay off and checkInGameTutorialComplete polls
            // each frame until the scene reports the tutorial is over.
            if(SessionData.TutorialActive)
            {
                GameScene.Schedule(checkInGameTutorialComplete);
                GameUI.PowerupBtnsEnabled = false;
            }
            else
            {
                GameUI.PowerupBtnsEnabled = true;
            }
            
            GameScene.Schedule(update);
            
            gameStarted = true;
            
            // Re-added on every start because stopGame removes input on each death.
            addInputHandling();
        }

        private void stopGame()
        {
            Console.WriteLine("Game Stopped");
            
            // Stops the scene and the per-frame update first, then removes input and turns off UI
            // touch, so no input arrives after the run has stopped.
            GameScene.StopGame();
            GameScene.Unschedule(update);
            
            gameStarted = false;
            
            removeInputHandling();
            
            UI.RootWidget.TouchResponse = false;
        }

        /// <summary>
        /// Polled each frame. It unschedules itself and clears the session's tutorial flag once the
        /// scene no longer reports a tutorial.
        /// </summary>
        private void checkInGameTutorialComplete(float dt)
        {
            if(!GameScene.IsTutorialActive)
            {
                GameScene.Unschedule(checkInGameTutorialComplete);
                SessionData.TutorialActive = false;
            }
        }

        private void update(float dt)
        {
            // Runs every frame while the game is started. The lava warning is skipped during the
            // tutorial.
            handleThresholdInput();
            updateDistanceTravelled();
            
            if(!GameScene.IsTutorialActive)
            {
                updateLavaWarning();
            }
        }

        private void updateLavaWarning()
        {
            LavaWarningState warningState;
            
            // Gap between player and lava as a fraction of the warn distance. With a warn distance
            // of 500 and a gap of 250, pct is 0.5: the warning shows with factor 0.5. With a gap
            // of 600, pct is 1.2 and the warning is hidden. A negative gap also gives Warn.
            float distance = GameScene.Player.WorldPosition.X - GameScene.LavaController.WorldPosition.X;
            float distancePct = distance/GameScene.LavaController.Config.WarnDistance;
            
            if(distancePct <= 1)
            {
                warningState = LavaWarningState.Warn;
                GameUI.LavaWarningController.SetLavaDistanceFactor(distancePct);
            }
            else
            {
                warningState = LavaWarningState.Hidden;
            }
            
            GameUI.LavaWarningController.SetWarningState(warningState);
        }

        private void updateDistanceTravelled()
        {
            uint previousDistance = SessionData.Distance;
            
            float newDistanceTot = GameScene.Player.WorldPosition.X - playerStartX;
            
            // The cast binds before the division, so fractional pixels are truncated and then
            // integer-divided, giving whole metres rounded down. A negative offset counts as 0.
            uint newDistance = newDistanceTot > 0 ? (uint)newDistanceTot/GameConstants.PIXELS_PER_METER : 0;
            // Only forward progress since the last frame counts. Moving back gives 0, so lifetime
            // totals never go down.
            uint distanceTravled = newDistance > previousDistance ? newDistance - previousDistance : 0;
            
            // Plays only on the frame that reaches the record. With a record of 100, a step from
            // 99 to 100 plays the sound; on the next frame previous is 100, which is not below
            // 100, so it does not repeat.
            if(previousDistance < UserData.Stats.FurthestDistanceRun && newDistance >= UserData.Stats.FurthestDistanceRun)
            {
                TikiSoundChannel.SFX.Get().PlaySound("/Application/assets/audio/TTHISCORE.wav");
            }
            
            UserData.Stats.TotalTravelDistance += distanceTravled;
            
            // Slide takes precedence over glide; distance covered in neither state counts only
            // toward the total.
            if(GameScene.Player.IsSliding)
            {
                UserData.Stats.TotalSlideDistance += distanceTravled;
            }
            else if(GameScene.Player.IsGliding)
            {
                UserData.Stats.TotalGlideDistance += distanceTravled;
            }
            
            SessionData.Distance = newDistance;
            GameScene.SetDistanceTxt(SessionData.Distance);
        }
        
        private void handleThresholdInput()
        {
            // Input buffering: a pending action is retried every frame until it has been pending
            // for minimumInputThreshold ms. With a 100 ms threshold and a tap at 1000 ms, frames
            // up to 1099 call StartJump, and the frame at 1100 or later clears the flag.
            long elapsedTime = StopWatchUtil.StopWatch.ElapsedMilliseconds - inputTimeStamp;
            
            // The else-if chain handles at most one pending action per frame, in the order jump,
            // glide, slide.
            if(shouldAttemptJump)
            {
                if(elapsedTime >= minimumInputThreshold)
                {
                    shouldAttemptJump = false;
                }
                else
                {
                    GameScene.Player.StartJump();
                }
            }
            else if(shouldAttemptGlide)
            {
                if(elapsedTime >= minimumInputThreshold)
                {
                    shouldAttemptGlide = false;
                }
                else
                {
                    GameScene.Player.StartGlide();
                }
            }
            else if(shouldAttemptSlide)
            {
                if(elapsedTime >= minimumInputThreshold)
                {
                    shouldAttemptSlide = false;
                }
                else
                {
                    GameScene.Player.StartSlide();
                }
            }
        }

        
        private void addPlayerEvents()
        {
            GameScene.Player.OnPlayerDeathStart += handlePlayerOnPlayerDeathStart;
            GameScene.Player.OnPlayerDeathComplete += handlePlayerOnPlayerDeathComplete;
            GameScene.Player.OnJewelEarned += handlePlayerOnJewelEarned;
            GameScene.Player.OnTikiCupTokenEarned += handlePlayerOnTikiCupTokenEarned;
			GameScene.Player.OnJewelMultiplierEarned += HandleGameScenePlayerOnJewelMultiplierEarned;
			GameScene.Player.OnPowerupEarned += HandleGameScenePlayerOnPowerupEarned;
        }
        
        private void removePlayerEvents()
        {
            GameScene.Player.OnPlayerDeathStart -= handlePlayerOnPlayerDeathStart;
            GameScene.Player.OnPlayerDeathComplete -= handlePlayerOnPlayerDeathComplete;
            GameScene.Player.OnJewelEarned -= handlePlayerOnJewelEarned;
            GameScene.Player.OnTikiCupTokenEarned -= handlePlayerOnTikiCupTokenEarned;
			GameScene.Player.OnJewelMultiplierEarned -= HandleGameScenePlayerOnJewelMultiplierEarned;
			GameScene.Player.OnPowerupEarned -= HandleGameScenePlayerOnPowerupEarned;
            // Also removes the one-shot landing handler that consumePowerup may have left
            // subscribed.
            GameScene.Player.OnPlayerHitGround -= HandleGameScenePlayerHitGroundAfterPowerup;
        }
        
        private void handlePlayerOnTikiCupTokenEarned (object sender, EventArgs e)
        {
            ++SessionData.TikiCupTokens;
            UserData.Stats.TotalTikiCupsTokensCollected ++;
        }       
        
        private void handlePlayerOnJewelEarned (object sender, EventArgs e)
        {
            // The jewel multiplier is rounded to a whole count, so a multiplier of 1.6 awards 2
            // jewels.
            int awardedJewels = (int)FMath.Round(1f * GameScene.JewelMultiplier);
            SessionData.Jewels += awardedJewels;
            GameScene.SetJewelsTxt(SessionData.Jewels);
            GameUI.PulseJewel();
            // The clamp applies only to the lifetime stat, which is cast to uint; the session
            // count and its text above use the unclamped value.
            awardedJewels = System.Math.Max(0, awardedJewels);
            UserData.Stats.TotalJewelsCollected += (uint)awardedJewels;
        }
		
		void HandleGameScenePlayerOnPowerupEarned (object sender, PowerupEarnedEventArgs e)
		{
			// Without a visual the powerup is credited at once; otherwise it is credited when the
			// animation to the panel finishes.
			if (e.Visual == null)
			{
				claimPowerup(e.Type);
				return;
			}
			
			GameScene.AnimateWorldPowerupToPanel(e.Visual, 
			delegate
			{
				claimPowerup(e.Type);
			});
		}
		
		private void claimPowerup(PowerupType type)
		{
			UserData.Inventory.PowerupInventory[type]++;
			GameUI.UpdatePowerupButtons();
		}
        
        private void handlePlayerOnPlayerDeathStart (object sender, PlayerDeathEventArgs e)
        {
            // The camera is fixed at its current position before stopGame halts the scene.
            GameScene.SetCameraToCurrentPosition(false);
            stopGame();
        }
        
        private void handlePlayerOnPlayerDeathComplete (object sender, PlayerDeathEventArgs e)
        {
            // The extra-life count is read when the death animation completes. With at least one
            // life, the player is offered a respawn; otherwise the run ends.
            Action gameOverAction = UserData.Inventory.PowerupInventory[PowerupType.ExtraLives] > 0 ? showUseExtraLife : (Action)gameOver;
            Sequence sequence = new Sequence();
            // Runs as a scene action, so the delay counts in scene time and is held while the
            // scheduler and actions are paused.
            sequence.Add(new DelayTime(GameConstants.POST_DEATH_DELAY));
            sequence.Add(new CallFunc(gameOverAction));
            GameScene.RunAction(sequence);
        }
        
        private void HandleGameScenePlayerOnJewelMultiplierEarned(object sender, EventArgs e)
        {
            GameScene.ExecuteJewelMultiplierPowerup();
        }
        
        private void OnPlayerJump()
        {
            // Records when the input arrived and makes jump the only pending action;
            // handleThresholdInput retries it until the threshold passes.
            inputTimeStamp = StopWatchUtil.StopWatch.ElapsedMilliseconds;
            shouldAttemptJump = true;
            shouldAttemptGlide = false;
            shouldAttemptSlide = false;
        }
        
        private void OnPlayerResetJump()
        {
            // Releases the jump immediately instead of buffering it.
            GameScene.Player.StopJump();
        }
        
        private void OnPlayerGlide()
        {
            inputTimeStamp = StopWatchUtil.StopWatch.ElapsedMilliseconds;
            shouldAttemptJump = false;
            shouldAttemptGlide = true;
            shouldAttemptSlide = false;
        }
        
        private void OnPlayerSlide()
        {
            inputTimeStamp = StopWatchUtil.StopWatch.ElapsedMilliseconds;
            shouldAttemptJump = false;
            shouldAttemptGlide = false;
            shouldAttemptSlide = true;
        }
        
        private void OnPlayerTapDown(TouchLifeCycleVO tlVO)
        {
            OnPlayerJump();
        }
        
        private void OnPlayerTapUp(TouchLifeCycleVO tlVO)
        {
            OnPlayerResetJump();
        }
        
        private void OnPlayerSwipe(SwipeGestureVO vo)
        {
            if(vo.type == SwipeGestureVO.Direction.LEFT_TO_RIGHT)
            {
                Console.WriteLine("Player Swipe Right");
                OnPlayerGlide();
            }
            else if (vo.type == SwipeGestureVO.Direction.TOP_TO_BOTTOM)
            {
                Console.WriteLine("Player Swipe Bottom");
                OnPlayerSlide();
            }
        }
        
        private void OnPlayerButtonDown(GamePadButtons buttons) 
        {
            // All matching checks run, and each setter clears the others, so the last match wins:
            // with Up and Down held together, slide is left pending.
            if((buttons & GamePadButtons.Triangle) != 0 || (buttons & GamePadButtons.Up) != 0)
            {
                OnPlayerJump();
            }
            if((buttons & GamePadButtons.Circle) != 0 || (buttons & GamePadButtons.Right) != 0)
            {
                OnPlayerGlide();
            }
            if((buttons & GamePadButtons.Down) != 0)
            {
                OnPlayerSlide();
            }
        }
        
        private void OnPlayerButtonUp(GamePadButtons buttons)
        {
            // Only releasing Up stops the jump; releasing Triangle does not.
            if((buttons & GamePadButtons.Up) != 0)
            {
                OnPlayerResetJump();
            }
        }
        
        private void showUseExtraLife()
        {
            showUseExtraLifeDialog(onUseExtraLifeChoiceComplete);
        }

        private void onUseExtraLifeChoiceComplete(bool useExtraLife)
        {
            if(useExtraLife)
            {
                UserData.Stats.LogPowerupUse(PowerupType.ExtraLives);
                UserData.Inventory.PowerupInventory[PowerupType.ExtraLives]--;
                GameUI.UpdatePowerupButtons();
                
                // Multiplying by 1 yields a separate Vector2 value for the respawn position, so
                // changing its X below does not touch the lava's size.
                Vector2 lavaNewPosition = GameScene.LavaController.LavaSize * 1;
                
                // In a tutorial the level is prepared again; otherwise the level ahead is cleared,
                // and the position's X is raised to the returned X if that is larger.
                if(GameScene.IsTutorialActive)
                {
                    GameScene.PrepLevel(true);
                }
                else
                {
                    float newLavaX = GameScene.ClearLevelAheadOfPlayer();
                    
                    if(lavaNewPosition.X < newLavaX)
                    {
                        lavaNewPosition.X = newLavaX;
                    }
                }
                
                GameScene.MovePlayerToValidTerrainLoc(lavaNewPosition);
                // The respawned player is made invincible before startGame(false) restarts updates
                // and input.
                GameScene.Player.GoInvincible(true);
                
                startGame(false);
            }
            else
            {
                gameOver();
            }
        }
        
        private void gameOver()
        {
            // Dispatches GameEnded with false before stats, tracking and achievements are handled.
            TikiState.Instance.Dispatcher.DispatchGameEnded(this, new GameEndedEventArgs(false));
			
			// Only a longer run replaces the record; an equal distance leaves it unchanged.
			if (UserData.Stats.FurthestDistanceRun < SessionData.Distance)
			{
				UserData.Stats.FurthestDistanceRun = SessionData.Distance;
			}
			
			TrackingManager.TrackEvent(
				TrackingEventVO.CreateGameSessionCompleteEvent(
					GameScene.Player.DeathCause, SessionData.Jewels, 
					SessionData.TikiCupTokens, SessionData.Distance
				)
			);
			
			// Once any queued achievements have been shown, the view moves on to the results.
			showSessionAchievements(goToNextView);
        }
		
		private void showSessionAchievements(Action onComplete)
		{
			// Base case of the recursion: hides and disposes the shared dialog if one was created,
			// then continues. With an empty queue at the start, no dialog is created.
			if (sessionAchievements.Count < 1)
			{
				if (achievementEarnedDialog != null)
				{
					// Hiding is allowed only at this point.
					achievementEarnedDialog.AllowHide = true;
					achievementEarnedDialog.Hide();
					Common.DisposeAndNullify(ref achievementEarnedDialog);
				}
				
				onComplete();
				return;
			}
			
			// One dialog is created lazily and reused for every achievement; each call shows one
			// achievement, waits for its display to finish plus the DelayedExecutor's 250, then
			// calls itself again.
			AchievementVO vo = sessionAchievements.Dequeue();
			
			if (achievementEarnedDialog == null)
			{
				achievementEarnedDialog = new AchievementEarnedDialog();
				achievementEarnedDialog.Show();
			}
			achievementEarnedDialog.SetAchievement(vo);
			achievementEarnedDialog.ShowAchievement(new DelayedExecutor(250, () => { showSessionAchievements(onComplete);}).Start);
		}

		private void goToNextView()
		{
			// The session is copied into a local so each factory lambda uses this session object.
			GameSessionVO sData = SessionData;
			Func<BaseView> viewFactory;
			
			// Runs with any cup tokens go to the cups view; a run with 0 tokens goes to the
			// game-over view.
			if(sData.TikiCupTokens > 0)
			{
				viewFactory = () => { return new TikiCupsView(sData); };
			}
			else
			{
				viewFactory = () => { return new GameOverView(sData); };
			}
			
			BounceView bView = new BounceView(viewFactory);
			ViewManager.SetView(bView);
		}

        public override void PlayOut()
        {
            // Input, achievement tracking and tutorial events are dropped first, so nothing new
            // reaches the view while dialogs close.
            removeInputHandling();
			endSessionAchievementTracking();
            removeTutorialEvents();
            
            //can't call playOut until all dialogs are outta there.
            playOutDialogs(base.PlayOut);
        }
		
		private void playOutDialogs(Action onComplete)
		{
            // Starts at 1 for the final checkComplete call, so onComplete can't run before every
            // Hide is issued. With both dialogs open the count is 3 and the fourth decrement
            // fires; with none open, the final call alone drops it to 0.
            int waitCount = 1;
            
            Action checkComplete = delegate()
            {
                if(--waitCount <= 0)
                {
                    onComplete();
                }
            };
            
			if (pauseDialog != null)
			{
				waitCount++;
				// These Hidden handlers are added after the dialog's own Hidden handlers, so for
				// each dialog the cleanup handlers added earlier run before the countdown.
				pauseDialog.Hidden += (object sender, DialogEventArgs e) => checkComplete();
				pauseDialog.Hide();
			}
			
			if (extraLivesDialog != null)
			{
                waitCount++;
				extraLivesDialog.Hidden += (object sender, DialogEventArgs e) => checkComplete();
				extraLivesDialog.Hide();
			}

            checkComplete();
        }

        protected override void disposeManaged()
        {
            // Removes every subscription on static and singleton event sources so they stop
            // referencing this view, then disposes the dialogs and the player subscriptions.
            removeSystemEvents();
            removeInputHandling();
        
            destroyPauseDialog();
            Common.DisposeAndNullify(ref extraLivesDialog);
            Common.DisposeAndNullify(ref achievementEarnedDialog);
            Common.DisposeAndNullify(ref currentTutorialDialog);
        
            removePlayerEvents();
			endSessionAchievementTracking();
            base.disposeManaged();
            // Forces a full collection once the view's resources have been released.
            GC.Collect();
        }
    }
}
