/*
 * Places and sizes every widget of the game-over scene for a given orientation. Vertical sets a
 * 544 by 960 design area. Any other value, including the Horizontal that InitializeWidget passes
 * by default, takes the landscape branch with a 960 by 544 area. Every widget gets a position, a
 * size and anchors, and is made visible; the chosen orientation is recorded only at the end.
 * Positions are relative to the parent panel set up in InitializeWidget. In landscape, Panel_1 and
 * contentPanel both sit at 0,0, so content coordinates there are also screen coordinates.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI
{
	public partial class GameOverUIScene : Sce.PlayStation.HighLevel.UI.Scene
	{
		public void SetWidgetLayout(Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			Sce.PlayStation.HighLevel.UI.LayoutOrientation currentLayoutOrientation = orientation;
			
			switch(currentLayoutOrientation)
			{
				// Portrait branch: every anchor is None, and widgets get 100x100, 200x200, 214x56
				// or 214x36 boxes. Several share identical coordinates, such as rewardsBtn,
				// achievementsBtn and buyJewelsBtn at 340,409.
				case LayoutOrientation.Vertical:
					this.DesignWidth = 544.0f;
					this.DesignHeight = 960.0f;
					
					this.blackOverlayPanel.SetPosition(515.0f, 200.0f);
					this.blackOverlayPanel.SetSize(100.0f, 100.0f);
					this.blackOverlayPanel.Anchors = Anchors.None;
					this.blackOverlayPanel.Visible = true;
					
					this.Panel_1.SetPosition(378.0f, 223.0f);
					this.Panel_1.SetSize(100.0f, 100.0f);
					this.Panel_1.Anchors = Anchors.None;
					this.Panel_1.Visible = true;
					
					this.leafPanel.SetPosition(434.0f, 217.0f);
					this.leafPanel.SetSize(100.0f, 100.0f);
					this.leafPanel.Anchors = Anchors.None;
					this.leafPanel.Visible = true;
					
					this.contentPanel.SetPosition(473.0f, 560.0f);
					this.contentPanel.SetSize(100.0f, 100.0f);
					this.contentPanel.Anchors = Anchors.None;
					this.contentPanel.Visible = true;
					
					this.bg.SetPosition(-164.0f, -233.0f);
					this.bg.SetSize(200.0f, 200.0f);
					this.bg.Anchors = Anchors.None;
					this.bg.Visible = true;
					
					this.rewardsBtn.SetPosition(340.0f, 409.0f);
					this.rewardsBtn.SetSize(214.0f, 56.0f);
					this.rewardsBtn.Anchors = Anchors.None;
					this.rewardsBtn.Visible = true;
					
					this.achievementsBtn.SetPosition(340.0f, 409.0f);
					this.achievementsBtn.SetSize(214.0f, 56.0f);
					this.achievementsBtn.Anchors = Anchors.None;
					this.achievementsBtn.Visible = true;
					
					this.buyJewelsBtn.SetPosition(340.0f, 409.0f);
					this.buyJewelsBtn.SetSize(214.0f, 56.0f);
					this.buyJewelsBtn.Anchors = Anchors.None;
					this.buyJewelsBtn.Visible = true;
					
					this.buyPowerupsBtn.SetPosition(770.0f, 16.0f);
					this.buyPowerupsBtn.SetSize(214.0f, 56.0f);
					this.buyPowerupsBtn.Anchors = Anchors.None;
					this.buyPowerupsBtn.Visible = true;
					
					this.tikiHutBtn.SetPosition(770.0f, 16.0f);
					this.tikiHutBtn.SetSize(214.0f, 56.0f);
					this.tikiHutBtn.Anchors = Anchors.None;
					this.tikiHutBtn.Visible = true;
					
					this.displayJewelsBtn.SetPosition(770.0f, 16.0f);
					this.displayJewelsBtn.SetSize(214.0f, 56.0f);
					this.displayJewelsBtn.Anchors = Anchors.None;
					this.displayJewelsBtn.Visible = true;
					
					this.settingsBtn.SetPosition(790.0f, 20.0f);
					this.settingsBtn.SetSize(214.0f, 56.0f);
					this.settingsBtn.Anchors = Anchors.None;
					this.settingsBtn.Visible = true;
					
					this.bestDistanceTxt.SetPosition(28.0f, 117.0f);
					this.bestDistanceTxt.SetSize(214.0f, 36.0f);
					this.bestDistanceTxt.Anchors = Anchors.None;
					this.bestDistanceTxt.Visible = true;
					
					this.jewelsTxt.SetPosition(48.0f, 138.0f);
					this.jewelsTxt.SetSize(214.0f, 36.0f);
					this.jewelsTxt.Anchors = Anchors.None;
					this.jewelsTxt.Visible = true;
					
					this.playAgainBtn.SetPosition(360.0f, 430.0f);
					this.playAgainBtn.SetSize(214.0f, 56.0f);
					this.playAgainBtn.Anchors = Anchors.None;
					this.playAgainBtn.Visible = true;
					
					this.totalJewelsTxt.SetPosition(624.0f, 361.0f);
					this.totalJewelsTxt.SetSize(214.0f, 36.0f);
					this.totalJewelsTxt.Anchors = Anchors.None;
					this.totalJewelsTxt.Visible = true;
					
					this.distanceTxt.SetPosition(48.0f, 138.0f);
					this.distanceTxt.SetSize(214.0f, 36.0f);
					this.distanceTxt.Anchors = Anchors.None;
					this.distanceTxt.Visible = true;
					
					this.powerup1.SetPosition(737.0f, 476.0f);
					this.powerup1.SetSize(214.0f, 56.0f);
					this.powerup1.Anchors = Anchors.None;
					this.powerup1.Visible = true;
					
					this.powerup2.SetPosition(737.0f, 476.0f);
					this.powerup2.SetSize(214.0f, 56.0f);
					this.powerup2.Anchors = Anchors.None;
					this.powerup2.Visible = true;
					
					this.powerup3.SetPosition(737.0f, 476.0f);
					this.powerup3.SetSize(214.0f, 56.0f);
					this.powerup3.Anchors = Anchors.None;
					this.powerup3.Visible = true;
					
					this.powerupNumberBg1.SetPosition(47.0f, 249.0f);
					this.powerupNumberBg1.SetSize(200.0f, 200.0f);
					this.powerupNumberBg1.Anchors = Anchors.None;
					this.powerupNumberBg1.Visible = true;
					
					this.powerupNumberBg2.SetPosition(38.0f, 251.0f);
					this.powerupNumberBg2.SetSize(200.0f, 200.0f);
					this.powerupNumberBg2.Anchors = Anchors.None;
					this.powerupNumberBg2.Visible = true;
					
					this.powerupNumberBg3.SetPosition(38.0f, 251.0f);
					this.powerupNumberBg3.SetSize(200.0f, 200.0f);
					this.powerupNumberBg3.Anchors = Anchors.None;
					this.powerupNumberBg3.Visible = true;
					
					this.powerupCountTxt1.SetPosition(617.0f, 365.0f);
					this.powerupCountTxt1.SetSize(214.0f, 36.0f);
					this.powerupCountTxt1.Anchors = Anchors.None;
					this.powerupCountTxt1.Visible = true;
					
					this.powerupCountTxt2.SetPosition(617.0f, 365.0f);
					this.powerupCountTxt2.SetSize(214.0f, 36.0f);
					this.powerupCountTxt2.Anchors = Anchors.None;
					this.powerupCountTxt2.Visible = true;
					
					this.powerupCountTxt3.SetPosition(617.0f, 365.0f);
					this.powerupCountTxt3.SetSize(214.0f, 36.0f);
					this.powerupCountTxt3.Anchors = Anchors.None;
					this.powerupCountTxt3.Visible = true;
				break;
				
				// Landscape branch, also taken for any orientation value other than Vertical.
				default:
					// The overlay and Panel_1 below fill this 960 by 544 area exactly from 0,0.
					this.DesignWidth = 960.0f;
					this.DesignHeight = 544.0f;
					
					this.blackOverlayPanel.SetPosition(0.0f, 0.0f);
					this.blackOverlayPanel.SetSize(960.0f, 544.0f);
					this.blackOverlayPanel.Anchors = Anchors.None;
					this.blackOverlayPanel.Visible = true;
					
					this.Panel_1.SetPosition(0.0f, 0.0f);
					this.Panel_1.SetSize(960.0f, 544.0f);
					this.Panel_1.Anchors = Anchors.None;
					this.Panel_1.Visible = true;
					
					// leafPanel overhangs the screen. x runs from -60 to 1044 (-60 + 1104) and y
					// from 0 to 562, so it extends 60 px past the left edge, 84 past the right and
					// 18 past the bottom. Panel_1 clips it to the 960x544 window.
					this.leafPanel.SetPosition(-60.0f, 0.0f);
					this.leafPanel.SetSize(1104.0f, 562.0f);
					this.leafPanel.Anchors = Anchors.Height | Anchors.Width;
					this.leafPanel.Visible = true;
					
					// Every position below is a child position inside this panel, and so a screen
					// position too.
					this.contentPanel.SetPosition(0.0f, 0.0f);
					this.contentPanel.SetSize(960.0f, 544.0f);
					this.contentPanel.Anchors = Anchors.Height | Anchors.Width;
					this.contentPanel.Visible = true;
					
					// Leaves 20 px at the left and right (20 + 920 = 940, 20 short of 960), 6 px
					// at the top and 37 at the bottom (6 + 501 = 507).
					this.bg.SetPosition(20.0f, 6.0f);
					this.bg.SetSize(920.0f, 501.0f);
					this.bg.Anchors = Anchors.Height | Anchors.Width;
					this.bg.Visible = true;
					
					// Bottom row of three buttons at y 437: rewards spans x 10 to 267,
					// achievements 273 to 636 and buyJewels 638 to 948. With heights of 109 or 108
					// they end at y 546 or 545, just below the 544 edge, where contentPanel's clip
					// trims them.
					this.rewardsBtn.SetPosition(10.0f, 437.0f);
					this.rewardsBtn.SetSize(257.0f, 109.0f);
					// These three bottom buttons take Height and Width anchors, while the buttons
					// placed after them take None.
					this.rewardsBtn.Anchors = Anchors.Height | Anchors.Width;
					this.rewardsBtn.Visible = true;
					
					this.achievementsBtn.SetPosition(273.0f, 437.0f);
					this.achievementsBtn.SetSize(363.0f, 108.0f);
					this.achievementsBtn.Anchors = Anchors.Height | Anchors.Width;
					this.achievementsBtn.Visible = true;
					
					this.buyJewelsBtn.SetPosition(638.0f, 437.0f);
					this.buyJewelsBtn.SetSize(310.0f, 109.0f);
					this.buyJewelsBtn.Anchors = Anchors.Height | Anchors.Width;
					this.buyJewelsBtn.Visible = true;
					
					this.buyPowerupsBtn.SetPosition(402.0f, 319.0f);
					this.buyPowerupsBtn.SetSize(132.0f, 93.0f);
					this.buyPowerupsBtn.Anchors = Anchors.None;
					this.buyPowerupsBtn.Visible = true;
					
					// tikiHutBtn spans y 251 to 360 (251 + 109), so displayJewelsBtn, which starts
					// at y 355, overlaps it by 5 px.
					this.tikiHutBtn.SetPosition(600.0f, 251.0f);
					this.tikiHutBtn.SetSize(275.0f, 109.0f);
					this.tikiHutBtn.Anchors = Anchors.None;
					this.tikiHutBtn.Visible = true;
					
					// displayJewelsBtn covers x 639 to 836 and y 355 to 436. totalJewelsTxt at
					// 653,380 and 127x36 ends at 780,416, entirely inside it.
					this.displayJewelsBtn.SetPosition(639.0f, 355.0f);
					this.displayJewelsBtn.SetSize(197.0f, 81.0f);
					this.displayJewelsBtn.Anchors = Anchors.None;
					this.displayJewelsBtn.Visible = true;
					
					// Top-right corner: x 865 to 937, leaving 23 px to the right edge.
					this.settingsBtn.SetPosition(865.0f, 16.0f);
					this.settingsBtn.SetSize(72.0f, 73.0f);
					this.settingsBtn.Anchors = Anchors.None;
					this.settingsBtn.Visible = true;
					
					// bestDistanceTxt sits below distanceTxt in the same left column. distanceTxt
					// (155,107) is 51 px tall to fit its 44-point font, against 38 px for this
					// 28-point label.
					this.bestDistanceTxt.SetPosition(149.0f, 181.0f);
					this.bestDistanceTxt.SetSize(229.0f, 38.0f);
					this.bestDistanceTxt.Anchors = Anchors.None;
					this.bestDistanceTxt.Visible = true;
					
					// A narrow 93 px box for the session jewel count, between the distance column
					// and the play-again button.
					this.jewelsTxt.SetPosition(422.0f, 175.0f);
					this.jewelsTxt.SetSize(93.0f, 32.0f);
					this.jewelsTxt.Anchors = Anchors.None;
					this.jewelsTxt.Visible = true;
					
					// Spans x 581 to 863 and y 91 to 207, the largest button on the landscape
					// screen.
					this.playAgainBtn.SetPosition(581.0f, 91.0f);
					this.playAgainBtn.SetSize(282.0f, 116.0f);
					this.playAgainBtn.Anchors = Anchors.None;
					this.playAgainBtn.Visible = true;
					
					// Right-aligned in InitializeWidget, so the total's last character stays near
					// x 780 (653 + 127).
					this.totalJewelsTxt.SetPosition(653.0f, 380.0f);
					this.totalJewelsTxt.SetSize(127.0f, 36.0f);
					this.totalJewelsTxt.Anchors = Anchors.None;
					this.totalJewelsTxt.Visible = true;
					
					this.distanceTxt.SetPosition(155.0f, 107.0f);
					this.distanceTxt.SetSize(241.0f, 51.0f);
					this.distanceTxt.Anchors = Anchors.None;
					this.distanceTxt.Visible = true;
					
					// Powerup row: x 105, 202 and 295 (steps of 97 and 93), y 340, 340 and 336,
					// each 70x72.
					this.powerup1.SetPosition(105.0f, 340.0f);
					this.powerup1.SetSize(70.0f, 72.0f);
					this.powerup1.Anchors = Anchors.None;
					this.powerup1.Visible = true;
					
					this.powerup2.SetPosition(202.0f, 340.0f);
					this.powerup2.SetSize(70.0f, 72.0f);
					this.powerup2.Anchors = Anchors.None;
					this.powerup2.Visible = true;
					
					this.powerup3.SetPosition(295.0f, 336.0f);
					this.powerup3.SetSize(70.0f, 72.0f);
					this.powerup3.Anchors = Anchors.None;
					this.powerup3.Visible = true;
					
					// Badge 1 spans x 145 to 181 and y 323 to 355, overlapping powerup1's
					// top-right corner (x 105 to 175, from y 340). Badges 2 and 3 sit over their
					// buttons the same way.
					this.powerupNumberBg1.SetPosition(145.0f, 323.0f);
					this.powerupNumberBg1.SetSize(36.0f, 32.0f);
					this.powerupNumberBg1.Anchors = Anchors.Height | Anchors.Width;
					this.powerupNumberBg1.Visible = true;
					
					this.powerupNumberBg2.SetPosition(245.0f, 323.0f);
					this.powerupNumberBg2.SetSize(36.0f, 32.0f);
					this.powerupNumberBg2.Anchors = Anchors.Height | Anchors.Width;
					this.powerupNumberBg2.Visible = true;
					
					this.powerupNumberBg3.SetPosition(339.0f, 323.0f);
					this.powerupNumberBg3.SetSize(36.0f, 32.0f);
					this.powerupNumberBg3.Anchors = Anchors.Height | Anchors.Width;
					this.powerupNumberBg3.Visible = true;
					
					// Count labels are 48x34, 12 px wider and 2 px taller than the badges, and
					// roughly centred on them. Label 1's centre is 140 + 24 = 164 against badge
					// 145 + 18 = 163; label 3 gives 333 + 24 = 357 against 339 + 18 = 357.
					this.powerupCountTxt1.SetPosition(140.0f, 322.0f);
					this.powerupCountTxt1.SetSize(48.0f, 34.0f);
					this.powerupCountTxt1.Anchors = Anchors.Height | Anchors.Width;
					this.powerupCountTxt1.Visible = true;
					
					this.powerupCountTxt2.SetPosition(240.0f, 322.0f);
					this.powerupCountTxt2.SetSize(48.0f, 34.0f);
					this.powerupCountTxt2.Anchors = Anchors.Height | Anchors.Width;
					this.powerupCountTxt2.Visible = true;
					
					this.powerupCountTxt3.SetPosition(333.0f, 322.0f);
					this.powerupCountTxt3.SetSize(48.0f, 34.0f);
					this.powerupCountTxt3.Anchors = Anchors.Height | Anchors.Width;
					this.powerupCountTxt3.Visible = true;
				break;
			}
			// Stored only after every widget is placed, so onShowing and onShown read the
			// orientation that was actually applied.
			this._currentLayoutOrientation = orientation;
		}
	}
}
