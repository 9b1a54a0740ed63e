/*
 * Defines a data object that carries a tutorial lesson. It also defines a TutorialTrigger entity,
 * sized by GameConstants.TRIGGER_TUTORIAL_SIZE, that keeps the lesson it was built with.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;
using elsavex.Util;
using elsavex.Core;
using TikiTerror.Level.Entity.Trigger;
using TikiTerror.Core;
namespace TikiTerror.Level.Entity.Tutorial
{
	public class TutorialTriggerLevelEntityVO : LevelEntityVO
	{
		public TutorialLesson Lesson;
	}
	
	public class TutorialTriggerLevelEntity : TriggerLevelEntity
	{
		
		public TutorialLesson Lesson { get; private set; }
		
		public TutorialTriggerLevelEntity(TutorialLesson lesson) : base(LevelEntityType.TutorialTrigger, GameConstants.TRIGGER_TUTORIAL_SIZE)
		{
			this.Lesson = lesson;
		}
	}
}
