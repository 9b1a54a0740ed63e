/*
 * Maps each TutorialLesson to a new instance of its tutorial dialog. A lesson with no matching
 * case falls out of the switch and ends in an ArgumentException that names it.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.UI;
using TikiTerror.UI.Base;

namespace TikiTerror.Level.Entity.Tutorial
{
	public static class TutorialDialogFactory
	{
		/// <summary>
		/// Builds a fresh dialog on every call, so each caller gets its own instance.
		/// </summary>
		public static TutorialDialog GetDialogByTutorialLesson(TutorialLesson lesson)
		{
			switch(lesson)
			{
				case TutorialLesson.Glide : return new TutorialSwipeRight();
				case TutorialLesson.Jewels : return new TutorialJumpToCollect();
				case TutorialLesson.Jump : return new TutorialTapToJumpDialog();
				case TutorialLesson.Powerup : return new TutorialUserPowerUpsHelpRunDialog();
				case TutorialLesson.Slide : return new TutoriaSwipeDownToSlide();
				case TutorialLesson.PowerupPurchase : return new TutorialGetMorePowerUpsDialog();
			}
			throw new ArgumentException("Lesson not supported: " +lesson);
		}
	}
}
