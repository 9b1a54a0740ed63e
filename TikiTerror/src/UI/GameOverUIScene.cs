/*
 * Runs the game-over screen. After the generated widget tree is built, it wraps the buttons in
 * controllers that play touch sounds and binds three powerup buttons to the user's inventory
 * counts. It fills the jewel and distance labels by putting formatted numbers into localized
 * templates through two StringParser instances. Each button press becomes one of the scene's
 * public events, raised with the scene as sender, so whoever owns the scene decides what happens
 * next. Order matters in the constructor: widgets must exist before anything touches them, and the
 * button handlers are attached last.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.Powerup;
using TikiTerror.User;
using TikiTerror.UI.Control;
using System.Linq;

namespace TikiTerror.UI
{
	public partial class GameOverUIScene : Sce.PlayStation.HighLevel.UI.Scene 
	{
		/// <summary>
		/// Lookup keys for the two StringParser instances. The same names appear as the {score} and
		/// {distance} tokens that UpdateLanguage first writes into the labels.
		/// </summary>
		private const string KEY_SCORE = "score";
		private const string KEY_DISTANCE = "distance";

		public GameOverUIScene()
		{
			// Must come first. It creates every widget field, applies the horizontal layout and
			// writes the placeholder texts, and every later line in this constructor dereferences
			// those fields.
			InitializeWidget();
			
			// The overlay panel is visible and opaque black, and in landscape it covers the whole
			// 960x544 area, so this alpha of 0 is the only thing hiding it.
			blackOverlayPanel.Alpha = 0.0f;
			
			// Each parser starts with "0" as the value for its key, so a template parsed before
			// any setter runs shows zero.
			initScoreParser();
			initDistanceParser();
			
			// No reference to these controllers is kept here. Buttons given a TouchSound path get
			// that sound; settingsBtn and displayJewelsBtn are given none.
			new SimpleButtonController(settingsBtn);
			new SimpleButtonController(playAgainBtn) {TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new SimpleButtonController(tikiHutBtn) {TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			// displayJewelsBtn is paired with the label that shows the jewel total.
			new SimpleButtonController(displayJewelsBtn, totalJewelsTxt);
			new SimpleButtonController(buyJewelsBtn) {TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new SimpleButtonController(buyPowerupsBtn) {TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new SimpleButtonController(rewardsBtn) {TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new SimpleButtonController(achievementsBtn) {TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new SimpleButtonController(buyJewelsBtn) {TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			
			// Pairs the three buttons and the three count labels with the powerup types; GetAll is
			// turned into an array first. The returned controllers are what UpdatePowerupBtns
			// loops over, so this must come before that call.
			powerupButtons 
				= PowerupUIBtnController.InitPowerupButtons(new Button[] { powerup1, powerup2, powerup3 }
					, new Label[] { powerupCountTxt1, powerupCountTxt2, powerupCountTxt3 }
					, (PowerupTypeExtensions.GetAll()).ToArray());
				
			// The buttons show the counts as of this call until UpdatePowerupBtns runs again.
			UpdatePowerupBtns();
			
			// In the landscape layout the label lies inside displayJewelsBtn's area and is added
			// after it. With its touch response off, touches there can reach the button.
			totalJewelsTxt.TouchResponse = false;
			
			//Switch the font to our walibi font
			distanceTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			// These run after InitializeWidget has given each label a system UIFont, and change
			// only the font file of that font object.
			bestDistanceTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			jewelsTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			totalJewelsTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			
			powerupCountTxt1.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			powerupCountTxt2.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			powerupCountTxt3.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			
			// Built after the overlay alpha is zeroed. tikiHutBtn, displayJewelsBtn and the three
			// powerup buttons are not in the button list it receives.
			dialogAnim = new DialogAnimationControl(Panel_1, leafPanel, blackOverlayPanel
				, new Button[] { settingsBtn, playAgainBtn, buyPowerupsBtn, settingsBtn, rewardsBtn, 
				buyJewelsBtn, achievementsBtn }, false);
			
			// removeBtnEvents detaches exactly the handlers attached here.
			addBtnEvents();
		}
		
		/// <summary>
		/// Updates the buttons to use the amounts and disabled states based on the user data
		/// </summary>
		public void UpdatePowerupBtns()
		{
			// Reads through AppManager.User, so the user must be loaded before the scene is built
			// or refreshed.
			var userInv = AppManager.User.Inventory;
			
			foreach(var powerupBtn in powerupButtons)
			{
				// Touch response is turned off on every controller on each refresh, whatever the
				// count.
				powerupBtn.TouchResponse = false;
				// A button is enabled only when its count is above zero. For example, a count of 0
				// disables the button and passes 0 to SetCount, while a count of 3 enables it and
				// passes 3.
				powerupBtn.Enabled = userInv.PowerupInventory[powerupBtn.PowerupType] > 0;
				powerupBtn.SetCount(userInv.PowerupInventory[powerupBtn.PowerupType]);
			}
		}

		/// <summary>
		/// One controller per powerup button, in the order powerup1, powerup2, powerup3; set by the
		/// constructor.
		/// </summary>
		PowerupUIBtnController[] powerupButtons;
		/// <summary>
		/// Shared by SetSessionJewels and SetTotalJewels. Each call overwrites the score value and
		/// then parses, so Lookup always holds the value from the latest call.
		/// </summary>
		StringParser scoreParser;
		/// <summary>
		/// Shared in the same way by SetSessionDistance and SetBestDistance.
		/// </summary>
		StringParser distanceParser;

		private void initScoreParser()
		{
			this.scoreParser = new StringParser(new Dictionary<string, string>() {
				{KEY_SCORE, "0"}
			});
		}
		
		private void initDistanceParser()
		{
			this.distanceParser = new StringParser(new Dictionary<string, string>() {
				{KEY_DISTANCE, "0"}
			});
		}

		public void SetSessionJewels(int jewels)
		{
			// The one-argument overloads pass false for snapTo.
			SetSessionJewels(jewels, false);
		}

		public void SetSessionJewels(int jewels, bool snapTo)
		{
			// Stores the formatted number under the score key, then parses the localized score
			// template with it. Only jewelsTxt changes.
			this.scoreParser.Lookup[KEY_SCORE] = StringUtil.CommaSeparate(jewels);
			string s = UIStringTable.Get(UIStringID.gamescene_scoreTxt);
			jewelsTxt.Text = scoreParser.Parse(s);
		}
		
		public void SetTotalJewels(int jewels)
		{
			SetTotalJewels(jewels, false);
		}

		public void SetTotalJewels(int jewels, bool snapTo)
		{
			// Same template and parser as SetSessionJewels, but the result goes to totalJewelsTxt.
			this.scoreParser.Lookup[KEY_SCORE] = StringUtil.CommaSeparate(jewels);
			string s = UIStringTable.Get(UIStringID.gamescene_scoreTxt);
			totalJewelsTxt.Text = scoreParser.Parse(s);
		}

		public void SetSessionDistance(uint distance)
		{
			SetSessionDistance(distance, false);
		}

		public void SetSessionDistance(uint distance, bool snapTo)
		{
			// The distance is unsigned, so it cannot be negative. The localized distance template,
			// not the {distance}m text from UpdateLanguage, becomes the label's text.
			this.distanceParser.Lookup[KEY_DISTANCE] = StringUtil.CommaSeparate(distance);
			string s = UIStringTable.Get(UIStringID.gamescene_distanceTxt);
			distanceTxt.Text = distanceParser.Parse(s);
		}

		public void SetBestDistance(uint bestDistance)
		{
			SetBestDistance(bestDistance, false);
		}

		public void SetBestDistance(uint bestDistance, bool snapTo)
		{
			// Reuses distanceParser and the same template as SetSessionDistance; only the target
			// label differs.
			this.distanceParser.Lookup[KEY_DISTANCE] = StringUtil.CommaSeparate(bestDistance);
			string s = UIStringTable.Get(UIStringID.gamescene_distanceTxt);
			bestDistanceTxt.Text = distanceParser.Parse(s);
		}
		
		/// <summary>
		/// Hookup Events to view actions
		/// </summary>
		private void addBtnEvents()
		{
			// Both displayJewelsBtn and buyJewelsBtn end up raising OnBuyJewels, and tikiHutBtn
			// raises OnStore.
			this.playAgainBtn.ButtonAction += handlePlayAgainBtnButtonAction;
			this.settingsBtn.ButtonAction += HandleSettingsBtnButtonAction;
			this.buyPowerupsBtn.ButtonAction += HandleBuyPowerupsBtnButtonAction;
			this.tikiHutBtn.ButtonAction += HandleTikiHutBtnButtonAction;
			this.displayJewelsBtn.ButtonAction += HandleDisplayJewelsBtnButtonAction;
			this.rewardsBtn.ButtonAction += HandleRewardsBtnButtonAction;
			this.achievementsBtn.ButtonAction += HandleAchievementsBtnButtonAction;
			this.buyJewelsBtn.ButtonAction += HandleBuyJewelsBtnButtonAction;
		}


		/// <summary>
		/// Remove button events
		/// </summary>
		private void removeBtnEvents()
		{
			// Must match addBtnEvents handler for handler; any handler left out here stays
			// attached.
			playAgainBtn.ButtonAction -= handlePlayAgainBtnButtonAction;
			settingsBtn.ButtonAction -= HandleSettingsBtnButtonAction;
			buyPowerupsBtn.ButtonAction -= HandleBuyPowerupsBtnButtonAction;
			tikiHutBtn.ButtonAction -= HandleTikiHutBtnButtonAction;
			displayJewelsBtn.ButtonAction -= HandleDisplayJewelsBtnButtonAction;
			rewardsBtn.ButtonAction -= HandleRewardsBtnButtonAction;
			achievementsBtn.ButtonAction -= HandleAchievementsBtnButtonAction;
			buyJewelsBtn.ButtonAction -= HandleBuyJewelsBtnButtonAction;
		}


		public event EventHandler OnPlayAgain;

		private void handlePlayAgainBtnButtonAction (object sender, TouchEventArgs e)
		{
			// Each handler passes its event and this scene as sender to EventUtil.NotifyEvent.
			EventUtil.NotifyEvent(OnPlayAgain, this);
		}

		public event EventHandler OnBuyPowerups;
		public event EventHandler OnBuyJewels;
		
		public event EventHandler OnAchievements;
		public event EventHandler OnStore;

		private void HandleAchievementsBtnButtonAction(object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnAchievements, this);
		}
	
		private void HandleDisplayJewelsBtnButtonAction(object sender, TouchEventArgs e)
		{
			// Raises OnBuyJewels, the same event as HandleBuyJewelsBtnButtonAction.
			EventUtil.NotifyEvent(OnBuyJewels, this);
		}

		private void HandleTikiHutBtnButtonAction (object sender, TouchEventArgs e)
		{
			// tikiHutBtn maps to OnStore rather than to an event of its own.
			EventUtil.NotifyEvent(OnStore, this);
		}

		private void HandleBuyPowerupsBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnBuyPowerups, this);
		}

		public event EventHandler OnRewards;

		private void HandleSettingsBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnSettings, this);
		}
		
		public event EventHandler OnSettings;

		private void HandleBuyJewelsBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnBuyJewels, this);
		}

		private void HandleRewardsBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnRewards, this);
		}
		
		/// <summary>
		/// Assigned once in the constructor and exposed as a public field.
		/// </summary>
		public DialogAnimationControl dialogAnim;
	}
}
