/*
 * Builds and runs a jewel-store screen as a UI Scene. The screen has a backdrop overlay, animated
 * dialog panels, a vertical grid of six jewel-pack items, a claim-purchases button, a close button
 * and a jewel counter label. The constructor creates and lays out the widgets, subscribes the
 * input handlers, registers a button sound and configures the grid. The grid gets no data until
 * InitJewelPackList stores the product list and pack config and starts item requests;
 * onUpdateListItem then fills each item from both lists at the same index. Taps are not handled
 * here but forwarded as OnBack, OnJewelPackSelected and OnClaimPreviousPurchases, and Dispose
 * removes the sound and the handlers added in the constructor.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.UI.Control;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.Store;
using TikiTerror.Audio;

namespace TikiTerror.UI
{
	public class BuyJewelsUIScene : global::Sce.PlayStation.HighLevel.UI.Scene, global::System.IDisposable
	{
		/// <summary>
		/// Added to the root before Panel_1, so the dialog is stacked above it; its only child,
		/// Panel_2, is the opaque black fill.
		/// </summary>
		private Panel blackOverlayPanel;
		private Panel Panel_2;
		private Panel Panel_1;
		private Panel leafPanel;
		private Panel contentPanel;
		private Panel window;
		private ImageBox bgImg;
		private ImageBox titleImg;
		private GridListPanel jewelPackList;
		private Button claimPurchasesBtn;
		private Button closeBtn;
		private ImageBox buyJewelsImg;
		private global::Sce.PlayStation.HighLevel.UI.Label jewelCountTxt;
		/// <summary>
		/// Records the orientation last applied by SetWidgetLayout.
		/// </summary>
		private global::Sce.PlayStation.HighLevel.UI.LayoutOrientation _currentLayoutOrientation;

		public event System.EventHandler OnBack;

		public event System.EventHandler<JewelPackSelectedEventArgs> OnJewelPackSelected;

		public event System.EventHandler OnClaimPreviousPurchases;

		/// <summary>
		/// Both lists are null until InitJewelPackList runs and are read by the same item index, so
		/// entry i of each must describe the same pack.
		/// </summary>
		private InAppPurchaseProductList productList;
		/// <summary>
		/// Needs at least ItemCount (6) entries, since onUpdateListItem indexes it with every item
		/// index from 0 to 5.
		/// </summary>
		private List<JewelPackConfigVO> jewelPackConfig;
		/// <summary>
		/// Wraps jewelCountTxt; created once in the constructor and only replaceable from inside
		/// this class.
		/// </summary>
		public TikiTerror.UI.Control.JewelDisplayControl JewelDisplay {
			get;
			private set;
		}
		/// <summary>
		/// Built in the constructor over Panel_1, leafPanel, the overlay and both buttons.
		/// </summary>
		public TikiTerror.UI.Control.DialogAnimationControl dialogAnim;

		/// <summary>
		/// Default constructor. Sets up the UI.
		/// </summary>
		public BuyJewelsUIScene()
		{
			// Must run first: every following line dereferences widgets that InitializeWidget
			// creates.
			InitializeWidget();
			// The controller instances are not kept in any field here; one is made for each
			// button.
			new SimpleButtonController(closeBtn);
			new SimpleButtonController(claimPurchasesBtn);

			addBtnListeners();

			// Set after InitializeWidget so these values apply to the 283 by 191 items sized by
			// SetWidgetLayout.
			jewelPackList.ItemHorizontalGap = 0f;
			jewelPackList.ItemVerticalGap = 10f;
			jewelPackList.SnapScroll = false;
			// Fixed at six whatever the lengths of the lists passed to InitJewelPackList.
			jewelPackList.ItemCount = 6;
			// Transparent so the stretched bgImg behind the list shows through.
			jewelPackList.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			// The updater is called for items after StartItemRequest, which only InitJewelPackList
			// calls.
			jewelPackList.SetListItemUpdater(onUpdateListItem);

			JewelDisplay = new JewelDisplayControl(jewelCountTxt);

			dialogAnim = new DialogAnimationControl(Panel_1, leafPanel, blackOverlayPanel, new [] { closeBtn, claimPurchasesBtn }, false);
			// InitializeWidget sets Clip true on both panels; turning it off here lets Panel_2,
			// which is 980 by 564 at (-10, -10), reach past the overlay's 960 by 544 bounds.
			blackOverlayPanel.Clip = false;
			Panel_2.Clip = false;

			// Registers the sound that the selection handler plays; Dispose removes it again.
			addSound ();
		}

		private void addSound()
		{
			// The path and count must match the RemoveSound call in removeSound.
			TikiSoundChannel.SFX.Get ().AddSound ("/Application/assets/audio/TTBTN4.wav", 1);
		}

		private void removeSound()
		{
			TikiSoundChannel.SFX.Get ().RemoveSound ("/Application/assets/audio/TTBTN4.wav", 1);
		}

		/// <summary>
		/// Each handler is added exactly once here and removed once in removeBtnListeners; calling
		/// this twice would make every tap fire its event twice.
		/// </summary>
		private void addBtnListeners()
		{
			closeBtn.ButtonAction += HandleBackBtnButtonAction;
			jewelPackList.SelectItemChanged += HandleJewelPackListSelectItemChanged;
			claimPurchasesBtn.ButtonAction += HandleClaimPurchasesBtnButtonAction;
		}

		private void removeBtnListeners()
		{
			closeBtn.ButtonAction -= HandleBackBtnButtonAction;
			jewelPackList.SelectItemChanged -= HandleJewelPackListSelectItemChanged;
			claimPurchasesBtn.ButtonAction -= HandleClaimPurchasesBtnButtonAction;
		}


		/// <summary>
		/// Must be called after construction for the grid to show any pack.
		/// </summary>
		public void InitJewelPackList(InAppPurchaseProductList productList, List<JewelPackConfigVO> jewelPackConfig)
		{
			this.productList = productList;
			this.jewelPackConfig = jewelPackConfig;
			// Runs after both fields are assigned because the item updater it triggers reads them.
			jewelPackList.StartItemRequest();
		}

		/// <summary>
		/// Called when the jewel pack list selected item has been changed.
		/// </summary>
		/// <param name="sender">The <see cref="System.Object"/> that fired the event.</param>
		/// <param name="e">The <see cref="ListPanelItemSelectChangedEventArgs"/> instance containing the
		/// event data.</param>
		private void HandleJewelPackListSelectItemChanged(object sender, ListPanelItemSelectChangedEventArgs e)
		{
			// Converts the grid's selected index into the scene's own event args; index 3 gives
			// SelectedIndex 3, matching productList[3] and jewelPackConfig[3].
			JewelPackSelectedEventArgs evt = new JewelPackSelectedEventArgs();
			evt.SelectedIndex = e.Index;
			
			// The click sound plays before listeners are notified.
			TikiSoundChannel.SFX.Get ().PlaySound ("/Application/assets/audio/TTBTN4.wav");
			EventUtil.NotifyEvent(OnJewelPackSelected, this, evt);
		}

		private void HandleBackBtnButtonAction(object sender, TouchEventArgs e)
		{
			// Nothing in this class hides the scene; subscribers decide what closing means.
			EventUtil.NotifyEvent(OnBack, this);
		}

		private void HandleClaimPurchasesBtnButtonAction(object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnClaimPreviousPurchases, this);
		}

		/// <summary>
		/// Called when [update list item].
		/// </summary>
		/// <param name="item">The <see cref="ListPanelItem"/> to be updated.</param>
		private void onUpdateListItem(ListPanelItem item)
		{
			// The cast holds because InitializeWidget sets JewelPackListPanelItem.Creator as the
			// item creator; any other creator would make it throw InvalidCastException.
			JewelPackListPanelItem listItem = (JewelPackListPanelItem)item;
			
			// Fetch productListId and jewelPackConfigId
			InAppPurchaseProduct inAppProduct = productList[listItem.Index];
			// For item index 2 this reads productList[2] and jewelPackConfig[2]; the descriptor is
			// then looked up by that config's ID, not by the index.
			JewelPackConfigVO jewelPackConfigItem = jewelPackConfig[listItem.Index];
			JewelPackDescriptorVO jewelPackDescriptorVo = AssetMappingLookup.GetJewelPackDescriptorById(jewelPackConfigItem.ID);
			
			listItem.SetProduct(inAppProduct, jewelPackConfigItem, jewelPackDescriptorVo);
		}

		/// <summary>
		/// Releases only what the constructor registered: the button sound and the three event
		/// subscriptions.
		/// </summary>
		public void Dispose()
		{
			removeSound ();
			removeBtnListeners();
		}

		private void InitializeWidget()
		{
			// The constructor always builds the horizontal 960 by 544 layout.
			InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Creates all widgets, builds the parent tree, sets their look, then applies the layout
		/// and text; child order within each parent sets stacking, so bgImg lies under the list and
		/// buttons in window.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			this.blackOverlayPanel = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.blackOverlayPanel.Name = "blackOverlayPanel";
			this.Panel_2 = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.Panel_2.Name = "Panel_2";
			this.Panel_1 = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.Panel_1.Name = "Panel_1";
			this.leafPanel = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.leafPanel.Name = "leafPanel";
			this.contentPanel = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.contentPanel.Name = "contentPanel";
			this.window = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.window.Name = "window";
			this.bgImg = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.bgImg.Name = "bgImg";
			this.titleImg = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.titleImg.Name = "titleImg";
			this.jewelPackList = new global::Sce.PlayStation.HighLevel.UI.GridListPanel(global::Sce.PlayStation.HighLevel.UI.GridListScrollOrientation.Vertical);
			this.jewelPackList.Name = "jewelPackList";
			this.claimPurchasesBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.claimPurchasesBtn.Name = "claimPurchasesBtn";
			this.closeBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.closeBtn.Name = "closeBtn";
			this.buyJewelsImg = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.buyJewelsImg.Name = "buyJewelsImg";
			this.jewelCountTxt = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.jewelCountTxt.Name = "jewelCountTxt";
			// blackOverlayPanel
			this.RootWidget.AddChildLast(this.blackOverlayPanel);
			// Panel_1
			this.RootWidget.AddChildLast(this.Panel_1);
			// The overlay is transparent itself; visible darkness comes from Panel_2, whose color
			// has alpha 1.
			this.blackOverlayPanel.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 0.0f);
			this.blackOverlayPanel.Clip = true;
			// Panel_2
			this.blackOverlayPanel.AddChildLast(this.Panel_2);
			this.Panel_2.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.Panel_2.Clip = true;
			// Panel_1 and leafPanel have zero alpha, so only their children are visible.
			this.Panel_1.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			this.Panel_1.Clip = true;
			// leafPanel
			this.Panel_1.AddChildLast(this.leafPanel);
			// contentPanel
			this.Panel_1.AddChildLast(this.contentPanel);
			this.leafPanel.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			this.leafPanel.Clip = true;
			this.contentPanel.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 0.0f);
			this.contentPanel.Clip = true;
			// window
			this.contentPanel.AddChildLast(this.window);
			// buyJewelsImg
			this.contentPanel.AddChildLast(this.buyJewelsImg);
			// jewelCountTxt
			this.contentPanel.AddChildLast(this.jewelCountTxt);
			this.window.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 0.0f);
			this.window.Clip = true;
			// bgImg
			this.window.AddChildLast(this.bgImg);
			// titleImg
			this.window.AddChildLast(this.titleImg);
			// jewelPackList
			this.window.AddChildLast(this.jewelPackList);
			// claimPurchasesBtn
			this.window.AddChildLast(this.claimPurchasesBtn);
			// closeBtn
			this.window.AddChildLast(this.closeBtn);
			// Stretched, so the image fills whatever size SetWidgetLayout gives the box.
			this.bgImg.Image = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/JewelStore/iap_bg.png");
			this.bgImg.ImageScaleType = global::Sce.PlayStation.HighLevel.UI.ImageScaleType.Stretch;
			this.titleImg.Image = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/JewelStore/iap_title.png");
			this.titleImg.ImageScaleType = global::Sce.PlayStation.HighLevel.UI.ImageScaleType.Stretch;
			this.jewelPackList.ScrollBarVisibility = global::Sce.PlayStation.HighLevel.UI.ScrollBarVisibility.Invisible;
			// This creator fixes the item type that onUpdateListItem casts to.
			this.jewelPackList.SetListItemCreator(JewelPackListPanelItem.Creator);
			this.claimPurchasesBtn.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.claimPurchasesBtn.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.claimPurchasesBtn.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			// Normal and pressed use the same image, so the pressed state shows no image change; a
			// zero nine-patch margin stretches the whole image.
			this.claimPurchasesBtn.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
			{BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/restorePurchaseBtn.png"),
			BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/restorePurchaseBtn.png"),
			BackgroundDisabledImage = null,
			BackgroundNinePatchMargin = new global::Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)};
			this.closeBtn.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.closeBtn.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.closeBtn.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.closeBtn.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
			{BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/closeBtn.png"),
			BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/closeBtn.png"),
			BackgroundDisabledImage = null,
			BackgroundNinePatchMargin = new global::Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)};
			this.buyJewelsImg.Image = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/displayjewelsBtn.png");
			this.buyJewelsImg.ImageScaleType = global::Sce.PlayStation.HighLevel.UI.ImageScaleType.Stretch;
			// Opaque yellow-green text for the jewel count.
			this.jewelCountTxt.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1.0f, 0.0f, 1.0f);
			this.jewelCountTxt.Font = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 28, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.jewelCountTxt.LineBreak = global::Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			// Right-aligned, so a longer count grows leftward inside the 127-pixel-wide label.
			this.jewelCountTxt.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Right;
			// Layout must follow creation because it positions every widget built above.
			this.SetWidgetLayout(orientation);
			this.UpdateLanguage();
		}
		
		/// <summary>
		/// Horizontal sets a 960 by 544 design size with anchors; any other orientation takes the
		/// portrait branch with 544 by 960 and no anchors.
		/// </summary>
		public void SetWidgetLayout(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			if(orientation == global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal) {
				this.DesignWidth = 960.0f;
				this.DesignHeight = 544.0f;
				this.blackOverlayPanel.SetPosition(0.0f, 0.0f);
				this.blackOverlayPanel.SetSize(960.0f, 544.0f);
				this.blackOverlayPanel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.blackOverlayPanel.Visible = true;
				// Extends 10 pixels past every screen edge: -10 + 980 = 970, which is 960 + 10.
				this.Panel_2.SetPosition(-10.0f, -10.0f);
				this.Panel_2.SetSize(980.0f, 564.0f);
				this.Panel_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.Panel_2.Visible = true;
				this.Panel_1.SetPosition(0.0f, 0.0f);
				this.Panel_1.SetSize(960.0f, 544.0f);
				this.Panel_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.Panel_1.Visible = true;
				// Spans x from -60 to 1044 and y from 0 to 562, overhanging the 960 by 544 Panel_1
				// by 60 left, 84 right and 18 below.
				this.leafPanel.SetPosition(-60.0f, 0.0f);
				this.leafPanel.SetSize(1104.0f, 562.0f);
				this.leafPanel.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				this.leafPanel.Visible = true;
				this.contentPanel.SetPosition(0.0f, 0.0f);
				this.contentPanel.SetSize(960.0f, 544.0f);
				this.contentPanel.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Bottom | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Right);
				this.contentPanel.Visible = true;
				this.window.SetPosition(0.0f, 0.0f);
				this.window.SetSize(960.0f, 544.0f);
				this.window.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				this.window.Visible = true;
				// Covers x 15 to 935 and y 41 to 523, leaving margins around the list.
				this.bgImg.SetPosition(15.0f, 41.0f);
				this.bgImg.SetSize(920.0f, 482.0f);
				this.bgImg.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				this.bgImg.Visible = true;
				this.titleImg.SetPosition(201.0f, 0.0f);
				this.titleImg.SetSize(464.0f, 80.0f);
				this.titleImg.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.titleImg.Visible = true;
				// At 283 wide with no horizontal gap, three items fit across 891 (849 pixels), so
				// six items make two rows; 2 × 191 plus one 10-pixel gap is 392, within the 431
				// height.
				this.jewelPackList.SetPosition(28.0f, 75.0f);
				this.jewelPackList.SetSize(891.0f, 431.0f);
				this.jewelPackList.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				this.jewelPackList.Visible = true;
				this.jewelPackList.ItemWidth = 283.0f;
				this.jewelPackList.ItemHeight = 191.0f;
				// Sits in the top-left corner; closeBtn mirrors it at the top right (873 + 80 =
				// 953).
				this.claimPurchasesBtn.SetPosition(7.0f, 18.0f);
				this.claimPurchasesBtn.SetSize(172.0f, 88.0f);
				this.claimPurchasesBtn.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				this.claimPurchasesBtn.Visible = true;
				this.closeBtn.SetPosition(873.0f, 19.0f);
				this.closeBtn.SetSize(80.0f, 80.0f);
				this.closeBtn.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Right | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				this.closeBtn.Visible = true;
				// Starts 19 pixels above contentPanel's top edge; the counter label below is
				// placed inside its 675 to 872 horizontal span.
				this.buyJewelsImg.SetPosition(675.0f, -19.0f);
				this.buyJewelsImg.SetSize(197.0f, 105.0f);
				this.buyJewelsImg.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				this.buyJewelsImg.Visible = true;
				// Placed over buyJewelsImg so the count is drawn on that image.
				this.jewelCountTxt.SetPosition(688.0f, 29.0f);
				this.jewelCountTxt.SetSize(127.0f, 36.0f);
				this.jewelCountTxt.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors)(global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				this.jewelCountTxt.Visible = true;
			
			}
			else {
				// Portrait
				this.DesignWidth = 544.0f;
				this.DesignHeight = 960.0f;
				this.blackOverlayPanel.SetPosition(-45.0f, 223.0f);
				this.blackOverlayPanel.SetSize(100.0f, 100.0f);
				this.blackOverlayPanel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.blackOverlayPanel.Visible = true;
				this.Panel_2.SetPosition(588.0f, 173.0f);
				this.Panel_2.SetSize(100.0f, 100.0f);
				this.Panel_2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.Panel_2.Visible = true;
				this.Panel_1.SetPosition(208.0f, 201.0f);
				this.Panel_1.SetSize(100.0f, 100.0f);
				this.Panel_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.Panel_1.Visible = true;
				this.leafPanel.SetPosition(277.0f, 125.0f);
				this.leafPanel.SetSize(100.0f, 100.0f);
				this.leafPanel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.leafPanel.Visible = true;
				this.contentPanel.SetPosition(236.0f, 185.0f);
				this.contentPanel.SetSize(100.0f, 100.0f);
				this.contentPanel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.contentPanel.Visible = true;
				this.window.SetPosition(200.0f, 60.0f);
				this.window.SetSize(100.0f, 100.0f);
				this.window.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.window.Visible = true;
				this.bgImg.SetPosition(434.0f, 104.0f);
				this.bgImg.SetSize(200.0f, 200.0f);
				this.bgImg.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.bgImg.Visible = true;
				this.titleImg.SetPosition(358.0f, -68.0f);
				this.titleImg.SetSize(200.0f, 200.0f);
				this.titleImg.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.titleImg.Visible = true;
				this.jewelPackList.SetPosition(18.0f, 66.0f);
				this.jewelPackList.SetSize(100.0f, 50.0f);
				this.jewelPackList.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.jewelPackList.Visible = true;
				this.jewelPackList.ItemWidth = 544.0f;
				this.jewelPackList.ItemHeight = 960.0f;
				this.claimPurchasesBtn.SetPosition(149.0f, 60.0f);
				this.claimPurchasesBtn.SetSize(214.0f, 56.0f);
				this.claimPurchasesBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.claimPurchasesBtn.Visible = true;
				this.closeBtn.SetPosition(22.0f, 16.0f);
				this.closeBtn.SetSize(214.0f, 56.0f);
				this.closeBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.closeBtn.Visible = true;
				this.buyJewelsImg.SetPosition(653.0f, -62.0f);
				this.buyJewelsImg.SetSize(200.0f, 200.0f);
				this.buyJewelsImg.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.buyJewelsImg.Visible = true;
				this.jewelCountTxt.SetPosition(720.0f, 26.0f);
				this.jewelCountTxt.SetSize(214.0f, 36.0f);
				this.jewelCountTxt.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.jewelCountTxt.Visible = true;
			
			}
			
			// Updated last, after either branch has set every widget.
			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Called at the end of InitializeWidget, before the constructor wraps this label in
		/// JewelDisplay.
		/// </summary>
		public void UpdateLanguage()
		{
			this.jewelCountTxt.Text = "{jewels}";
		}
		
		private void onShowing(object sender, global::System.EventArgs e)
		{
		}
		
		private void onShown(object sender, global::System.EventArgs e)
		{
		}
	}
}
