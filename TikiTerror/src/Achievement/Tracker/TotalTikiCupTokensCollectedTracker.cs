/*
 * Completes the achievement when TokenCount Tiki Cup tokens are collected within one game. The
 * stat is a running total, so the target is rebased to the current total plus TokenCount, both at
 * construction and at each new game start. Every change of TotalTikiCupsTokensCollected then
 * compares the total against that target.
 */
using System;
using System.ComponentModel;
using TikiTerror.Core;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class TotalTikiCupTokensCollectedTracker : AbstractPowerupTracker
	{
		public TotalTikiCupTokensCollectedTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			parseParams();
			// Only params with InSingleGame true are accepted. Any others make the constructor
			// throw before a listener is attached.
			if(!inSingleGame){
				throw new NotSupportedException("Narrow escapes across multiple games not supported");
			}
			
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			TikiState.Instance.Dispatcher.OnNewGameStarted += HandleDispatcherOnNewGameStarted;
			
			// Runs after parseParams because it needs the per-round value.
			calcTargetTokensCollected();
		}
		
		private bool inSingleGame;
		private uint targetTokensCollectedPerRound;
		private uint targetTokensCollected;
		//{"InSingleGame" : <true/false>, "TokenCount" : "<x>"}
		void parseParams(){
			inSingleGame = this.Achievement.Params.ContainsKey("InSingleGame") && bool.Parse(Achievement.Params["InSingleGame"]); 
			
			targetTokensCollectedPerRound = uint.Parse(Achievement.Params["TokenCount"]);
		}
		void calcTargetTokensCollected(){
			// Example: TokenCount 10 and a total of 250 at game start give a target of 260,
			// reached after ten tokens in that game.
			targetTokensCollected = targetTokensCollectedPerRound + AppManager.User.Stats.TotalTikiCupsTokensCollected;
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalTikiCupsTokensCollected"){
				checkIfComplete();
			}
		}
		void HandleDispatcherOnNewGameStarted (object sender, EventArgs e)
		{
			calcTargetTokensCollected();
		}
		protected override void checkIfComplete()
		{
			if(AppManager.User.Stats.TotalTikiCupsTokensCollected >= targetTokensCollected){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			if(inSingleGame){
				TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleDispatcherOnNewGameStarted;
			}
				
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
			base.cleanup ();
		}
	}
}
