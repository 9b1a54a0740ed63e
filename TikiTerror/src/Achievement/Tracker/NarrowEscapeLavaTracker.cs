/*
 * Counts narrow escapes within one game and completes once EscapeCount of them happen in the same
 * game. An escape is a change of TikiState.LavaIsClose from true to false. Lava-state
 * PropertyChanged events drive checkIfComplete, which compares the new state with the last one
 * seen, and each new game resets both the count and the remembered state.
 */
using System;
using TikiTerror.Core;
using System.ComponentModel;

namespace TikiTerror.Achievement.Tracker
{
	public class NarrowEscapeLavaTracker : AbstractPowerupTracker
	{
		public NarrowEscapeLavaTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement,dispatcher) {
			parseParams();
			// parseParams must run before this check. Params without InSingleGame set to true make
			// construction throw.
			if(!inSingleGame){
				throw new NotSupportedException("Narrow escapes across multiple games not supported");
			}
			TikiState.Instance.PropertyChanged += HandleTikiStateInstancePropertyChanged;
			TikiState.Instance.Dispatcher.OnNewGameStarted += HandleDispatcherOnNewGameStarted;
		}
		
		private bool inSingleGame;
		private uint targetEscapeCount;
		private uint narrowEscapeCount;
		private bool lavaIsClose;
		//{"InSingleGame" : <true/false>, "EscapeCount" : "<x>"}
		void parseParams(){
			inSingleGame = this.Achievement.Params.ContainsKey("InSingleGame") && bool.Parse(Achievement.Params["InSingleGame"]); 
			
			targetEscapeCount = uint.Parse(Achievement.Params["EscapeCount"]);
		}
		
		void HandleTikiStateInstancePropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "LavaIsClose"){
				checkIfComplete();
			}
		}
		void HandleDispatcherOnNewGameStarted (object sender, EventArgs e)
		{
			narrowEscapeCount = 0;
			lavaIsClose = false;
		}
		protected override void checkIfComplete()
		{
			// Example: states true, false, true, false within one game give two escapes. A
			// false-to-true change only updates lavaIsClose.
			if(!TikiState.Instance.LavaIsClose && lavaIsClose){
				narrowEscapeCount++;
				if(narrowEscapeCount >= targetEscapeCount){
					completeAndCleanup();
				}
			}
			lavaIsClose = TikiState.Instance.LavaIsClose;
		}
		protected override void cleanup ()
		{
			if(inSingleGame){
				TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleDispatcherOnNewGameStarted;
			}
			TikiState.Instance.PropertyChanged -= HandleTikiStateInstancePropertyChanged;
			base.cleanup ();
		}
	}
}
