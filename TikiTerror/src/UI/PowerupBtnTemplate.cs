/*
 * Builds a panel of styled template buttons, one per powerup look, and copies a template's images
 * onto other buttons on request. The constructor first runs InitializeWidget, which creates the
 * four buttons, gives each a custom background image and lays them out for the chosen orientation.
 * It then maps powerup types to those buttons. Callers pass a target button and a powerup type to
 * ApplyPowerupTypeToButton. That method looks up the template and gives the target a fresh copy of
 * the template's image settings, leaving the target's position unchanged. The layout orientation
 * is stored so the effect methods can branch on it.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;

using TikiTerror.Powerup;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System.Collections.Generic;


namespace TikiTerror.UI
{
    public class PowerupBtnTemplate : Panel
    {
        /// <summary>
        /// Template buttons whose styling is copied elsewhere; they are created in InitializeWidget
        /// and are null until it runs.
        /// </summary>
        private Button handOfGodBtnTemplate;
        private Button ufoBtnTemplate;
        private Button jewelBtnTemplate;
        private Button extraLivesBtnTemplate;

        /// <summary>
        /// Maps powerup types to template buttons; filled in the constructor after
        /// InitializeWidget, with entries for HandOfGod, UFO and ExtraLives only.
        /// </summary>
        private Dictionary<Powerup.PowerupType, Button> lookup;

        #region Default Layout

        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Creates and names each button, adds it as a child, styles it, then positions everything
        /// through SetWidgetLayout; the buttons must exist before they can be styled or laid out.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            handOfGodBtnTemplate = new global::Sce.PlayStation.HighLevel.UI.Button();
            handOfGodBtnTemplate.Name = "handOfGodBtnTemplate";
            ufoBtnTemplate = new global::Sce.PlayStation.HighLevel.UI.Button();
            ufoBtnTemplate.Name = "ufoBtnTemplate";
            jewelBtnTemplate = new global::Sce.PlayStation.HighLevel.UI.Button();
            jewelBtnTemplate.Name = "jewelBtnTemplate";
            extraLivesBtnTemplate = new global::Sce.PlayStation.HighLevel.UI.Button();
            extraLivesBtnTemplate.Name = "extraLivesBtnTemplate";

            // Opaque mid-grey background; Clip keeps children drawn inside the panel's bounds.
            this.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 1.0f);
            this.Clip = true;
            this.AddChildLast(this.handOfGodBtnTemplate);
            this.AddChildLast(this.ufoBtnTemplate);
            this.AddChildLast(this.jewelBtnTemplate);
            this.AddChildLast(extraLivesBtnTemplate);

            this.handOfGodBtnTemplate.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.handOfGodBtnTemplate.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 25, FontStyle.Regular);
            this.handOfGodBtnTemplate.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            // The normal, pressed and disabled states all use the same image file, so the button
            // looks the same in every state; a zero nine-patch margin stretches the whole image to
            // the button size.
            this.handOfGodBtnTemplate.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_handofgod_btn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_handofgod_btn.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_handofgod_btn.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
            };

            this.ufoBtnTemplate.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.ufoBtnTemplate.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System,25,FontStyle.Regular);
            this.ufoBtnTemplate.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            this.ufoBtnTemplate.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(0,0,0,0)
            };

            this.jewelBtnTemplate.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.jewelBtnTemplate.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 25, FontStyle.Regular);
            this.jewelBtnTemplate.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            this.jewelBtnTemplate.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_mask_btn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_mask_btn.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_mask_btn.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
            };

            this.extraLivesBtnTemplate.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.extraLivesBtnTemplate.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 25, FontStyle.Regular);
            this.extraLivesBtnTemplate.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            this.extraLivesBtnTemplate.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/gameui_extraLife.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/gameui_extraLife.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/GameUI/gameui_extraLife.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
            };

            // Layout runs after all children are created, because it sets the position and size of
            // each one.
            this.SetWidgetLayout(orientation);
            this.UpdateLanguage();
        }

        /// <summary>
        /// Sizes the panel and places every button for the given orientation, then records that
        /// orientation. Only Vertical has its own case; every other value falls to the landscape
        /// (960x544) layout.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation) {
            case LayoutOrientation.Vertical:
                this.SetSize(544f, 960f);
                this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                    
                this.handOfGodBtnTemplate.SetPosition(737f, 476f);
                this.handOfGodBtnTemplate.SetSize(214f, 56f);
                this.handOfGodBtnTemplate.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.handOfGodBtnTemplate.Visible = true;

                this.ufoBtnTemplate.SetPosition(737f, 476f);
                this.ufoBtnTemplate.SetSize(214f, 56f);
                this.ufoBtnTemplate.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ufoBtnTemplate.Visible = true;

                this.jewelBtnTemplate.SetPosition(737f, 476f);
                this.jewelBtnTemplate.SetSize(214f, 56f);
                this.jewelBtnTemplate.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.jewelBtnTemplate.Visible = true;

                this.extraLivesBtnTemplate.SetPosition(737f, 476f);
                this.extraLivesBtnTemplate.SetSize(214f, 56f);
                this.extraLivesBtnTemplate.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.extraLivesBtnTemplate.Visible = true;

                break;

            default:
                this.SetSize(960f, 544f);
                this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                
                // In landscape, all buttons are 69x73 at y=240. Their x positions order them left
                // to right as jewel (353), UFO (429), hand of god (506), extra lives (587). Worked
                // gaps: 353+69=422, so the gap to 429 is 7; 429+69=498, gap 8 to 506; 506+69=575,
                // gap 12 to 587.
                this.handOfGodBtnTemplate.SetPosition(506f, 240f);
                this.handOfGodBtnTemplate.SetSize(69f, 73f);
                this.handOfGodBtnTemplate.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.handOfGodBtnTemplate.Visible = true;

                this.ufoBtnTemplate.SetPosition(429f, 240f);
                this.ufoBtnTemplate.SetSize(69f, 73f);
                this.ufoBtnTemplate.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.ufoBtnTemplate.Visible = true;
                
                this.jewelBtnTemplate.SetPosition(353f, 240f);
                this.jewelBtnTemplate.SetSize(69f, 73f);
                this.jewelBtnTemplate.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.jewelBtnTemplate.Visible = true;

                this.extraLivesBtnTemplate.SetPosition(587f, 240f);
                this.extraLivesBtnTemplate.SetSize(69f, 73f);
                this.extraLivesBtnTemplate.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
                this.extraLivesBtnTemplate.Visible = true;

                break;

            }
            // Stored last, so it always matches the layout just applied; InitializeDefaultEffect
            // and StartDefaultEffect switch on it.
            _currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// Localize the string resources and media resources based on the language/locale.
        /// </summary>
        public void UpdateLanguage()
        {
        }

        #endregion
        /// <summary>
        /// Initialize default effect of UI when playing screen in. Should call this before any UI effect started.
        /// </summary>
        public void InitializeDefaultEffect()
        {
            switch(this._currentLayoutOrientation) {
            case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
                break;

            default:
                break;

            }
        }

        /// <summary>
        /// Start default UI Effect when playing screen in. scene should call this method when playing screen in.
        /// </summary>
        public void StartDefaultEffect()
        {
            switch(this._currentLayoutOrientation) {
            case global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
                break;

            default:
                break;

            }
        }

        /// <summary>
        /// Written only by SetWidgetLayout; stays at the enum default until that runs, which the
        /// constructor ensures through InitializeWidget.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;

        public PowerupBtnTemplate()
        {
            // Must come before the lookup is built, because the dictionary stores the button
            // references that InitializeWidget assigns; built earlier, it would hold nulls.
            this.InitializeWidget();
            this.lookup = new Dictionary<PowerupType, global::Sce.PlayStation.HighLevel.UI.Button>() {
                {PowerupType.HandOfGod, this.handOfGodBtnTemplate},
                {PowerupType.UFO, this.ufoBtnTemplate},
                {PowerupType.ExtraLives, this.extraLivesBtnTemplate}
            };
        }

        Button getButtonTemplateFor(PowerupType powerupType){
            // Fails the assertion for a type without an entry, with a message that names the type;
            // jewelBtnTemplate has no entry in the lookup.
            Common.Assert(
                lookup.ContainsKey(powerupType),
                "Powerup type does not have an associated template: " + powerupType
            );
            // If the assertion does not stop execution, a missing key here throws
            // KeyNotFoundException from the dictionary indexer.
            return lookup[powerupType];
        }

        /// <summary>
        /// Applies powerup universal button state to a button panel, including custom image, but no position
        /// </summary>
        /// <param name="target">Target button panel.</param>
        /// <param name="powerupType">Powerup type.</param>
        public void ApplyPowerupTypeToButton(Button target, PowerupType powerupType){
            // Only the CustomImage is transferred. Position, size, font and style of the target
            // are left unchanged.
            Button template = getButtonTemplateFor(powerupType);
            // The target receives a new settings object, so it does not share the template's
            // settings instance.
            target.CustomImage = cloneCustomImage(template.CustomImage);
        }

        /// <summary>
        /// Builds new image settings whose three ImageAssets are reloaded from the source file
        /// paths and whose nine-patch margin is assigned from the source.
        /// </summary>
        CustomButtonImageSettings cloneCustomImage(CustomButtonImageSettings img){
            return new CustomButtonImageSettings () {
                BackgroundDisabledImage = cloneImageAsset(img.BackgroundDisabledImage),
                BackgroundNormalImage = cloneImageAsset(img.BackgroundNormalImage),
                BackgroundPressedImage = cloneImageAsset(img.BackgroundPressedImage),
                BackgroundNinePatchMargin = img.BackgroundNinePatchMargin
            };
        }
        /// <summary>
        /// Creates a new ImageAsset from the same file path, so the copy and the source are
        /// separate asset objects.
        /// </summary>
        ImageAsset cloneImageAsset(ImageAsset source){
            // Null is passed through, so an image slot left unset on the template stays unset on
            // the copy.
            if (source == null) return null;
            return new ImageAsset(source.FilePath);
        }
    }
}
