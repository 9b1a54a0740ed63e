/*
 * Writes the labels' initial placeholder texts and keeps the layout orientation that
 * SetWidgetLayout recorded.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;


namespace TikiTerror.UI
{
	public partial class GameOverUIScene : Sce.PlayStation.HighLevel.UI.Scene
	{
		public void UpdateLanguage()
		{
			// The {score} and {distance} tokens match the parsers' keys. The count labels show 99+
			// until their values are replaced.
			this.bestDistanceTxt.Text = "{distance}m";
			this.jewelsTxt.Text = "{score}";
			this.totalJewelsTxt.Text = "{score}";
			this.distanceTxt.Text = "{distance}m";
			this.powerupCountTxt1.Text = "99+";
			this.powerupCountTxt2.Text = "99+";
			this.powerupCountTxt3.Text = "99+";
		}
		
		
		private Sce.PlayStation.HighLevel.UI.LayoutOrientation _currentLayoutOrientation;
		private void onShowing(object sender, EventArgs e)
		{
			Sce.PlayStation.HighLevel.UI.LayoutOrientation currentLayoutOrientation = this._currentLayoutOrientation;
		}
		
		private void onShown(object sender, EventArgs e)
		{
			Sce.PlayStation.HighLevel.UI.LayoutOrientation currentLayoutOrientation = this._currentLayoutOrientation;
		}
	}
}
