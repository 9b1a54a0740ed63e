/*
 * Builds a scene with a title, a hint line, a back button and a page panel holding four
 * HiddenTreasurePanel pages, all over a white full-screen background. The constructor creates and
 * styles the widgets in horizontal orientation, lays them out and fills in their text. Only after
 * that does it subscribe to the back button, because backBtn is null until InitializeWidget runs.
 * A back press is turned into the scene's OnBack event, leaving any reaction to OnBack
 * subscribers. SetWidgetLayout can be called again to switch between the portrait and landscape
 * arrangements.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using elsavex;

namespace TikiTerror.UI
{
	public class HiddenTreasureUIScene : global::Sce.PlayStation.HighLevel.UI.Scene
	{
		private global::Sce.PlayStation.HighLevel.UI.Panel sceneBackgroundPanel;
		/// <summary>
		/// Holds the four treasure pages; each page is a full HiddenTreasurePanel with its own six
		/// labels.
		/// </summary>
		private global::Sce.PlayStation.HighLevel.UI.PagePanel treasurePanels;
		private global::Sce.PlayStation.HighLevel.UI.Button backBtn;
		private global::Sce.PlayStation.HighLevel.UI.Label Label_1;
		private global::Sce.PlayStation.HighLevel.UI.Label Label_2;
		
		/// <summary>
		/// Orientation last applied by SetWidgetLayout, which onShowing and onShown read.
		/// </summary>
		private global::Sce.PlayStation.HighLevel.UI.LayoutOrientation _currentLayoutOrientation;
		#region Widget Intialization

		/// <summary>
		/// Always starts in landscape; portrait needs a later SetWidgetLayout(Vertical) call.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Creates every widget, attaches it to RootWidget, adds the pages and styles the text.
		/// Only then does it call layout and text, because both of those dereference the widget
		/// fields.
		/// </summary>
		private void InitializeWidget(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			this.sceneBackgroundPanel = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.sceneBackgroundPanel.Name = "sceneBackgroundPanel";
			this.treasurePanels = new global::Sce.PlayStation.HighLevel.UI.PagePanel();
			this.treasurePanels.Name = "treasurePanels";
			this.backBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.backBtn.Name = "backBtn";
			this.Label_1 = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.Label_1.Name = "Label_1";
			this.Label_2 = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.Label_2.Name = "Label_2";
			this.sceneBackgroundPanel.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			// The background panel is added first, so the children added after it are drawn over
			// it.
			this.RootWidget.AddChildLast(this.sceneBackgroundPanel);
			this.RootWidget.AddChildLast(this.treasurePanels);
			this.RootWidget.AddChildLast(this.backBtn);
			this.RootWidget.AddChildLast(this.Label_1);
			this.RootWidget.AddChildLast(this.Label_2);
			
			//create pagepanels
			this.treasurePanels.AddPage(new HiddenTreasurePanel());
			// Pages are added in order; each page's constructor lays out its own labels in
			// landscape, whatever orientation the scene uses.
			this.treasurePanels.AddPage(new HiddenTreasurePanel());
			this.treasurePanels.AddPage(new HiddenTreasurePanel());
			this.treasurePanels.AddPage(new HiddenTreasurePanel());
			// The button and both labels use black text in the size 25 system font, and the labels
			// wrap at any character.
			this.backBtn.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.backBtn.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_1.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Label_1.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_1.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.Label_2.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Label_2.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, (global::System.Int32)25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.Label_2.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}

		/// <summary>
		/// Any value other than Vertical uses the landscape branch. DesignWidth and DesignHeight
		/// are set to match the chosen orientation. The background is anchored on all four sides so
		/// it stretches with the root widget.
		/// </summary>
		public void SetWidgetLayout(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			switch (orientation)
			{
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					this.DesignWidth = 544f;
					this.DesignHeight = 960f;
					sceneBackgroundPanel.SetPosition(0f, 0f);
					sceneBackgroundPanel.SetSize(544f, 960f);
					sceneBackgroundPanel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Right | global::Sce.PlayStation.HighLevel.UI.Anchors.Bottom;
					sceneBackgroundPanel.Visible = true;
					// Portrait keeps backBtn and Label_2 at their landscape coordinates and moves
					// only the title and the page panel.
					treasurePanels.SetPosition(409f, 276f);
					treasurePanels.SetSize(100f, 50f);
					treasurePanels.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					treasurePanels.Visible = true;
					backBtn.SetPosition(42f, 12f);
					backBtn.SetSize(214f, 56f);
					backBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					backBtn.Visible = true;
					Label_1.SetPosition(426f, 20f);
					Label_1.SetSize(214f, 36f);
					Label_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_1.Visible = true;
					Label_2.SetPosition(81f, 150f);
					Label_2.SetSize(214f, 36f);
					Label_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_2.Visible = true;
					break;
				default:
					this.DesignWidth = 960f;
					this.DesignHeight = 544f;
					sceneBackgroundPanel.SetPosition(0f, 0f);
					sceneBackgroundPanel.SetSize(960f, 544f);
					sceneBackgroundPanel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Right | global::Sce.PlayStation.HighLevel.UI.Anchors.Bottom;
					sceneBackgroundPanel.Visible = true;
					// The landscape page area spans x = 56 to 873 and y = 131 to 505, inside the
					// 960 by 544 design size; Label_2 gets 651 pixels of width here instead of
					// 214.
					treasurePanels.SetPosition(56f, 131f);
					treasurePanels.SetSize(817f, 374f);
					treasurePanels.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					treasurePanels.Visible = true;
					backBtn.SetPosition(42f, 12f);
					backBtn.SetSize(214f, 56f);
					backBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					backBtn.Visible = true;
					Label_1.SetPosition(357f, 22f);
					Label_1.SetSize(214f, 36f);
					Label_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_1.Visible = true;
					Label_2.SetPosition(81f, 150f);
					Label_2.SetSize(651f, 36f);
					Label_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
					Label_2.Visible = true;
					break;
			}
			// Stored only after every widget has been placed.
			_currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// Fixed English strings for the button, the title and the hint line; InitializeWidget
		/// calls this once after layout.
		/// </summary>
		public void UpdateLanguage()
		{
			backBtn.Text = "Back";
			Label_1.Text = "Hidden Treasure";
			Label_2.Text = "Keep Playing To Find All the Hidden Treasure";
		}

		#endregion
		
		/// <summary>
		/// Has the EventHandler signature and branches on the stored orientation; a value other
		/// than Vertical or Horizontal matches neither case.
		/// </summary>
		void onShowing(object sender, global::System.EventArgs e)
		{
			switch (_currentLayoutOrientation)
			{
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					break;
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal:
					break;
			}
		}
		void onShown(object sender, global::System.EventArgs e)
		{
			switch (_currentLayoutOrientation)
			{
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					break;
				case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal:
					break;
			}
		}

		//event for back button
		public event EventHandler OnBack;
		/// <summary>
		/// InitializeWidget must run before addBtnListeners, because backBtn is null until it is
		/// created there.
		/// </summary>
		public HiddenTreasureUIScene() 
		{
			InitializeWidget();
			addBtnListeners();
		}
		/// <summary>
		/// Each call adds one more subscription, so calling it twice without removeBtnListeners in
		/// between would raise OnBack twice for each press.
		/// </summary>
		private void addBtnListeners()
		{
			backBtn.ButtonAction += HandleBackBtnButtonAction;
		}
		
		/// <summary>
		/// Detaches the same method that addBtnListeners attached, after which back presses no
		/// longer reach OnBack.
		/// </summary>
		private void removeBtnListeners()
		{
			backBtn.ButtonAction -= HandleBackBtnButtonAction;
		}

		/// <summary>
		/// Forwards a back press by handing the OnBack delegate and this scene to
		/// elsavex.Util.EventUtil.NotifyEvent; the touch arguments are not passed on.
		/// </summary>
		private void HandleBackBtnButtonAction (object sender, TouchEventArgs e)
		{
			elsavex.Util.EventUtil.NotifyEvent(OnBack,this);
		}
	}
}
