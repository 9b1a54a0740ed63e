/*
 * Event arguments that carry one tutorial lesson, set only in the constructor.
 */
using System;

namespace TikiTerror.Level.Entity.Tutorial
{
	public class TutorialTriggeredEventArgs : EventArgs
	{
		public TutorialLesson Lesson { get; private set; }
		public TutorialTriggeredEventArgs(TutorialLesson lesson)
		{
			this.Lesson = lesson;
		}
	}
}
