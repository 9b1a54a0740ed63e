/*
 * Builds a modal popup that reports connection, purchase, disk-space and jewel errors, with a
 * warning icon, a wrapped message and up to four buttons. InitializeWidget creates the widget tree
 * and styles it, SetWidgetLayout positions it for an orientation, and the caller then picks a
 * message and button set with SetErrorPopup. Each button handler stores a DialogResult and calls
 * Hide. The Showing and Hiding handlers send the transitions through animControl. Hiding is
 * cancelled once so the out-animation can finish before a second Hide really closes the dialog.
 */
using System;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.UI.Control;

namespace TikiTerror.UI{

    /// <summary>
    /// Caller flow: construct, call SetErrorPopup with an ErrorID, show the dialog, then read
    /// Result once it has hidden. Close and retry give Cancel; continue and buy-jewels give Ok.
    /// </summary>
    public class NoInternetDialog : Dialog
    {
        private Panel contentPanel;
        private Panel blackOverlayPanel;
        /// <summary>
        /// Inner card holding every visible control; animControl animates it together with
        /// blackOverlayPanel.
        /// </summary>
        private Panel Panel_1;
        private ImageBox bgImg;
        private Button continueBtn;
        private Label errorTxt;
        private Button retryBtn;
        private Button buyJewelsBtn;
        private ImageBox warningSymbImg;
        private Button closeBtn;
        /// <summary>
        /// Set only by SetWidgetLayout; read by the onShowing and onShown switches.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;
        /// <summary>
        /// Created in the constructor from the overlay and the card; both show and hide animations
        /// go through it.
        /// </summary>
        private SmallDialogAnimationControl animControl;

        /// <summary>
        /// Builds with the horizontal (1280x800) layout, which falls under the default case of
        /// SetWidgetLayout.
        /// </summary>
        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Every widget must exist and be in the tree before SetWidgetLayout runs, because that
        /// method dereferences each field. Nesting is dialog &gt; contentPanel &gt;
        /// {blackOverlayPanel, Panel_1}, and Panel_1 holds the background, text, icon and buttons.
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
            continueBtn = new Button();
            continueBtn.Name = "continueBtn";
            errorTxt = new Label();
            errorTxt.Name = "errorTxt";
            retryBtn = new Button();
            retryBtn.Name = "retryBtn";
            buyJewelsBtn = new Button();
            buyJewelsBtn.Name = "buyJewelsBtn";
            warningSymbImg = new ImageBox();
            warningSymbImg.Name = "warningSymbImg";
            closeBtn = new Button();
            closeBtn.Name = "closeBtn";
            // UIColor channels run from 0 to 1, so alpha 0 leaves the dialog's own background
            // filter fully transparent. The dimming comes from blackOverlayPanel instead.
            this.BackgroundFilterColor = new UIColor(0, 0, 0, 0);
            this.AddChildLast(contentPanel);
            // The constructor sets HideEffect to null after this method returns, so this effect
            // does not stay in place.
            HideEffect = new TiltDropEffect();
            contentPanel.BackgroundColor = new UIColor(0, 0, 0, 0);
            contentPanel.Clip = true;
            contentPanel.AddChildLast(blackOverlayPanel);
            contentPanel.AddChildLast(Panel_1);
            // Opaque black (alpha 1) covering the full screen in the horizontal layout;
            // animControl drives it together with the card.
            blackOverlayPanel.BackgroundColor = new UIColor(0, 0, 0, 1);
            blackOverlayPanel.Clip = true;
            Panel_1.BackgroundColor = new UIColor(0, 0, 0, 0);
            Panel_1.Clip = true;
            // Children added later sit in front of earlier ones, so bgImg, added first, lies
            // behind the buttons, text and icon.
            Panel_1.AddChildLast(bgImg);
            Panel_1.AddChildLast(continueBtn);
            Panel_1.AddChildLast(errorTxt);
            Panel_1.AddChildLast(retryBtn);
            Panel_1.AddChildLast(buyJewelsBtn);
            Panel_1.AddChildLast(warningSymbImg);
            Panel_1.AddChildLast(closeBtn);
            // Stretch scales the image to whatever size SetWidgetLayout gives bgImg (556x643 in
            // the horizontal layout).
            bgImg.Image = new ImageAsset(@"/Application/assets/UI/Shared/popup_bg.png");
            bgImg.ImageScaleType = ImageScaleType.Stretch;
            continueBtn.TextColor = new UIColor(0, 0, 0, 1);
            continueBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            continueBtn.Style = ButtonStyle.Custom;
            // Normal and pressed states use the same image, so the button shows no visual change
            // when pressed. NinePatch margins of zero mean the whole image stretches uniformly.
            continueBtn.CustomImage = new CustomButtonImageSettings(){ BackgroundNormalImage = new ImageAsset(@"/Application/assets/UI/ErrorPopup/errorpopup_continueBtn.png"),BackgroundPressedImage = new ImageAsset(@"/Application/assets/UI/ErrorPopup/errorpopup_continueBtn.png"),BackgroundDisabledImage = null,BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)};
            // Dark brown, roughly RGB (55, 24, 0) when scaled to 0-255. Word line-breaking lets
            // long messages wrap inside the 432x132 label.
            errorTxt.TextColor = new UIColor(0.2156863f, 0.09411765f, 0f, 1f);
            errorTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            errorTxt.LineBreak = LineBreak.Word;
            retryBtn.TextColor = new UIColor(0, 0, 0, 1);
            retryBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            retryBtn.Style = ButtonStyle.Custom;
            retryBtn.CustomImage = new CustomButtonImageSettings(){ BackgroundNormalImage = new ImageAsset(@"/Application/assets/UI/ErrorPopup/errorpopup_retryBtn.png"),BackgroundPressedImage = new ImageAsset(@"/Application/assets/UI/ErrorPopup/errorpopup_retryBtn.png"),BackgroundDisabledImage = null,BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)};
            buyJewelsBtn.TextColor = new UIColor(0, 0, 0, 1);
            buyJewelsBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            buyJewelsBtn.Style = ButtonStyle.Custom;
            buyJewelsBtn.CustomImage = new CustomButtonImageSettings(){ BackgroundNormalImage = new ImageAsset(@"/Application/assets/UI/Shared/buyjewelsBtn.png"),BackgroundPressedImage = new ImageAsset(@"/Application/assets/UI/Shared/buyjewelsBtn.png"),BackgroundDisabledImage = null,BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)};
            warningSymbImg.Image = new ImageAsset(@"/Application/assets/UI/ErrorPopup/errorpopup_warningSymbol.png");
            warningSymbImg.ImageScaleType = ImageScaleType.Stretch;
            closeBtn.TextColor = new UIColor(0, 0, 0, 1);
            closeBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            closeBtn.Style = ButtonStyle.Custom;
            closeBtn.CustomImage = new CustomButtonImageSettings(){ BackgroundNormalImage = new ImageAsset(@"/Application/assets/UI/Shared/closeBtn.png"),BackgroundPressedImage = new ImageAsset(@"/Application/assets/UI/Shared/closeBtn.png"),BackgroundDisabledImage = null,BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)};
            // Layout runs after styling and after all AddChildLast calls. UpdateLanguage then sets
            // the label text, which SetErrorPopup later overwrites.
            SetWidgetLayout(orientation);
            UpdateLanguage();
        }

        /// <summary>
        /// Sets position, size, anchors and visibility for every widget, then records the
        /// orientation. Any Vertical value gets the first case; every other value gets the 1280x800
        /// case.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch(orientation)
            {
                case LayoutOrientation.Vertical:
                {
                    SetPosition(0.000000f, 0.000000f);
                    SetSize(544.000000f, 960.000000f);
                    this.Anchors = Anchors.None;
                    contentPanel.SetPosition(801.000000f, 378.000000f);
                    contentPanel.SetSize(100.000000f, 100.000000f);
                    contentPanel.Anchors = Anchors.None;
                    contentPanel.Visible = true;
                    blackOverlayPanel.SetPosition(45.000000f, 253.000000f);
                    blackOverlayPanel.SetSize(100.000000f, 100.000000f);
                    blackOverlayPanel.Anchors = Anchors.None;
                    blackOverlayPanel.Visible = true;
                    Panel_1.SetPosition(452.000000f, 190.000000f);
                    Panel_1.SetSize(100.000000f, 100.000000f);
                    Panel_1.Anchors = Anchors.None;
                    Panel_1.Visible = true;
                    bgImg.SetPosition(304.000000f, 131.000000f);
                    bgImg.SetSize(200.000000f, 200.000000f);
                    bgImg.Anchors = Anchors.None;
                    bgImg.Visible = true;
                    continueBtn.SetPosition(337.000000f, 423.000000f);
                    continueBtn.SetSize(214.000000f, 56.000000f);
                    continueBtn.Anchors = Anchors.None;
                    continueBtn.Visible = true;
                    errorTxt.SetPosition(256.000000f, 225.000000f);
                    errorTxt.SetSize(214.000000f, 36.000000f);
                    errorTxt.Anchors = Anchors.None;
                    errorTxt.Visible = true;
                    retryBtn.SetPosition(427.000000f, 418.000000f);
                    retryBtn.SetSize(214.000000f, 56.000000f);
                    retryBtn.Anchors = Anchors.None;
                    retryBtn.Visible = true;
                    buyJewelsBtn.SetPosition(324.000000f, 396.000000f);
                    buyJewelsBtn.SetSize(214.000000f, 56.000000f);
                    buyJewelsBtn.Anchors = Anchors.None;
                    buyJewelsBtn.Visible = true;
                    warningSymbImg.SetPosition(339.000000f, 59.000000f);
                    warningSymbImg.SetSize(200.000000f, 200.000000f);
                    warningSymbImg.Anchors = Anchors.None;
                    warningSymbImg.Visible = true;
                    closeBtn.SetPosition(569.000000f, 149.000000f);
                    closeBtn.SetSize(214.000000f, 56.000000f);
                    closeBtn.Anchors = Anchors.None;
                    closeBtn.Visible = true;
                    break;
                }

                // Panel_1 is horizontally centred: 361 + 556/2 = 639, about half of 1280. In card
                // coordinates continueBtn spans x 68-266 and retryBtn spans 296-494, so they sit
                // side by side on one row. buyJewelsBtn spans 124-434 across that same row; no
                // case in SetErrorPopup shows it together with those two.
                default:
                {
                    SetPosition(0.000000f, 0.000000f);
                    SetSize(1280.000000f, 800.000000f);
                    this.Anchors = Anchors.None;
                    contentPanel.SetPosition(0.000000f, 0.000000f);
                    contentPanel.SetSize(1280.000000f, 800.000000f);
                    // Anchoring to all four edges makes contentPanel follow the dialog's size. The
                    // overlay and the card keep their own anchors.
                    contentPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
                    contentPanel.Visible = true;
                    blackOverlayPanel.SetPosition(0.000000f, 0.000000f);
                    blackOverlayPanel.SetSize(1280.000000f, 800.000000f);
                    blackOverlayPanel.Anchors = Anchors.None;
                    blackOverlayPanel.Visible = true;
                    // The card starts 150 px above the screen top, so its background covers screen
                    // y -150 to 493. The visible content begins at card y 325 (the icon), which is
                    // screen y 175.
                    Panel_1.SetPosition(361.000000f, -150.000000f);
                    Panel_1.SetSize(556.000000f, 751.000000f);
                    Panel_1.Anchors = Anchors.Height | Anchors.Width;
                    Panel_1.Visible = true;
                    bgImg.SetPosition(0.000000f, 0.000000f);
                    bgImg.SetSize(556.000000f, 643.000000f);
                    bgImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    bgImg.Visible = true;
                    continueBtn.SetPosition(68.000000f, 577.000000f);
                    continueBtn.SetSize(198.000000f, 88.000000f);
                    continueBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    continueBtn.Visible = true;
                    errorTxt.SetPosition(68.000000f, 430.000000f);
                    errorTxt.SetSize(432.000000f, 132.000000f);
                    errorTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    errorTxt.Visible = true;
                    retryBtn.SetPosition(296.000000f, 577.000000f);
                    retryBtn.SetSize(198.000000f, 88.000000f);
                    retryBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    retryBtn.Visible = true;
                    buyJewelsBtn.SetPosition(124.000000f, 568.000000f);
                    buyJewelsBtn.SetSize(310.000000f, 107.000000f);
                    buyJewelsBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    buyJewelsBtn.Visible = true;
                    warningSymbImg.SetPosition(219.000000f, 325.000000f);
                    warningSymbImg.SetSize(105.000000f, 100.000000f);
                    warningSymbImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    warningSymbImg.Visible = true;
                    // The 80 px close button ends at x 476 + 80 = 556, flush with the card's right
                    // edge, and sits level with the icon row.
                    closeBtn.SetPosition(476.000000f, 350.000000f);
                    closeBtn.SetSize(80.000000f, 80.000000f);
                    closeBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    closeBtn.Visible = true;
                    break;
                }

            }
            // Stored after the widgets are placed so the orientation switches see the layout that
            // is actually in effect.
            _currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// The text set here is always replaced when SetErrorPopup is called with a handled
        /// ErrorID.
        /// </summary>
        public void UpdateLanguage()
        {
            errorTxt.Text = "{error msg}";
        }

        void onShowing(object sender, EventArgs e)
        {
            switch(_currentLayoutOrientation)
            {
            }
        }

        void onShown(object sender, EventArgs e)
        {
            switch(_currentLayoutOrientation)
            {
            }
        }

        /// <summary>
        /// Values are explicit and the sequence skips 2. Count (9) is above every real entry and is
        /// not itself a valid popup.
        /// </summary>
        public enum ErrorID
        {
            PurchaseFailedValidationError = 0,
            PurchaseFailedConnectionError = 1,
            ProgressionLossInternetError = 3,
            NoInternetConnectionError = 4,
            PurchasesRestored = 5,
            NoPurchasesToRestore = 6,
            NoDiskSpaceError = 7,
            NotEnoughJewels = 8,
            Count = 9
        }

        /// <summary>
        /// Order matters: errorTxt.Font exists only after InitializeWidget, and animControl needs
        /// blackOverlayPanel and Panel_1 to be built first.
        /// </summary>
        public NoInternetDialog() : base()
        {
            InitializeWidget();
            // Changes the file of the font object InitializeWidget assigned to errorTxt. Only the
            // label is targeted; the button fonts are left as they are.
            errorTxt.Font.FileName = @"/Application/assets/font/walibi-holland.ttf";
            // buyJewelsBtn is the only button not wrapped here.
            new SimpleButtonController(closeBtn);
            new SimpleButtonController(continueBtn);
            new SimpleButtonController(retryBtn);
            // Both built-in effects are cleared so that animControl alone performs the in and out
            // transitions, through the Showing and Hiding handlers.
            ShowEffect = null;
            HideEffect = null;
            animControl = new SmallDialogAnimationControl(blackOverlayPanel, Panel_1);
            addBtnListeners();
        }

        /// <summary>
        /// Each handled case sets visibility for the icon and all four buttons, then the message.
        /// Only cases PurchasesRestored through NotEnoughJewels set HorizontalAlignment, and none
        /// reset it. A dialog reused after one of those cases therefore keeps centred text for the
        /// connection messages too.
        /// </summary>
        public void SetErrorPopup(ErrorID errId)
        {
            switch(errId)
            {
                case ErrorID.PurchaseFailedValidationError:
                {
                    // Validation and connection purchase errors can only be dismissed with close,
                    // which sets Result to Cancel.
                    closeBtn.Visible = true;
                    warningSymbImg.Visible = false;
                    continueBtn.Visible = false;
                    retryBtn.Visible = false;
                    buyJewelsBtn.Visible = false;
                    errorTxt.Text = "YOUR PURCHASE WAS MADE BUT COULD NOT BE VALIDATED. CHECK INTERNET CONNECTION AND TAP RESTORE PURCHASES TO RECEIVE YOUR JEWELS.";
                    break;
                }

                case ErrorID.PurchaseFailedConnectionError:
                {
                    closeBtn.Visible = true;
                    warningSymbImg.Visible = false;
                    continueBtn.Visible = false;
                    retryBtn.Visible = false;
                    buyJewelsBtn.Visible = false;
                    errorTxt.Text = "CONNECTION ERROR: PURCHASE FAILED. PLEASE CHECK YOUR INTERNET CONNECTION.";
                    break;
                }

                // No close button here, so the user must choose: continue (Ok) or retry (Cancel).
                case ErrorID.ProgressionLossInternetError:
                {
                    closeBtn.Visible = false;
                    warningSymbImg.Visible = true;
                    continueBtn.Visible = true;
                    retryBtn.Visible = true;
                    buyJewelsBtn.Visible = false;
                    errorTxt.Text = "CONNECTION ERROR: ANY PREVIOUS PROGRESS FROM ANOTHER DEVICE OR INSTALL WILL BE LOST IF YOU CONTINUE.";
                    break;
                }

                case ErrorID.NoInternetConnectionError:
                {
                    closeBtn.Visible = false;
                    warningSymbImg.Visible = true;
                    continueBtn.Visible = true;
                    retryBtn.Visible = true;
                    buyJewelsBtn.Visible = false;
                    errorTxt.Text = "CONNECTION ERROR: YOU NEED AN INTERNET CONNECTION FOR SOME TIKI TERROR FEATURES TO WORK.";
                    break;
                }

                case ErrorID.PurchasesRestored:
                {
                    closeBtn.Visible = true;
                    warningSymbImg.Visible = false;
                    continueBtn.Visible = false;
                    retryBtn.Visible = false;
                    buyJewelsBtn.Visible = false;
                    errorTxt.HorizontalAlignment = HorizontalAlignment.Center;
                    errorTxt.Text = "PENDING PURCHASES RESTORED!";
                    break;
                }

                case ErrorID.NoPurchasesToRestore:
                {
                    closeBtn.Visible = true;
                    warningSymbImg.Visible = true;
                    continueBtn.Visible = false;
                    retryBtn.Visible = false;
                    buyJewelsBtn.Visible = false;
                    errorTxt.HorizontalAlignment = HorizontalAlignment.Center;
                    errorTxt.Text = "THERE ARE NO PENDING PURCHASES TO RESTORE";
                    break;
                }

                // Every button is hidden, so the shown handlers give no way to dismiss this popup
                // from the dialog itself.
                case ErrorID.NoDiskSpaceError:
                {
                    closeBtn.Visible = false;
                    warningSymbImg.Visible = true;
                    continueBtn.Visible = false;
                    retryBtn.Visible = false;
                    buyJewelsBtn.Visible = false;
                    errorTxt.HorizontalAlignment = HorizontalAlignment.Center;
                    errorTxt.Text = "ERROR: THERE IS NOT ENOUGH DISK SPACE ON YOUR DEVICE. DELETE SOME FILES AND RESTART THE APP";
                    break;
                }

                // The only case that shows buyJewelsBtn; pressing it returns Ok, while close
                // returns Cancel.
                case ErrorID.NotEnoughJewels:
                {
                    closeBtn.Visible = true;
                    warningSymbImg.Visible = false;
                    continueBtn.Visible = false;
                    retryBtn.Visible = false;
                    buyJewelsBtn.Visible = true;
                    errorTxt.HorizontalAlignment = HorizontalAlignment.Center;
                    errorTxt.Text = "YOU NEED MORE JEWELS TO PURCHASE THIS ITEM";
                    break;
                }

                default:
                {
                    Sce.PlayStation.HighLevel.GameEngine2D.Base.Common.Assert(errId >= ErrorID.Count, "Invalid error");
                    break;
                }

            }
        }

        /// <summary>
        /// Hooks the show and hide transitions and the four buttons. The constructor calls it once;
        /// removeBtnListeners undoes exactly these subscriptions.
        /// </summary>
        void addBtnListeners()
        {
            Showing += HandleHandleShowing;
            Hiding += HandleHandleHiding;
            continueBtn.ButtonAction += HandleContinueBtnButtonAction;
            buyJewelsBtn.ButtonAction += HandleBuyJewelsBtnButtonAction;
            retryBtn.ButtonAction += HandleRetryBtnButtonAction;
            closeBtn.ButtonAction += HandleCloseBtnButtonAction;
        }

        void removeBtnListeners()
        {
            Showing -= HandleHandleShowing;
            Hiding -= HandleHandleHiding;
            continueBtn.ButtonAction -= HandleContinueBtnButtonAction;
            buyJewelsBtn.ButtonAction -= HandleBuyJewelsBtnButtonAction;
            retryBtn.ButtonAction -= HandleRetryBtnButtonAction;
            closeBtn.ButtonAction -= HandleCloseBtnButtonAction;
        }

        /// <summary>
        /// The first Hide lands here. The handler unsubscribes itself, cancels that hide and starts
        /// the out-animation. When the animation completes, the lambda calls Hide again, and with
        /// this handler gone the dialog really closes.
        /// </summary>
        void HandleHandleHiding(object sender, DialogEventArgs e)
        {
            Hiding -= HandleHandleHiding;
            // Without this, the dialog would vanish at once and the out-animation would not be
            // seen.
            e.CancelHide = true;
            // A new lambda is added on each pass through this handler; the handler detaches itself
            // after one pass.
            animControl.OnPlayOutComplete += (object sender2, EventArgs e2) =>
            {
                Hide();
            }
            ;
            animControl.PlayOut();
        }

        /// <summary>
        /// Starts the in-animation when the dialog begins to show.
        /// </summary>
        void HandleHandleShowing(object sender, EventArgs e)
        {
            // After the first Showing this handler is detached, so PlayIn runs on the first show
            // only unless the handler is added again.
            Showing -= HandleHandleShowing;
            animControl.PlayIn();
        }

        /// <summary>
        /// Sets Result before Hide so the value is already in place when the Hiding handler and the
        /// out-animation run.
        /// </summary>
        void HandleCloseBtnButtonAction(object sender, TouchEventArgs e)
        {
            Result = DialogResult.Cancel;
            Hide();
        }

        /// <summary>
        /// Retry reports the same Cancel result as close, so a caller cannot tell the two apart
        /// from Result alone.
        /// </summary>
        void HandleRetryBtnButtonAction(object sender, TouchEventArgs e)
        {
            Result = DialogResult.Cancel;
            Hide();
        }

        /// <summary>
        /// Continue and buy-jewels both report Ok; the caller can tell them apart by the ErrorID it
        /// passed to SetErrorPopup, since no case shows both buttons.
        /// </summary>
        void HandleContinueBtnButtonAction(object sender, TouchEventArgs e)
        {
            Result = DialogResult.Ok;
            Hide();
        }

        void HandleBuyJewelsBtnButtonAction(object sender, TouchEventArgs e)
        {
            Result = DialogResult.Ok;
            Hide();
        }

    }
}
