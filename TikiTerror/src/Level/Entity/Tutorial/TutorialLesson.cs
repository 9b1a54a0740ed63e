/*
 * Lists the six tutorial lessons, from jumping through to powerup purchase.
 */
using TikiTerror.UI;

namespace TikiTerror.Level.Entity.Tutorial
{
	public enum TutorialLesson
	{
		Jump,
		Slide,
		Glide,
		Jewels,
		Powerup,
		PowerupPurchase
	}
}
