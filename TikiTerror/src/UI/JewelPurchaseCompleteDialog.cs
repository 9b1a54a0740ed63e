/*
 * Popup that confirms a jewel pack purchase. InitializeWidget builds the widget tree, applies a
 * default layout and fills in placeholder text. The constructor then replaces that text with the
 * product name and the pack's jewel value, changes the container image to the pack's store image,
 * and swaps the built-in show and hide effects for a SmallDialogAnimationControl. When the dialog
 * shows, it plays the in animation. Pressing OK requests a hide, which the Hiding handler cancels
 * once, plays the out animation, and then repeats.
 */
using System;
using Sce.PlayStation.HighLevel.UI;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Services;

namespace TikiTerror.UI
{
	public class JewelPurchaseCompleteDialog : Dialog
	{
        private Panel contentPanel;
        private Panel blackOverlayPanel;
        private Panel Panel_1;
        private ImageBox bgImg;
        private Button okBtn;
        private ImageBox jewelContainerImg;
        private ImageBox jewelImg;
        private Label jewelPackTxt;
        private Label msgTxt;
        private Label jewelAmntAddedTxt;
        /// <summary>
        /// Written by SetWidgetLayout and switched on by onShowing and onShown.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;
        /// <summary>
        /// Drives the in and out animations on blackOverlayPanel and Panel_1, replacing ShowEffect
        /// and HideEffect.
        /// </summary>
        private Control.SmallDialogAnimationControl animControl;
        
        /// <summary>
        /// Uses the landscape layout unless an orientation is given.
        /// </summary>
        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Builds the hierarchy dialog → contentPanel → {blackOverlayPanel, Panel_1}, with every
        /// image, label and the button inside Panel_1. It then positions the widgets and sets
        /// placeholder text. Every widget field is null until this runs.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            contentPanel = new Panel();
            contentPanel.Name = "contentPanel";
            blackOverlayPanel = new Panel();
            blackOverlayPanel.Name = "blackOverlayPanel";
            Panel_1 = new Panel();
            Panel_1.Name = "Panel_1";
            bgImg = new ImageBox();
            bgImg.Name = "bgImg";
            okBtn = new Button();
            okBtn.Name = "okBtn";
            jewelContainerImg = new ImageBox();
            jewelContainerImg.Name = "jewelContainerImg";
            jewelImg = new ImageBox();
            jewelImg.Name = "jewelImg";
            jewelPackTxt = new Label();
            jewelPackTxt.Name = "jewelPackTxt";
            msgTxt = new Label();
            msgTxt.Name = "msgTxt";
            jewelAmntAddedTxt = new Label();
            jewelAmntAddedTxt.Name = "jewelAmntAddedTxt";
            // 
            // JewelPurchaseCompleteDialog
            // 
            this.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0f);
            this.AddChildLast(contentPanel);
            // The constructor sets these effects back to null so they do not run alongside
            // animControl.
            this.ShowEffect = new Sce.PlayStation.HighLevel.UI.BunjeeJumpEffect();
            this.HideEffect = new Sce.PlayStation.HighLevel.UI.TiltDropEffect();
            // 
            // contentPanel
            // 
            contentPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            contentPanel.Clip = true;
            // The overlay is added before Panel_1, so it comes first in the child order, behind
            // the popup contents.
            contentPanel.AddChildLast(blackOverlayPanel);
            contentPanel.AddChildLast(Panel_1);
            // 
            // blackOverlayPanel
            // 
            blackOverlayPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 1f);
            blackOverlayPanel.Clip = true;
            // 
            // Panel_1
            // 
            Panel_1.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            Panel_1.Clip = true;
            Panel_1.AddChildLast(bgImg);
            Panel_1.AddChildLast(okBtn);
            Panel_1.AddChildLast(jewelContainerImg);
            Panel_1.AddChildLast(jewelImg);
            Panel_1.AddChildLast(jewelPackTxt);
            Panel_1.AddChildLast(msgTxt);
            Panel_1.AddChildLast(jewelAmntAddedTxt);
            // 
            // bgImg
            // 
            bgImg.Image = new ImageAsset("/Application/assets/UI/Shared/popup_bg_large.png");
            bgImg.ImageScaleType = ImageScaleType.Stretch;
            // 
            // okBtn
            // 
            okBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            okBtn.TextFont = new UIFont(FontAlias.System, 25f, FontStyle.Regular);
            okBtn.Style = ButtonStyle.Custom;
            okBtn.CustomImage = new CustomButtonImageSettings() {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/okBtn.png") ,
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/okBtn.png") ,
                BackgroundDisabledImage = null  ,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            // 
            // jewelContainerImg
            // 
            jewelContainerImg.Image = new ImageAsset("/Application/assets/UI/JewelStore/iap_jewelFour.png");
            jewelContainerImg.ImageScaleType = ImageScaleType.Stretch;
            // 
            // jewelImg
            // 
            jewelImg.Image = new ImageAsset("/Application/assets/UI/JewelStore/iap_jewel.png");
            jewelImg.ImageScaleType = ImageScaleType.Stretch;
            // 
            // jewelPackTxt
            // 
            jewelPackTxt.TextColor = new UIColor(0.2156863f, 0.09411765f, 0f, 1f);
            jewelPackTxt.Font = new UIFont(FontAlias.System, 24f, FontStyle.Regular);
            jewelPackTxt.LineBreak = LineBreak.Character;
            jewelPackTxt.HorizontalAlignment = HorizontalAlignment.Center;
            // 
            // msgTxt
            // 
            msgTxt.TextColor = new UIColor(0.2156863f, 0.09411765f, 0f, 1f);
            msgTxt.Font = new UIFont(FontAlias.System, 26f, FontStyle.Regular);
            msgTxt.LineBreak = LineBreak.Word;
            msgTxt.HorizontalAlignment = HorizontalAlignment.Center;
            // 
            // jewelAmntAddedTxt
            // 
            jewelAmntAddedTxt.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
            jewelAmntAddedTxt.Font = new UIFont(FontAlias.System, 25f, FontStyle.Regular);
            jewelAmntAddedTxt.LineBreak = LineBreak.Character;
            jewelAmntAddedTxt.HorizontalAlignment = HorizontalAlignment.Center;
            
            
            // Layout runs before the text is set. Both need the widgets created above.
            SetWidgetLayout(orientation);

            UpdateLanguage();
        }

        /// <summary>
        /// Vertical gives a 544x960 portrait arrangement. Any other orientation falls through to
        /// the 1280x800 landscape one.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation)
            {
                case LayoutOrientation.Vertical:
                    SetPosition(0f, 0f);
                    SetSize(544f, 960f);
                    Anchors = Anchors.None;
                    contentPanel.SetPosition(501f, 234f);
                    contentPanel.SetSize(100f, 100f);
                    contentPanel.Anchors = Anchors.None;
                    contentPanel.Visible = true;
                    blackOverlayPanel.SetPosition(725f, 292f);
                    blackOverlayPanel.SetSize(100f, 100f);
                    blackOverlayPanel.Anchors = Anchors.None;
                    blackOverlayPanel.Visible = true;
                    Panel_1.SetPosition(309f, 287f);
                    Panel_1.SetSize(100f, 100f);
                    Panel_1.Anchors = Anchors.None;
                    Panel_1.Visible = true;
                    bgImg.SetPosition(206f, 186f);
                    bgImg.SetSize(200f, 200f);
                    bgImg.Anchors = Anchors.None;
                    bgImg.Visible = true;
                    okBtn.SetPosition(386f, 389f);
                    okBtn.SetSize(214f, 56f);
                    okBtn.Anchors = Anchors.None;
                    okBtn.Visible = true;
                    jewelContainerImg.SetPosition(391f, 47f);
                    jewelContainerImg.SetSize(200f, 200f);
                    jewelContainerImg.Anchors = Anchors.None;
                    jewelContainerImg.Visible = true;
                    jewelImg.SetPosition(379f, 157f);
                    jewelImg.SetSize(200f, 200f);
                    jewelImg.Anchors = Anchors.None;
                    jewelImg.Visible = true;
                    jewelPackTxt.SetPosition(373f, 202f);
                    jewelPackTxt.SetSize(214f, 36f);
                    jewelPackTxt.Anchors = Anchors.None;
                    jewelPackTxt.Visible = true;
                    msgTxt.SetPosition(365f, 292f);
                    msgTxt.SetSize(214f, 36f);
                    msgTxt.Anchors = Anchors.None;
                    msgTxt.Visible = true;
                    jewelAmntAddedTxt.SetPosition(365f, 232f);
                    jewelAmntAddedTxt.SetSize(214f, 36f);
                    jewelAmntAddedTxt.Anchors = Anchors.None;
                    jewelAmntAddedTxt.Visible = true;
                    break;
                default:
                    SetPosition(0f, 0f);
                    SetSize(1280f, 800f);
                    Anchors = Anchors.None;
                    contentPanel.SetPosition(0f, 0f);
                    contentPanel.SetSize(1280f, 800f);
                    contentPanel.Anchors = Anchors.None;
                    contentPanel.Visible = true;
                    blackOverlayPanel.SetPosition(0f, 0f);
                    blackOverlayPanel.SetSize(1280f, 800f);
                    blackOverlayPanel.Anchors = Anchors.None;
                    blackOverlayPanel.Visible = true;
                    // X centres the popup on the 1280-wide screen: (1280 − 558) / 2 = 361.
                    Panel_1.SetPosition(361f, -150f);
                    Panel_1.SetSize(558f, 751f);
                    Panel_1.Anchors = Anchors.Height | Anchors.Width;
                    Panel_1.Visible = true;
                    bgImg.SetPosition(0f, 0f);
                    bgImg.SetSize(558f, 698f);
                    bgImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    bgImg.Visible = true;
                    // Centred in the 558-wide panel: (558 − 198) / 2 = 180.
                    okBtn.SetPosition(180f, 625f);
                    okBtn.SetSize(198f, 88f);
                    okBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    okBtn.Visible = true;
                    // Also centred: (558 − 139) / 2 = 209.5, stored as 209.
                    jewelContainerImg.SetPosition(209f, 270f);
                    jewelContainerImg.SetSize(139f, 156f);
                    jewelContainerImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    jewelContainerImg.Visible = true;
                    jewelImg.SetPosition(203f, 462f);
                    jewelImg.SetSize(154f, 30f);
                    jewelImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    jewelImg.Visible = true;
                    jewelPackTxt.SetPosition(57f, 423f);
                    jewelPackTxt.SetSize(444f, 36f);
                    jewelPackTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    jewelPackTxt.Visible = true;
                    msgTxt.SetPosition(102f, 516f);
                    msgTxt.SetSize(359f, 62f);
                    msgTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    msgTxt.Visible = true;
                    jewelAmntAddedTxt.SetPosition(204f, 459f);
                    jewelAmntAddedTxt.SetSize(134f, 36f);
                    jewelAmntAddedTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    jewelAmntAddedTxt.Visible = true;
                    break;
            }
            // Stored so the Showing and Shown handlers know which layout is active.
            _currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// Sets fixed English text. The constructor later overwrites jewelPackTxt and
        /// jewelAmntAddedTxt, so only msgTxt keeps its value from here.
        /// </summary>
        public void UpdateLanguage()
        {
            jewelPackTxt.Text = "TIGER EYES PACK";
            msgTxt.Text = "WERE SUCCESSFULLY ADDED TO YOUR ACCOUNT!";
            jewelAmntAddedTxt.Text = "100000";
        }

        private void onShowing(object sender, EventArgs e)
        {
            switch (_currentLayoutOrientation) 
            {
                case LayoutOrientation.Vertical:
                    break;
                default:
                    break;
            }
        }

        private void onShown(object sender, EventArgs e)
        {
            switch (_currentLayoutOrientation) 
            {
                case LayoutOrientation.Vertical:
                    break;
                default:
                    break;
            }
        }

        #region Manual Edits

        /// <summary>
        /// The purchased product supplies the pack name, the config supplies the jewel amount and
        /// the descriptor supplies the container image path.
        /// </summary>
        public JewelPurchaseCompleteDialog(InAppPurchaseProduct product, Config.JewelPackConfigVO jewelPack,
                                           Store.JewelPackDescriptorVO packDescriptor)
        {
            // Must run first, because every later line uses the widgets this creates.
            InitializeWidget();
            // Attaches the touch sound to okBtn. The controller is not kept in a field.
            new Control.SimpleButtonController(okBtn)
            {
                TouchSound = "/Application/assets/audio/TTBTN2.wav",
            };
            // Points the three labels' fonts at the bundled TTF file in place of the system font
            // file.
            jewelPackTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            jewelAmntAddedTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            msgTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            
            jewelPackTxt.Text = product.Name;
            // Shows the amount actually credited, formatted by StringUtil.CommaSeparate.
            jewelAmntAddedTxt.Text = elsavex.Util.StringUtil.CommaSeparate(jewelPack.ActualJewelValue);

            // Loads a new image only when the path changes, and disposes the old asset before
            // replacing it. If no image is set, it loads the pack image directly.
            if (jewelContainerImg.Image != null)
            {
                if (jewelContainerImg.Image.FilePath != packDescriptor.StoreImgPath)
                {
                    jewelContainerImg.Image.Dispose();
                    setImage(packDescriptor.StoreImgPath);
                }
            }
            else
            {
                setImage(packDescriptor.StoreImgPath);
            }

            // Removes the built-in effects so only animControl animates the dialog in and out.
            ShowEffect = null;
            HideEffect = null;

            // Created after InitializeWidget, because it needs both panels to exist.
            animControl = new Control.SmallDialogAnimationControl(blackOverlayPanel, Panel_1);

            addBtnListeners();
        }

        private void setImage(string path)
        {
            jewelContainerImg.Image = new ImageAsset(path, false);
        }
        
        private void addBtnListeners()
        {
            // Showing and Hiding are wired here together with the button so the animations run.
            okBtn.ButtonAction += HandleOkBtnButtonAction;

            Showing += HandleHandleShowing;
            Hiding += HandleHandleHiding;
        }

        private void removeBtnListeners()
        {
            okBtn.ButtonAction -= HandleOkBtnButtonAction;

            Showing -= HandleHandleShowing;
            Hiding -= HandleHandleHiding;
        }

        private void HandleOkBtnButtonAction(object sender, TouchEventArgs e)
        {
            // Result is set before Hide, so it is already Ok when the hide sequence starts.
            Result = DialogResult.Ok;
            Hide();
        }

        /// <summary>
        /// The first Hide is cancelled so the out animation can play. The handler detaches itself
        /// first, so the Hide called when the animation completes goes through; without that, every
        /// hide would be cancelled again.
        /// </summary>
        void HandleHandleHiding(object sender, DialogEventArgs e)
        {
            Hiding -= HandleHandleHiding;
            e.CancelHide = true;
            // Each call to this handler adds a new completion callback. It runs only once because
            // the handler has already been removed.
            animControl.OnPlayOutComplete += (sender2, e2) => Hide();
            animControl.PlayOut();
        }

        /// <summary>
        /// Runs on the first Show only, because the handler removes itself, so showing the same
        /// dialog again does not replay PlayIn.
        /// </summary>
        void HandleHandleShowing(object sender, EventArgs e)
        {
            Showing -= HandleHandleShowing;
            animControl.PlayIn();
        }

        #endregion
    }
}
