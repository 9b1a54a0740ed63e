/*
 * Builds one page of treasure information: a clipped gray panel holding six black labels, set out
 * as three title-and-amount pairs. The constructor runs InitializeWidget in horizontal
 * orientation. InitializeWidget creates the labels, attaches them to the panel, styles them, and
 * then calls SetWidgetLayout followed by UpdateLanguage. Both of those methods read the label
 * fields, so they can only run once the labels exist. SetWidgetLayout records the orientation it
 * applied in _currentLayoutOrientation, which InitializeDefaultEffect and StartDefaultEffect
 * switch on.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;

namespace TikiTerror.UI
{
	public class HiddenTreasurePanel : global::Sce.PlayStation.HighLevel.UI.Panel
	{
		private Sce.PlayStation.HighLevel.UI.Label Label_1;
		private Sce.PlayStation.HighLevel.UI.Label Label_2;
		private Sce.PlayStation.HighLevel.UI.Label Label_3;
		private Sce.PlayStation.HighLevel.UI.Label Label_4;
		private Sce.PlayStation.HighLevel.UI.Label Label_5;
		private Sce.PlayStation.HighLevel.UI.Label Label_6;
		
		/// <summary>
		/// Orientation last applied by SetWidgetLayout; it holds the enum's default value until the
		/// constructor's layout call sets it to Horizontal.
		/// </summary>
		private global::Sce.PlayStation.HighLevel.UI.LayoutOrientation _currentLayoutOrientation;

		#region Widget Intialization

		/// <summary>
		/// Entry point used by the constructor; it always starts in horizontal orientation, so a
		/// vertical layout needs a later SetWidgetLayout call.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Order matters here: labels are created and named, added as children, styled, and only
		/// then laid out and given text. SetWidgetLayout and UpdateLanguage dereference the label
		/// fields and would throw NullReferenceException if they ran before the labels were
		/// created.
		/// </summary>
		private void InitializeWidget(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			this.Label_1 = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.Label_1.Name = "Label_1";
			this.Label_2 = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.Label_2.Name = "Label_2";
			this.Label_3 = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.Label_3.Name = "Label_3";
			this.Label_4 = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.Label_4.Name = "Label_4";
			this.Label_5 = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.Label_5.Name = "Label_5";
			this.Label_6 = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.Label_6.Name = "Label_6";
			// Medium gray, fully opaque, at 0.6 on each RGB channel out of 1.0; Clip keeps the
			// labels' drawing inside the panel's bounds.
			this.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 1.0f);
			this.Clip = true;
			// Children are appended in label order, and the fields keep their references so layout
			// and text can be changed later.
			this.AddChildLast(this.Label_1);
			this.AddChildLast(this.Label_2);
			this.AddChildLast(this.Label_3);
			this.AddChildLast(this.Label_4);
			this.AddChildLast(this.Label_5);
			this.AddChildLast(this.Label_6);
			// All six labels share one style: opaque black, system font at size 25, regular
			// weight, and character-level line breaking. Text too long for the 214-pixel width
			// therefore wraps between any two characters, not only at word boundaries.
			this.Label_1.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Label_1.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_1.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.Label_2.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Label_2.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_2.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.Label_3.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Label_3.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_3.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.Label_4.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Label_4.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_4.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.Label_5.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Label_5.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_5.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.Label_6.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Label_6.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_6.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}

		/// <summary>
		/// Sets the panel's own size and each label's position, size, anchors and visibility; any
		/// value other than Vertical, including Horizontal, takes the default branch. Anchors are
		/// None throughout, so the labels keep fixed coordinates if the panel is resized.
		/// </summary>
		public void SetWidgetLayout(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			switch (orientation)
			{
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					// Portrait: a 544 by 960 panel where labels 1, 3 and 5 all sit at (61, 151)
					// and labels 2, 4 and 6 all sit at (61, 315).
					this.SetSize(544f, 960f);
					this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_1.SetPosition(61f, 151f);
					Label_1.SetSize(214f, 36f);
					Label_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_1.Visible = true;
					Label_2.SetPosition(61f, 315f);
					Label_2.SetSize(214f, 36f);
					Label_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_2.Visible = true;
					Label_3.SetPosition(61f, 151f);
					Label_3.SetSize(214f, 36f);
					Label_3.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_3.Visible = true;
					Label_4.SetPosition(61f, 315f);
					Label_4.SetSize(214f, 36f);
					Label_4.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_4.Visible = true;
					Label_5.SetPosition(61f, 151f);
					Label_5.SetSize(214f, 36f);
					Label_5.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_5.Visible = true;
					Label_6.SetPosition(61f, 315f);
					Label_6.SetSize(214f, 36f);
					Label_6.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_6.Visible = true;
					break;
				default:
					// Landscape: a 960 by 350 panel with three columns at x = 73, 360 and 646,
					// about 287 pixels apart, with titles at y = 53 and amounts at y = 275. The
					// rightmost label ends at 646 + 214 = 860 and the lower row at 275 + 36 = 311,
					// both inside the panel.
					this.SetSize(960f, 350f);
					this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_1.SetPosition(73f, 53f);
					Label_1.SetSize(214f, 36f);
					Label_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_1.Visible = true;
					Label_2.SetPosition(73f, 275f);
					Label_2.SetSize(214f, 36f);
					Label_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_2.Visible = true;
					Label_3.SetPosition(360f, 53f);
					Label_3.SetSize(214f, 36f);
					Label_3.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_3.Visible = true;
					Label_4.SetPosition(360f, 275f);
					Label_4.SetSize(214f, 36f);
					Label_4.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_4.Visible = true;
					Label_5.SetPosition(646f, 53f);
					Label_5.SetSize(214f, 36f);
					Label_5.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_5.Visible = true;
					Label_6.SetPosition(646f, 275f);
					Label_6.SetSize(214f, 36f);
					Label_6.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_6.Visible = true;
					break;
			}
			// Stored after the layout is applied, so the effect methods see the orientation
			// actually in use.
			_currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// Writes fixed English text: each odd-numbered label is a title and the even-numbered
		/// label below it shows the earned amount. Nothing here depends on orientation or on
		/// runtime data.
		/// </summary>
		public void UpdateLanguage()
		{
			Label_1.Text = "Treasure";
			Label_2.Text = "Earned: 500";
			Label_3.Text = "Treasure";
			Label_4.Text = "Earned: 500";
			Label_5.Text = "Treasure";
			Label_6.Text = "Earned: 500";
		}

		#endregion
		/// <summary>
		/// Branches on the orientation stored by SetWidgetLayout; a value other than Vertical or
		/// Horizontal matches neither case.
		/// </summary>
		public void InitializeDefaultEffect()
		{
			switch (_currentLayoutOrientation)
			{
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					break;
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal:
					break;
			}
		}
		
		/// <summary>
		/// Reads the same stored orientation as InitializeDefaultEffect, so SetWidgetLayout should
		/// run first whenever the orientation changes.
		/// </summary>
		public void StartDefaultEffect()
		{
			switch (_currentLayoutOrientation)
			{
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					break;
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal:
					break;
			}
		}
		
		/// <summary>
		/// Builds the whole widget tree at once, so every label field is non-null once construction
		/// finishes.
		/// </summary>
		public HiddenTreasurePanel() 
		{
			InitializeWidget();
		}
	}
}
