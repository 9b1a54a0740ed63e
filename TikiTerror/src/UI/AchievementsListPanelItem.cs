/*
 * A list row showing one achievement: a stretched background image with name, description and
 * jewel-reward labels. The constructor builds the widgets in horizontal layout, switches their
 * fonts to a bundled font file and hides the jewel label; SetAchievement then replaces the
 * placeholder text and dims the row when the current user has not completed the achievement.
 */
using System ;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.Powerup;
using TikiTerror.Config;
using TikiTerror.Achievement;

namespace TikiTerror.UI
{
	public class AchievementsListPanelItem : ListPanelItem
	{
		private ImageBox bgImg;
		private Label nameTxt;
		private Label descTxt;
		private Label jewelTxt;
		private LayoutOrientation _currentLayoutOrientation;
		
		/// <summary>
		/// Parameterless form used by the constructor; it always builds the horizontal layout.
		/// </summary>
		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{
			bgImg = new ImageBox();
			bgImg.Name = "bgImg";
			nameTxt = new Label();
			nameTxt.Name = "nameTxt";
			descTxt = new Label();
			descTxt.Name = "descTxt";
			jewelTxt = new Label();
			jewelTxt.Name = "jewelTxt";
			// Transparent background so only the cell image is drawn behind the labels.
			this.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			this.AddChildLast(bgImg);
			this.AddChildLast(nameTxt);
			this.AddChildLast(descTxt);
			this.AddChildLast(jewelTxt);
			bgImg.Image = new ImageAsset("/Application/assets/UI/Achievement/achievement_cell.png");
			bgImg.ImageScaleType = ImageScaleType.Stretch;
			nameTxt.TextColor = new UIColor(1.0f, 0.8627451f, 0f, 1f);
			nameTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			nameTxt.LineBreak = LineBreak.Character;
			descTxt.TextColor = new UIColor(0.21568628f, 0.09411765f, 0f, 1f);
			descTxt.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
			descTxt.LineBreak = LineBreak.Word;
			jewelTxt.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
			jewelTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			jewelTxt.LineBreak = LineBreak.Character;
			jewelTxt.HorizontalAlignment = HorizontalAlignment.Right;
			this.SetWidgetLayout(orientation);
			this.UpdateLanguage();
		}
		
		/// <summary>
		/// Any orientation other than Vertical falls into the default branch, which gives a 617 by
		/// 118 row with the jewel label hidden.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch(orientation)
			{
				case LayoutOrientation.Vertical:
					this.SetSize(544f, 960f);
					this.Anchors = Anchors.None;
					bgImg.SetPosition(377f, -78f);
					bgImg.SetSize(200f, 200f);
					bgImg.Anchors = Anchors.None;
					bgImg.Visible = true;
					nameTxt.SetPosition(7f, 6f);
					nameTxt.SetSize(214f, 36f);
					nameTxt.Anchors = Anchors.None;
					nameTxt.Visible = true;
					descTxt.SetPosition(21f, 60f);
					descTxt.SetSize(214f, 36f);
					descTxt.Anchors = Anchors.None;
					descTxt.Visible = true;
					jewelTxt.SetPosition(424f, 52f);
					jewelTxt.SetSize(214f, 36f);
					jewelTxt.Anchors = Anchors.None;
					jewelTxt.Visible = true;
					break;
				default:
					this.SetSize(617f, 118f);
					this.Anchors = Anchors.None;
					bgImg.SetPosition(0f, 14f);
					bgImg.SetSize(617f, 91f);
					bgImg.Anchors = Anchors.None;
					bgImg.Visible = true;
					nameTxt.SetPosition(88f, 24f);
					nameTxt.SetSize(394f, 36f);
					nameTxt.Anchors = Anchors.None;
					nameTxt.Visible = true;
					descTxt.SetPosition(88f, 47f);
					descTxt.SetSize(394f, 44f);
					descTxt.Anchors = Anchors.None;
					descTxt.Visible = true;
					jewelTxt.SetPosition(482f, 56f);
					jewelTxt.SetSize(88f, 36f);
					jewelTxt.Anchors = Anchors.None;
					jewelTxt.Visible = false;
					
					break;
			}
			
			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Sets placeholder text only; SetAchievement overwrites all three labels with real values.
		/// </summary>
		public void UpdateLanguage()
		{
			nameTxt.Text = "Achievement Name";
			descTxt.Text = "REACH 10000000M";
			jewelTxt.Text = "2500";
		}
		
		public void InitializeDefaultEffect()
		{
			switch(_currentLayoutOrientation)
			{
				default:
					break;
			}
		}
		
		public void StartDefaultEffect()
		{
			switch(_currentLayoutOrientation)
			{
				default:
					break;
			}
			return;
		}
		
		/// <summary>
		/// Static creator with no arguments returning ListPanelItem; each call returns a fresh row.
		/// </summary>
		public static ListPanelItem Creator()
		{
			return new AchievementsListPanelItem() ;
		}
		
		public AchievementsListPanelItem () : base ()
		{
			this.InitializeWidget();
			// The font files are set after InitializeWidget, so the widgets are built and laid out
			// first and only the font source changes here.
			nameTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			descTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			jewelTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			// Hidden here after layout; a later SetWidgetLayout call with Vertical would make it
			// visible again.
			jewelTxt.Visible = false;
		
		}
		
		public void SetAchievement(AchievementVO achievement)
		{
			nameTxt.Text = achievement.Name;
			descTxt.Text = achievement.Description;
			jewelTxt.Text = achievement.JewelReward.ToString();
			
			// Rows for achievements whose ID is not in the user's completed list are drawn at half
			// opacity, completed ones at full.
			if(!AppManager.User.CompletedAchievements.Contains(achievement.ID))
			{
				this.Alpha = 0.5f;
			}
			else
			{
				this.Alpha = 1;
			}
		}
	}
}
