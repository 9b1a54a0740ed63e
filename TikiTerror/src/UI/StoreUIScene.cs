/*
 * Runs the store screen. It caches an item array per category, drives a horizontal product list,
 * and shows the focused item's price, name and description. It also slides a buy/wear panel in and
 * out, and reports each button press through events so the owner performs purchases, equips and
 * navigation. Whether the player owns or wears an item comes from delegates passed to the
 * constructor. List code indexes storeData by the current category, so data for a category has to
 * be set before that category's list is drawn. Dispose undoes the listener and sound registrations
 * made in the constructor.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Util;
using elsavex.Serialization.Collection;
using TikiTerror.Audio;
using TikiTerror.Config;
using TikiTerror.Powerup;
using TikiTerror.Store;
using TikiTerror.UI.Control;
using TikiTerror.View;

namespace TikiTerror.UI
{
	public partial class StoreUIScene : Scene, IDisposable
	{
		/// <summary>
		/// Each event is raised through EventUtil.NotifyEvent with this scene as sender; the
		/// category events fire after SetCurrentCategory has already switched the view.
		/// </summary>
		public event EventHandler OnBack;
		public event EventHandler OnMasks;
		public event EventHandler OnOutfits;
		public event EventHandler OnPowerups;
		public event EventHandler OnBuyCurrentItem;
		public event EventHandler OnWearCurrentItem;
		public event EventHandler OnBuyJewels;

        public delegate bool CanPlayerAffordItemCheck(StoreItemVO item);
        public delegate bool PlayerItemCheck(StoreCategory category, uint id);

		public JewelDisplayControl JewelDisplay;
		public StoreCategory CurrentCategory { get { return currentCategory; } }
		/// <summary>
		/// Indexes the current category's array with the focused cell's index; unlike
		/// getFocusItemData it has no null check, so it needs a focused cell and loaded data for
		/// the current category.
		/// </summary>
		public StoreItemVO CurrentItem { get { return storeData[currentCategory][productListController.FocusItem.Index]; } }

		/// <summary>
		/// Lookup key shared by initScoreParser and SetTotalJewels; both must use the same key for
		/// the jewel text to be filled in.
		/// </summary>
		private const string KEY_SCORE = "score";

		/// <summary>
		/// Starts at the enum's default value; SetCurrentCategory ignores requests for the value
		/// already held, so passing that default first changes nothing.
		/// </summary>
		private StoreCategory currentCategory;
		private PlayerItemCheck playerOwnsItem;
		private CanPlayerAffordItemCheck canPlayerAffordItem;    
		private PlayerItemCheck isPlayerWearingItem;
        private StringParser scoreParser;

        /// <summary>
        /// One item array per category, replaced wholesale by SetStoreCategoryData; list cells read
        /// it by index.
        /// </summary>
        private Dictionary<StoreCategory, StoreItemVO[]> storeData;
		private bool hasInitialized;

        private StoreItemListController<StoreListPanelItem> productListController;
        private SimpleButtonController getItBtnController;
        private SimpleButtonController wearItBtnController;

        /// <summary>
        /// The state the last slide targeted, not whether the animation has finished;
        /// setActionPanelVisibility compares against it to skip repeat requests.
        /// </summary>
        private bool actionPanelVisible;
        private Effect currentActionPanelEffect;
        /// <summary>
        /// Pending timer that shows the panel again after it was hidden; held so it can be stopped
        /// or restarted.
        /// </summary>
        private Effect currentActionPanelDelay;

        private PowerupType[] slottedPowerups;
        private PowerupUIBtnController[] powerupButtons;

		/// <summary>
		/// Widgets are built first, because every later step uses them. The delegates are stored,
		/// default power-up slots are fetched, the list controller and button controllers are
		/// created, and the sounds and button listeners are registered last.
		/// </summary>
		public StoreUIScene(PlayerItemCheck playerOwnsItem, PlayerItemCheck isPlayerWearingItem, CanPlayerAffordItemCheck canPlayerAffordItem)
		{
			this.playerOwnsItem = playerOwnsItem;
			this.isPlayerWearingItem = isPlayerWearingItem;
			this.canPlayerAffordItem = canPlayerAffordItem;

            slottedPowerups = ViewFactory.GetDefaultSlottedPowerups();

            InitializeWidget();

            initScoreParser();

            // Alpha 0 makes the scroll panel's own background transparent so the hut background
            // shows through.
            productListScrollPanel.PanelColor = new UIColor(0f, 0f, 0f, 0f);

            // init product list
            productListController = new StoreItemListController<StoreListPanelItem>(
                productListScrollPanel,
                updateProductListItem,
                createProductListItem
            );
            // Focus changes update the detail labels and hide the action panel.
            productListController.OnFocusedListItemChanged += HandleProductListControllerOnFocusedListItemChanged;

            // init data cache
            storeData = new Dictionary<StoreCategory, StoreItemVO[]>();

			JewelDisplay = new JewelDisplayControl(jewelsTxt);

            SimpleButtonController backBtnController = new SimpleButtonController(backBtn);
            wearItBtnController = new SimpleButtonController(wearItBtn);
            SimpleButtonController maskBtnController = new SimpleButtonController(maskBtn);
            SimpleButtonController powerUpBtnController = new SimpleButtonController(powerUpBtn);
            SimpleButtonController outfitBtnController = new SimpleButtonController(outfitBtn);
            getItBtnController = new SimpleButtonController(getItBtn);
            SimpleButtonController buyJewelsBtnController = new SimpleButtonController(buyJewelsBtn, jewelsTxt);

            // workaround for weird font rendering issue on VITA
            itemPriceTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            itemNameTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            itemDescriptionTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            jewelsTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";

            // set touch response
            itemPriceTxt.TouchResponse = false;
            // These widgets overlap the list or the action buttons; with touch response off they
            // do not take touches themselves.
            saleBadgeImg.TouchResponse = false;
            itemDescriptionTxt.TouchResponse = false;
            itemNameTxt.TouchResponse = false;
            bottomLeavesImg.TouchResponse = false;
            jewelImg.TouchResponse = false;
            // Reverses the Clip = true set in InitializeWidget so the price, badge and tray image
            // can extend past their panels.
            Panel_1.Clip = false;
            powerupPanel.Clip = false;
            powerupPanel.TouchResponse = false;

            // init powerup ui
            powerupButtons = PowerupUIBtnController.InitPowerupButtons(
                new Button[] { powerup1, powerup2, powerup3 },
                new Label[] { powerupCountTxt1, powerupCountTxt2, powerupCountTxt3 },
                slottedPowerups
            );

            // init sounds
            addSound();                        
            // Every handler added here is removed in Dispose through removeBtnListeners.
            addBtnListeners();       

            // Because the field is already true, the following call returns at its equality check
            // without moving the panel, so it stays at its layout position (Y 0).
            actionPanelVisible = true;
            setActionPanelVisibility(true, true);
		}

        /// <summary>
        /// Each path and count here is mirrored in removeSound; the pairs must stay matched when
        /// either list changes.
        /// </summary>
        private void addSound()
        {
            TikiSoundChannel.SFX.Get().AddSound("/Application/assets/audio/TTBTN5.wav", 1);
            TikiSoundChannel.SFX.Get().AddSound("/Application/assets/audio/TTBTN6.wav", 1);
            TikiSoundChannel.SFX.Get().AddSound("/Application/assets/audio/TTBTN4.wav", 10);
        }

        private void removeSound()
        {
            TikiSoundChannel.SFX.Get().RemoveSound("/Application/assets/audio/TTBTN5.wav", 1);
            TikiSoundChannel.SFX.Get().RemoveSound("/Application/assets/audio/TTBTN6.wav", 1);
            TikiSoundChannel.SFX.Get().RemoveSound("/Application/assets/audio/TTBTN4.wav", 10);
        }
        
        private void addBtnListeners()
        {
            backBtn.ButtonAction += HandleBackBtnButtonAction;
            wearItBtn.ButtonAction += HandleWearItBtnButtonAction;
            maskBtn.ButtonAction += HandleMaskBtnButtonAction;
            powerUpBtn.ButtonAction += HandlePowerUpBtnButtonAction;
            outfitBtn.ButtonAction += HandleOutfitBtnButtonAction;
            getItBtn.ButtonAction += HandleGetItBtnButtonAction;
            buyJewelsBtn.ButtonAction += HandleBuyJewelsBtnButtonAction;
        }

        private void removeBtnListeners()
        {
            backBtn.ButtonAction -= HandleBackBtnButtonAction;
            wearItBtn.ButtonAction -= HandleWearItBtnButtonAction;
            maskBtn.ButtonAction -= HandleMaskBtnButtonAction;
            powerUpBtn.ButtonAction -= HandlePowerUpBtnButtonAction;
            outfitBtn.ButtonAction -= HandleOutfitBtnButtonAction;
            getItBtn.ButtonAction -= HandleGetItBtnButtonAction;
            buyJewelsBtn.ButtonAction -= HandleBuyJewelsBtnButtonAction;
        }

        /// <summary>
        /// The parser starts with the score key set to "0", so text parsed before SetTotalJewels
        /// runs shows zero.
        /// </summary>
        private void initScoreParser()
        {
            Dictionary<string, string> scoreLookup = new Dictionary<string, string>()
			{
				{ KEY_SCORE, "0" }
			};
            scoreParser = new StringParser(scoreLookup);
        }

		protected override void OnShowing()
		{
			base.OnShowing();

			// The flag is set on the first showing only; later showings return after the base
			// call.
			if (hasInitialized) return;

            hasInitialized = true;
		}

		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);

            // The list controller is advanced once per frame from here.
            productListController.Update();
		}

        /// <summary>
        /// Each controller looks up the count for its own power-up type, so only slotted types are
        /// read from the dictionary.
        /// </summary>
        public void SetPowerupCounts(SerializableDictionary<PowerupType, int> powerupCount)
        {
            foreach(PowerupUIBtnController controller in powerupButtons)
            {
                controller.SetCount(powerupCount[controller.PowerupType]);
            }
        }

        /// <summary>
        /// Sets the data. It cache the data for each category, so it the first time you
        /// call this for a category will be treated as setting the initial data set
        /// and it will always show up in the list regardless of focus.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="data"></param>
        public void SetStoreCategoryData(StoreCategory category, StoreItemVO[] data)
        {
            // A second call for a category replaces the cached array and logs a warning instead of
            // merging the two.
            if (storeData.ContainsKey(category))
            {
                Console.WriteLine("Warning: Overwritting store data for category - " + Enum.GetName(typeof(StoreCategory), category));
                // replace with latest data
                storeData[category] = data;
            }
            else
            {
                storeData.Add(category, data);
            }

            // Only the visible category is refreshed, and the scroll position is kept (resetPos
            // false).
            if (category == currentCategory)
            {
                UpdateProductList(false /* resetPos */);
            }
        }

        // categories
        public void SetCurrentCategory(StoreCategory category)
        {
            if (category == currentCategory) return;

            currentCategory = category;

            // Sounds and tabs are updated before the list is rebuilt and scrolled back, and then
            // the action panel is slid in with animation.
            updateBtnSounds();
            updateCategoryBtns();
            UpdateProductList(true /* resetPos */);
   
            setActionPanelVisibility(true, false /* snapTo */);
        }

        public void UpdateProductList(bool resetPos)
        {
            // Length must be set before the cell refresh; if no data was set for the current
            // category, the dictionary indexer throws KeyNotFoundException.
            productListController.Length = storeData[currentCategory].Length;     
            productListController.UpdateCellContent(resetPos /* needAllCellUpdate */);
        }

        private void updateCategoryBtns()
        {
            // All tabs are re-enabled first so that only the current category's tab ends up
            // disabled.
            maskBtn.Enabled = true;
            outfitBtn.Enabled = true;
            powerUpBtn.Enabled = true;
            switch (currentCategory)
            {
                case StoreCategory.Masks:
                    maskBtn.Enabled = false;
                    break;
                case StoreCategory.Outfits:
                    outfitBtn.Enabled = false;
                    break;
                case StoreCategory.Powerups:
                    powerUpBtn.Enabled = false;
                    break;
            }
        }
        
        // btn sounds
        private void updateBtnSounds()
        {
            // Stays null for a category not listed below, which leaves both action buttons without
            // a touch sound.
            string soundName = null;
            switch (currentCategory)
            {
                case StoreCategory.Masks:
                    soundName = "/Application/assets/audio/TTBTN5.wav";
                    break;
                case StoreCategory.Outfits:
                    soundName = "/Application/assets/audio/TTBTN6.wav";
                    break;
                case StoreCategory.Powerups:
                    soundName = "/Application/assets/audio/TTBTN4.wav";
                    break;
            }
            
            getItBtnController.TouchSound = soundName;
            wearItBtnController.TouchSound = soundName;
        }

        private void updateFocusedItem()
        {
            StoreItemVO currItem = getFocusItemData();

            itemPriceTxt.Text = currItem.ActualPrice.ToString();
            itemNameTxt.Text = currItem.Name;
            itemDescriptionTxt.Text = currItem.Description;
        }

        private void resetShowActionPanelDelay()
        {
            cancelShowActionPanelDelay();
            // 750 milliseconds after the panel is hidden it slides back with animation, unless the
            // timer is cancelled or restarted first.
            currentActionPanelDelay = DelayedExecutor.CreateAndStart(
                750f /* delayMS */,
                () => {
                    setActionPanelVisibility(true /* visible */, false /* snapTo */);
                }
            );
        }

        private void cancelShowActionPanelDelay()
        {
            if (currentActionPanelDelay != null)
            {
                currentActionPanelDelay.Stop();
                currentActionPanelDelay = null;
            }
        }

        private void setActionPanelVisibility(bool visible, bool snapTo)
        {
            // The timer restarts before the equality check, so each hide request, even while
            // already hidden, postpones the return by another 750 ms.
            if (!visible) resetShowActionPanelDelay();
            
            if (visible == actionPanelVisible) return;
            
            actionPanelVisible = visible;
            
            cancelCurrentActionPanelEffect();

            // Buttons are refreshed before sliding in, and any pending show timer is dropped since
            // the panel is already coming back.
            if (actionPanelVisible)
            {
                updateActionBtn();
                cancelShowActionPanelDelay();
            }

            // Shown means Y 0; hidden means Y equal to the panel's height (137 in landscape),
            // which puts it fully below the clipping bottomPanel. snapTo moves it in 0 ms instead
            // of 500 ms.
            float targetY = actionPanelVisible ? 0f : actionPanel.Height;
            float duration = snapTo ? 0f : 500f;
            currentActionPanelEffect = new MoveEffect(actionPanel, duration, actionPanel.X, targetY, MoveEffectInterpolator.EaseOutQuad);
            currentActionPanelEffect.Start();
        }

        public void UpdateCurrentItemStatus()
        {
            updateActionBtn();    
        }

        private void updateActionBtn()
        {
            StoreItemVO currItem = getFocusItemData();
            // With no focused cell the buttons keep their previous visibility.
            if (currItem == null) return;
            
            if (playerOwnsItem(currentCategory, currItem.ID))
            {
                wearItBtn.Visible = true;
                // Owned items show the wear button, enabled and touchable only when the player is
                // not already wearing that item.
                wearItBtn.TouchResponse = wearItBtn.Enabled = !isPlayerWearingItem(currentCategory, currItem.ID);
                getItBtn.Visible = false;
            }
            else
            {
                wearItBtn.Visible = false;
                getItBtn.Visible = true;
            }          
        }

        private StoreItemVO getFocusItemData()
        {
            if (productListController.FocusItem == null) return null;
            
            return storeData[currentCategory][productListController.FocusItem.Index];
        }

        private void cancelCurrentActionPanelEffect()
        {
            if (currentActionPanelEffect == null) return;
            
            currentActionPanelEffect.Stop();
            currentActionPanelEffect = null;
        }

		// balance
        public void SetTotalJewels(int jewels)
        {
            SetTotalJewels(jewels, false);
        }
        public void SetTotalJewels(int jewels, bool snapTo)
        {
            // The jewel total is stored under the score key, then the string-table format is
            // parsed so the key's value replaces its placeholder.
            scoreParser.Lookup[KEY_SCORE] = StringUtil.CommaSeparate(jewels);
            string scoreDisplayStrFormat = UIStringTable.Get(UIStringID.gamescene_scoreTxt);
            jewelsTxt.Text = scoreParser.Parse(scoreDisplayStrFormat);
        }

        #region Event Handlers

        private void HandleProductListControllerOnFocusedListItemChanged(object sender, EventArgs e)
        {
            updateFocusedItem();
            // Moving focus hides the action panel; it returns after the 750 ms delay or when the
            // focused cell is tapped.
            setActionPanelVisibility(false, false);
        }

        private void HandleBackBtnButtonAction(object sender, TouchEventArgs e)
        {
            EventUtil.NotifyEvent(OnBack, this);
        }

        private void HandleWearItBtnButtonAction(object sender, TouchEventArgs e)
        {
            EventUtil.NotifyEvent(OnWearCurrentItem, this);
        }

        private void HandleMaskBtnButtonAction(object sender, TouchEventArgs e)
        {
            SetCurrentCategory(StoreCategory.Masks);
            EventUtil.NotifyEvent(OnMasks, this);
        }

        private void HandlePowerUpBtnButtonAction(object sender, TouchEventArgs e)
        {
            SetCurrentCategory(StoreCategory.Powerups);
            EventUtil.NotifyEvent(OnPowerups, this);
        }

        private void HandleOutfitBtnButtonAction(object sender, TouchEventArgs e)
        {
            SetCurrentCategory(StoreCategory.Outfits);
            EventUtil.NotifyEvent(OnOutfits, this);
        }

        private void HandleGetItBtnButtonAction(object sender, TouchEventArgs e)
        {
            EventUtil.NotifyEvent(OnBuyCurrentItem, this);
        }

        private void HandleBuyJewelsBtnButtonAction(object sender, TouchEventArgs e)
        {
            EventUtil.NotifyEvent(OnBuyJewels, this);
        }        

        private void updateProductListItem(StoreListPanelItem item)
        {
            // Each cell reads its item by index from the current category and looks up its
            // descriptor by category and item ID.
            StoreItemVO itemData = storeData[currentCategory][item.Index];
            StoreItemDescriptorVO descVO = AssetMappingLookup.GetStoreItemDescriptorById(currentCategory, itemData.ID);
            item.SetData(
                itemData,
                descVO,
                isPlayerWearingItem(currentCategory, itemData.ID)                
            );
        }

        private StoreListPanelItem createProductListItem()
        {
            StoreListPanelItem item = new StoreListPanelItem();
            // Each new cell gets its own tap detector wired to one shared handler.
            TapGestureDetector tapDetector = new TapGestureDetector();
            tapDetector.TapDetected += HandleTapDetectTapDetected;
            item.AddGestureDetector(tapDetector);
            return item;
        }

        private void HandleTapDetectTapDetected (object sender, TapEventArgs e)
        {
            StoreListPanelItem item = e.Source as StoreListPanelItem;
            // Tapping the focused cell brings the action panel straight back; tapping another cell
            // moves focus to it.
            if (item == productListController.FocusItem)
            {
                setActionPanelVisibility(true /* visible */, false /* snapTo */);
            }
            else
            {
                productListController.SetFocusItem(item);
            }
        }

        #endregion
        
        public void Dispose()
        {
            // The pending show timer is stopped first so its callback cannot touch the scene after
            // teardown.
            cancelShowActionPanelDelay();
            removeBtnListeners();
            removeSound();
        }
	}
}
