/*
 * Keeps track of which achievements the user still lacks. Init reads the achievement definitions
 * from the game config, builds a tracker for each missing achievement by reflection, and listens
 * on a shared dispatcher. When the dispatcher reports a completion, the ID is added to the user's
 * completed list and a notice is queued. GameConfig must be initialized and AppManager.User set
 * before Init runs, because Init reads both.
 */
using System;
using TikiTerror.Config;
using TikiTerror.Core;

using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using TikiTerror.Achievement.Tracker;

namespace TikiTerror.Achievement
{
	public static class AchievementManager
	{
		public static bool IsInitialized { get; private set; }
		public static AchievementNoticeController NoticeController { get; private set; }
		public static AchievementDispatcher Dispatcher { get; private set; }

		private static IEnumerable<XElement> achievementDefinitions;
		private static string trackerClassNamespace;

		/// <summary>
		/// Repeated calls return at once, so trackers are built only on the first call.
		/// </summary>
		public static void Init()
		{
			if (IsInitialized)
				return;

			NoticeController = new AchievementNoticeController();
			Console.WriteLine ("Achievement Manager initializing");

			trackerClassNamespace = typeof(AbstractAchievementTracker).Namespace;

			//cache achievement definitions
			achievementDefinitions = GameConfig.CoreConfig.Element ("AchievementConfig").Element ("Achievements").Elements("Achievement");

			// The dispatcher must exist before initAchievementTrackers runs, because each tracker
			// receives it in its constructor.
			Dispatcher = new AchievementDispatcher ();
			Dispatcher.OnCompleteAchievement += HandleDispatcherOnCompleteAchievement;

			initAchievementTrackers ();
			IsInitialized = true;
		}

		private static void initAchievementTrackers()
		{
			// A null list is replaced on the user by an empty one, as completeAchievement later adds to
			// the user's list.
			if (AppManager.User.CompletedAchievements == null)
				AppManager.User.CompletedAchievements = new List<AchievementID> ();
			List<AchievementID> completedAchievements = AppManager.User.CompletedAchievements;
			// Except also drops duplicates, so each missing ID gets one tracker; e.g. with IDs 0
			// to 4 and 1 and 3 completed, trackers are built for 0, 2 and 4.
			IEnumerable<AchievementID> incompleteAchievements = AchievementIDExtensions.GetAll().Except (completedAchievements);

			foreach (AchievementID achievement in incompleteAchievements)
			{
				AchievementVO vo = GetAchievementVO (achievement);
				createTracker(vo);
			}
		}

		private static void HandleDispatcherOnCompleteAchievement (object sender, CompleteAchievementEventArgs e)
		{
			completeAchievement (e.Achievement);
		}

		private static void completeAchievement(AchievementVO vo)
		{
			Console.WriteLine ("Achievement Complete: " + vo.Name);
			AppManager.User.CompletedAchievements.Add (vo.ID);
			NoticeController.EnqueueAchievementNotice (vo);
		}

		public static AchievementVO GetAchievementVO(AchievementID achievement)
		{
			// Definitions are matched on the enum's numeric value, so an ID of 3 selects the
			// element with id="3". First throws when no element matches, and the parse throws if
			// isSecret is absent or not a boolean.
			string strAchievement = ((int)achievement).ToString ();
			XElement definition = achievementDefinitions.Where (el => el.Attribute ("id").Value == strAchievement).First ();

			return new AchievementVO{
				ID = achievement,
				Name = definition.Element ("Name").Value,
				RawDescription = definition.Element ("Description").Value,
				TrackerType = definition.Element ("Type").Value,
				Params = createParamLookup (definition.Element ("Params")),
				IsSecret = bool.Parse (definition.Attribute ("isSecret").Value)
			};
		}

		private static Dictionary<string, string> createParamLookup(XElement paramXml)
		{
			// Each child element becomes a name/text pair, and two children with the same name
			// make ToDictionary throw.
			return paramXml.Elements ().ToDictionary (el => el.Name.LocalName, el2 => el2.Value);
		}

		private static AbstractAchievementTracker createTracker(AchievementVO vo)
		{
			// The class name comes from the Type element and is resolved case-insensitively in the
			// tracker base class's namespace. An unknown name throws, and the class needs a
			// constructor taking the VO and the dispatcher.
			Type trackerType = Type.GetType (trackerClassNamespace + '.' + vo.TrackerType, true, true);
			return (AbstractAchievementTracker)Activator.CreateInstance(trackerType, vo, Dispatcher);
		}
	}

	public static class AchievementIDExtensions
	{
		public static IEnumerable<AchievementID> GetAll()
		{
			return Enum.GetValues (typeof(AchievementID)).Cast<AchievementID> ();
		}
	}
}
