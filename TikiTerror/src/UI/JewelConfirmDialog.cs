/*
 * A modal confirmation dialog for buying one jewel pack. The constructor builds and lays out the
 * widget tree, then fills in the product name, the pack's jewel value and the price. It wires the
 * Yes and No buttons so each sets Result and calls Hide. The first Showing event plays the
 * in-animation. The first Hiding event cancels the hide, plays the out-animation, and calls Hide
 * again once that finishes. The built-in show and hide effects are cleared, so
 * SmallDialogAnimationControl does all the animating.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Services;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.UI.Control;

namespace TikiTerror.UI
{
    public class JewelConfirmDialog : Dialog
    {
        private Panel contentPanel;
        private Panel blackOverlayPanel;
        private Panel Panel_1;
        private ImageBox bgImg;
        private Label titleTxt;
        private Label descriptionTxt;
        private Button noBtn;
        private Button yesBtn;
        private Label priceTxt;
        /// <summary>
        /// Written by SetWidgetLayout and read only by the switches in onShowing and onShown.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;
        /// <summary>
        /// Stored by the constructor, which reads it only for the name and price text.
        /// </summary>
        private InAppPurchaseProduct product;
        private JewelPackConfigVO jewelPack;
        /// <summary>
        /// Animates blackOverlayPanel and Panel_1. The Showing and Hiding handlers depend on it, so
        /// it must exist before addBtnListeners runs.
        /// </summary>
        private SmallDialogAnimationControl animControl;

        /// <summary>
        /// Horizontal falls through to the default branch of SetWidgetLayout, which gives the
        /// 1280x800 landscape layout.
        /// </summary>
        void InitializeWidget()
        {
            this.InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Widgets are created first, then parented, then styled. SetWidgetLayout and
        /// UpdateLanguage come last because they touch every child. The texts UpdateLanguage writes
        /// are placeholders; the constructor overwrites the description and price afterwards.
        /// </summary>
        void InitializeWidget(LayoutOrientation orientation)
        {
            this.contentPanel = new Panel();
            this.contentPanel.Name = "contentPanel";
            this.blackOverlayPanel = new Panel();
            this.blackOverlayPanel.Name = "blackOverlayPanel";
            this.Panel_1 = new Panel();
            this.Panel_1.Name = "Panel_1";
            this.bgImg = new ImageBox();
            this.bgImg.Name = "bgImg";
            this.titleTxt = new Label();
            this.titleTxt.Name = "titleTxt";
            this.descriptionTxt = new Label();
            this.descriptionTxt.Name = "descriptionTxt";
            this.noBtn = new Button();
            this.noBtn.Name = "noBtn";
            this.yesBtn = new Button();
            this.yesBtn.Name = "yesBtn";
            this.priceTxt = new Label();
            this.priceTxt.Name = "priceTxt";

            // JewelConfirmDialog
            this.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0f);
            this.AddChildLast(this.contentPanel);
            // These effects are replaced with null in the constructor, so they apply only if
            // InitializeWidget is used on its own.
            this.ShowEffect = new BunjeeJumpEffect();
            this.HideEffect = new TiltDropEffect();

            // contentPanel
            this.contentPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            this.contentPanel.Clip = true;
            // The overlay is added before Panel_1, so it sits behind the popup panel.
            this.contentPanel.AddChildLast(this.blackOverlayPanel);
            this.contentPanel.AddChildLast(this.Panel_1);

            // blackOverlayPanel
            this.blackOverlayPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 1f);
            this.blackOverlayPanel.Clip = true;

            // Panel_1
            this.Panel_1.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            this.Panel_1.Clip = true;
            // bgImg is added first so the labels and buttons added after it sit above the
            // background art.
            this.Panel_1.AddChildLast(this.bgImg);
            this.Panel_1.AddChildLast(this.titleTxt);
            this.Panel_1.AddChildLast(this.descriptionTxt);
            this.Panel_1.AddChildLast(this.noBtn);
            this.Panel_1.AddChildLast(this.yesBtn);
            this.Panel_1.AddChildLast(this.priceTxt);

            // bgImg
            this.bgImg.Image = new ImageAsset("/Application/assets/UI/Shared/popup_bg.png");
            // Stretch fits the popup art to whatever size SetWidgetLayout gives bgImg (556x643 in
            // landscape).
            this.bgImg.ImageScaleType = ImageScaleType.Stretch;

            // titleTxt
            this.titleTxt.TextColor = new UIColor(0.21568628f, 0.09411765f, 0f, 1f);
            this.titleTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            this.titleTxt.LineBreak = LineBreak.Character;
            this.titleTxt.HorizontalAlignment = HorizontalAlignment.Center;

            // descriptionTxt
            this.descriptionTxt.TextColor = new UIColor(0.21568628f, 0.09411765f, 0f, 1f);
            this.descriptionTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            this.descriptionTxt.LineBreak = LineBreak.Character;
            this.descriptionTxt.HorizontalAlignment = HorizontalAlignment.Center;

            // noBtn
            this.noBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            this.noBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            this.noBtn.Style = ButtonStyle.Custom;
            // The normal and pressed states use the same image, and the zero nine-patch margin
            // stretches the whole image uniformly to the button size.
            this.noBtn.CustomImage = new CustomButtonImageSettings() {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/cancelBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/cancelBtn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // yesBtn
            this.yesBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            this.yesBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            this.yesBtn.Style = ButtonStyle.Custom;
            this.yesBtn.CustomImage = new CustomButtonImageSettings() {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/okBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/okBtn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // priceTxt
            this.priceTxt.TextColor = new UIColor(0.5058824f, 0.19215687f, 0.7254902f, 1f);
            this.priceTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            this.priceTxt.LineBreak = LineBreak.Character;
            this.priceTxt.HorizontalAlignment = HorizontalAlignment.Center;

            this.SetWidgetLayout(orientation);

            this.UpdateLanguage();
        }

        /// <summary>
        /// Vertical gets a 544x960 portrait layout; every other orientation takes the default
        /// 1280x800 branch. The orientation is recorded at the end either way.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation) {
                case LayoutOrientation.Vertical: {
                        this.SetPosition(0f, 0f);
                        this.SetSize(544f, 960f);
                        this.Anchors = Anchors.None;
                        this.contentPanel.SetPosition(1008f, 468f);
                        this.contentPanel.SetSize(100f, 100f);
                        this.contentPanel.Anchors = Anchors.None;
                        this.contentPanel.Visible = true;
                        this.blackOverlayPanel.SetPosition(725f, 292f);
                        this.blackOverlayPanel.SetSize(100f, 100f);
                        this.blackOverlayPanel.Anchors = Anchors.None;
                        this.blackOverlayPanel.Visible = true;
                        this.Panel_1.SetPosition(9f, 111f);
                        this.Panel_1.SetSize(100f, 100f);
                        this.Panel_1.Anchors = Anchors.None;
                        this.Panel_1.Visible = true;
                        this.bgImg.SetPosition(127f, -10f);
                        this.bgImg.SetSize(200f, 200f);
                        this.bgImg.Anchors = Anchors.None;
                        this.bgImg.Visible = true;
                        this.titleTxt.SetPosition(353f, 142f);
                        this.titleTxt.SetSize(214f, 36f);
                        this.titleTxt.Anchors = Anchors.None;
                        this.titleTxt.Visible = true;
                        this.descriptionTxt.SetPosition(112f, 83f);
                        this.descriptionTxt.SetSize(214f, 36f);
                        this.descriptionTxt.Anchors = Anchors.None;
                        this.descriptionTxt.Visible = true;
                        this.noBtn.SetPosition(16f, 202f);
                        this.noBtn.SetSize(214f, 56f);
                        this.noBtn.Anchors = Anchors.None;
                        this.noBtn.Visible = true;
                        this.yesBtn.SetPosition(231f, 209f);
                        this.yesBtn.SetSize(214f, 56f);
                        this.yesBtn.Anchors = Anchors.None;
                        this.yesBtn.Visible = true;
                        this.priceTxt.SetPosition(112f, 83f);
                        this.priceTxt.SetSize(214f, 36f);
                        this.priceTxt.Anchors = Anchors.None;
                        this.priceTxt.Visible = true;
                        break;
                    }
                default: {
                        this.SetPosition(0f, 0f);
                        this.SetSize(1280f, 800f);
                        this.Anchors = Anchors.None;
                        this.contentPanel.SetPosition(0f, 0f);
                        this.contentPanel.SetSize(1280f, 800f);
                        // Anchored on all four edges so contentPanel follows the dialog's size.
                        this.contentPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
                        this.contentPanel.Visible = true;
                        this.blackOverlayPanel.SetPosition(0f, 0f);
                        this.blackOverlayPanel.SetSize(1280f, 800f);
                        this.blackOverlayPanel.Anchors = Anchors.None;
                        this.blackOverlayPanel.Visible = true;
                        // Horizontally centred: 361 + 558 / 2 = 640, half of 1280. The y of -150
                        // puts the panel's top 150 px above the dialog edge. Because contentPanel
                        // has Clip set, that part is cut off. As a result the title at y 429
                        // inside Panel_1 appears at screen y 279.
                        this.Panel_1.SetPosition(361f, -150f);
                        this.Panel_1.SetSize(558f, 751f);
                        this.Panel_1.Anchors = Anchors.None;
                        this.Panel_1.Visible = true;
                        this.bgImg.SetPosition(0f, 0f);
                        this.bgImg.SetSize(556f, 643f);
                        this.bgImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                        this.bgImg.Visible = true;
                        // Title, description and price share a left edge near 68 and a width of
                        // about 425. The buttons are 198 wide, at 68 to 266 and 296 to 494,
                        // leaving a 30 px gap between them.
                        this.titleTxt.SetPosition(68f, 429f);
                        this.titleTxt.SetSize(425f, 37f);
                        this.titleTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                        this.titleTxt.Visible = true;
                        this.descriptionTxt.SetPosition(68f, 487f);
                        this.descriptionTxt.SetSize(426f, 37f);
                        this.descriptionTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                        this.descriptionTxt.Visible = true;
                        this.noBtn.SetPosition(68f, 579f);
                        this.noBtn.SetSize(198f, 91f);
                        this.noBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                        this.noBtn.Visible = true;
                        this.yesBtn.SetPosition(296f, 579f);
                        this.yesBtn.SetSize(198f, 91f);
                        this.yesBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                        this.yesBtn.Visible = true;
                        this.priceTxt.SetPosition(69f, 525f);
                        this.priceTxt.SetSize(426f, 37f);
                        this.priceTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                        this.priceTxt.Visible = true;
                        break;
                    }
            }
            // Recorded after the switch so onShowing and onShown see the layout that was actually
            // applied.
            this._currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// Fixed English strings. Calling this again after construction would put the "&lt;Pack
        /// ...&gt;" placeholders back over the real description and price.
        /// </summary>
        public void UpdateLanguage()
        {
            this.titleTxt.Text = "Purchase Jewels?";
            this.descriptionTxt.Text = "<Pack Description>";
            this.priceTxt.Text = "<Pack Price>";
        }

        /// <summary>
        /// Both branches of the switch are empty. The in-animation is started from
        /// HandleHandleShowing instead.
        /// </summary>
        void onShowing(object sender, EventArgs e)
        {
            switch (this._currentLayoutOrientation) {
                case LayoutOrientation.Vertical:
                    break;
                default:
                    break;
            }
        }

        void onShown(object sender, EventArgs e)
        {
            switch (this._currentLayoutOrientation) {
                case LayoutOrientation.Vertical:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Both arguments must be non-null, since the constructor dereferences product and
        /// jewelPack straight away. InitializeWidget must run first because it creates the labels
        /// that the following lines write to.
        /// </summary>
        public JewelConfirmDialog(InAppPurchaseProduct product, JewelPackConfigVO jewelPack): base(null, null)
        {
            InitializeWidget();
            this.product = product;
            this.jewelPack = jewelPack;
            // The text is built as the product name, " - ", then the pack's jewel value formatted
            // by StringUtil.CommaSeparate.
            this.descriptionTxt.Text = product.Name + " - " + StringUtil.CommaSeparate(jewelPack.ActualJewelValue);
            this.priceTxt.Text = product.Price;
            // Only the three labels switch to this font file; the button fonts keep the system
            // font.
            this.titleTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            this.descriptionTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            this.priceTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            // The controller is not kept in a variable. Only the Yes button's controller gets a
            // custom TouchSound.
            new SimpleButtonController (noBtn);
            SimpleButtonController yesBtController = new SimpleButtonController (yesBtn);
            yesBtController.TouchSound = "/Application/assets/audio/TTBTN2.wav";

            // Nulling the effects makes Show and Hide switch instantly, so
            // SmallDialogAnimationControl's in and out animations run with no built-in effect on
            // top.
            this.ShowEffect = null;
            this.HideEffect = null;

            animControl = new SmallDialogAnimationControl (blackOverlayPanel, Panel_1);

            this.addBtnListeners();
        }

        /// <summary>
        /// Adds the four handlers that removeBtnListeners detaches.
        /// </summary>
        private void addBtnListeners()
        {
            this.yesBtn.ButtonAction += HandleYesBtnButtonAction;
            this.noBtn.ButtonAction += HandleNoBtnButtonAction;
            this.Showing += HandleHandleShowing;
            this.Hiding += HandleHandleHiding;
        }

        /// <summary>
        /// The Showing and Hiding handlers already unsubscribe themselves on first use. Removing
        /// them again here is harmless, because removing a delegate that is not attached does
        /// nothing in C#.
        /// </summary>
        private void removeBtnListeners()
        {
            this.yesBtn.ButtonAction -= HandleYesBtnButtonAction;
            this.noBtn.ButtonAction -= HandleNoBtnButtonAction;
            this.Showing -= HandleHandleShowing;
            this.Hiding -= HandleHandleHiding;
        }

        /// <summary>
        /// Result is set before Hide so it already holds Ok when the hide sequence starts.
        /// </summary>
        void HandleYesBtnButtonAction (object sender, TouchEventArgs e)
        {
            this.Result = DialogResult.Ok;
            this.Hide();
        }

        void HandleNoBtnButtonAction (object sender, TouchEventArgs e)
        {
            this.Result = DialogResult.Cancel;
            this.Hide();
        }

        /// <summary>
        /// Trace: Yes sets Result to Ok and calls Hide, which raises Hiding and runs this handler.
        /// The handler unsubscribes itself, cancels the hide, and starts PlayOut. When the
        /// animation ends, the lambda calls Hide again; with no handler attached, the dialog now
        /// really hides. Unsubscribing first is what stops this from looping forever.
        /// </summary>
        private void HandleHandleHiding (object sender, DialogEventArgs e)
        {
            this.Hiding -= HandleHandleHiding;
            e.CancelHide = true;
            // This handler runs at most once, so the completion lambda is attached only once.
            animControl.OnPlayOutComplete += (object sender2, EventArgs e2) => {
                this.Hide ();
            };
            animControl.PlayOut();
        }

        /// <summary>
        /// Unsubscribes on first use, so showing the same instance again would not replay the
        /// in-animation.
        /// </summary>
        void HandleHandleShowing (object sender, EventArgs e)
        {
            this.Showing -= HandleHandleShowing;
            animControl.PlayIn();
        }
    }
}
