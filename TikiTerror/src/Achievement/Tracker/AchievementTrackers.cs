using System;
using TikiTerror.Config;
using TikiTerror.Store;
using System.Linq;

namespace TikiTerror.Achievement.Tracker
{
	/// <summary>
	/// A tracker watches one achievement, and once its goal is met it unhooks its listeners,
	/// reports to the dispatcher and drops its references.
	/// </summary>
	public abstract class AbstractAchievementTracker
	{
		public AchievementVO Achievement
		{
			get;
			private set;
		}
		
		protected AchievementDispatcher dispatcher;
		
		public AbstractAchievementTracker (AchievementVO achievement, AchievementDispatcher dispatcher)
		{
			this.Achievement = achievement;
			this.dispatcher = dispatcher;
		}
		
		/// <summary>
		/// Parses achievement params
		/// </summary>
		private void parseParams()
		{
		}
		
		/// <summary>
		/// Completes the achievement and perfoms cleanup to make sure every listener and ref is removed.
		/// </summary>
		protected void completeAndCleanup()
		{
			// Listeners are removed before reporting, so a change raised while the dispatcher
			// handles completion cannot complete the same tracker twice.
			cleanup();
			
			// tell dispatcher the tracker is complete and inform dispatcher
			dispatcher.CompleteAchievement(this);
			
			// Achievement is nulled only after the dispatcher call, since the dispatcher receives
			// this tracker and may still read Achievement from it.
			postCompleteCleanup();
		}
		
		/// <summary>
		/// Releases resources
		/// </summary>
		private void postCompleteCleanup()
		{
			dispatcher = null;
			Achievement = null;
		}
		
		/// <summary>
		/// performs clean up before we send achievement complete event.
		/// i.e. remove event listner. null our ref to those listners
		/// </summary>
		abstract protected void cleanup();
	}
	
	public class MaskCountTracker : AbstractAchievementTracker
	{
		public MaskCountTracker (AchievementVO achievement, AchievementDispatcher dispatcher) : base (achievement, dispatcher)
		{
			// Goal is owning as many masks as the store lists when the tracker is built; masks
			// added to the store later do not raise it.
			totalAvailableMasks = StoreItemLookup.GetAllMasks().Count();
			AppManager.User.Inventory.MasksOwned.CollectionChanged += HandleAppManagerUserInventoryMasksOwnedCollectionChanged;
			// Checked at once, so a player who already owns every mask completes on construction.
			checkComplete();
		}
		
		void HandleAppManagerUserInventoryMasksOwnedCollectionChanged (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			checkComplete();
		}
		
		protected override void cleanup ()
		{
			AppManager.User.Inventory.MasksOwned.CollectionChanged -= HandleAppManagerUserInventoryMasksOwnedCollectionChanged;
		}
		
		private int totalAvailableMasks;
		
		private void checkComplete() {
			// Equality, not greater-or-equal: an owned count above the store total never
			// completes.
			if (AppManager.User.Inventory.MasksOwned.Count == totalAvailableMasks) {
				completeAndCleanup();
			}
		}
	}
	
	public class TotalDistanceTracker : AbstractAchievementTracker
	{
		public TotalDistanceTracker (AchievementVO achievement, AchievementDispatcher dispatcher) : base (achievement, dispatcher)
		{
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			// Unlike the mask tracker, there is no initial check; a total already past the target
			// completes only on the next distance update.
			parseParams();
		}
		
		private uint targetDistance;
		
		private void parseParams() {
			// Throws if Params is missing the "Distance" key or its value is not a valid unsigned
			// integer.
			targetDistance = uint.Parse(Achievement.Params["Distance"]);
		}
		
		void HandleAppManagerUserStatsPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// check which stats is being updated
			if (e.PropertyName == "TotalTravelDistance") {
				checkIfComplete();
			}
		}
		
		private void checkIfComplete() {
			if (AppManager.User.Stats.TotalTravelDistance >= targetDistance) {
				completeAndCleanup();
			}
		}
		
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
	}
}
