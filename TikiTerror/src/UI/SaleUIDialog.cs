/*
 * Shows a sale promotion popup: a framed image named by the promo config and at most one follow
 * button, chosen by the promo's target. The constructor builds the widget tree through
 * InitializeWidget, swaps in the promo image, picks which follow button is visible, and hands the
 * panels and buttons to a DialogAnimationControl before calling its PlayIn. The close button only
 * calls PlayOut, while either follow button first raises OnFollowPromo and then calls PlayOut. The
 * dialog calls Hide only when the animation control reports OnPlayOutComplete, so every exit path
 * goes through that single handler. Layout is fixed pixel positions for two orientations, set by
 * SetWidgetLayout.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

using TikiTerror;
using TikiTerror.Audio;
using TikiTerror.Config;
using TikiTerror.UI.Control;
using elsavex.Util;


namespace TikiTerror.UI
{
    /// <summary>
    /// Popup dialog for a sale promotion whose widgets are created in code, not loaded from a
    /// layout file.
    /// </summary>
    public class SaleUIDialog : Dialog
    {
        // Widgets
        Panel contentPanel;
        Panel blackOverlayPanel;
        Panel Panel_1;
        Panel leafPanel;
        Panel window;
        ImageBox bgImg;
        ImageBox promoContainerImg;
        ImageBox frameImg;
        Button closeBtn;
        Button buyJewelsBtn;
        Button tikiHutBtn;
        ImageBox titleImg;
        
        /// <summary>
        /// Set at the end of each SetWidgetLayout call to the orientation that was just applied.
        /// </summary>
        LayoutOrientation _currentLayoutOrientation;
        
        /// <summary>
        /// Promo data passed to the constructor, which reads its LocalAppStartImgPath for the image
        /// and its Target to choose the follow button.
        /// </summary>
        PromoConfigVO promoConfig;
        
        // Control
        DialogAnimationControl dialogAnim;
        
        // Events
        public event EventHandler OnFollowPromo;
        
        
        #region Widget
        /// <summary>
        /// Defaults to Horizontal, which SetWidgetLayout handles in its default branch (a 1280x800
        /// layout).
        /// </summary>
        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal);
        }
        
        /// <summary>
        /// Creates every widget, links them into the tree (dialog &gt; contentPanel &gt;
        /// blackOverlayPanel and Panel_1 &gt; leafPanel and window &gt; images and buttons), styles
        /// them, and only then positions them. SetWidgetLayout must come after the tree is built
        /// because it touches every field created here.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            contentPanel = new Panel();
            contentPanel.Name = "contentPanel";
            blackOverlayPanel = new Panel();
            blackOverlayPanel.Name = "blackOverlayPanel";
            Panel_1 = new Panel();
            Panel_1.Name = "Panel_1";
            leafPanel = new Panel();
            leafPanel.Name = "leafPanel";
            window = new Panel();
            window.Name = "window";
            bgImg = new ImageBox();
            bgImg.Name = "bgImg";
            promoContainerImg = new ImageBox();
            promoContainerImg.Name = "promoContainerImg";
            frameImg = new ImageBox();
            frameImg.Name = "frameImg";
            closeBtn = new Button();
            closeBtn.Name = "closeBtn";
            buyJewelsBtn = new Button();
            buyJewelsBtn.Name = "buyJewelsBtn";
            tikiHutBtn = new Button();
            tikiHutBtn.Name = "tikiHutBtn";
            titleImg = new ImageBox();
            titleImg.Name = "titleImg";
            
            // SaleUIDialog
            this.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0f);
            this.AddChildLast(contentPanel);
            // This effect runs when Hide is called, which happens in
            // HandleUIdialogAnimOnPlayOutComplete once the play-out animation finishes.
            this.HideEffect = new TiltDropEffect();
            
            // contentPanel
            contentPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            // With Clip on, anything a child draws outside this panel's bounds is cut off.
            contentPanel.Clip = true;
            contentPanel.AddChildLast(blackOverlayPanel);
            contentPanel.AddChildLast(Panel_1);
            
            // blackOverlayPanel
            blackOverlayPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 1f);
            blackOverlayPanel.Clip = true;
            
            // Panel_1
            Panel_1.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
            Panel_1.Clip = true;
            Panel_1.AddChildLast(leafPanel);
            Panel_1.AddChildLast(window);
            
            // leafPanel
            leafPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
            leafPanel.Clip = true;
            
            // window
            window.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            window.Clip = true;
            window.AddChildLast(bgImg);
            window.AddChildLast(promoContainerImg);
            window.AddChildLast(frameImg);
            window.AddChildLast(closeBtn);
            window.AddChildLast(buyJewelsBtn);
            window.AddChildLast(tikiHutBtn);
            window.AddChildLast(titleImg);
            
            // bgImg
            bgImg.Image = new ImageAsset("/Application/assets/UI/Shared/canvas_bg.png");
            bgImg.ImageScaleType = ImageScaleType.Stretch;
            
            // promoContainerImg
            promoContainerImg.Image = new ImageAsset("/Application/assets/blocker.png");
            // AspectInside keeps the promo image's proportions and fits it within the box (618x370
            // in the horizontal layout), so a mismatched image leaves empty margins rather than
            // stretching.
            promoContainerImg.ImageScaleType = ImageScaleType.AspectInside;
            
            // frameImg
            frameImg.Image = new ImageAsset("/Application/assets/UI/Shared/bamboo_frame.png");
            frameImg.ImageScaleType = ImageScaleType.Stretch;
            
            // closeBtn
            closeBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            closeBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            closeBtn.Style = ButtonStyle.Custom;
            // Normal and pressed states use the same image, so the button looks the same while
            // pressed; the disabled state has no image.
            closeBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/closeBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/closeBtn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            
            // buyJewelsBtn
            buyJewelsBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            buyJewelsBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            buyJewelsBtn.Style = ButtonStyle.Custom;
            buyJewelsBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/buyjewelsBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/buyjewelsBtn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            
            // tikiHutBtn
            tikiHutBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            tikiHutBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            tikiHutBtn.Style = ButtonStyle.Custom;
            tikiHutBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/PromoPopup/promo_tikiHutBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/PromoPopup/promo_tikiHutBtn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };
            
            // titleImg
            titleImg.Image = new ImageAsset("/Application/assets/UI/PromoPopup/promo_sale.png");
            titleImg.ImageScaleType = ImageScaleType.Stretch;
            
            // Applies positions and sizes for the requested orientation after every widget exists
            // and is styled.
            SetWidgetLayout(orientation);
            
            UpdateLanguage();
        }
        
        /// <summary>
        /// Positions and sizes every widget for one orientation; Vertical has its own case and any
        /// other value uses the 1280x800 layout. Each branch sets Visible = true on every widget,
        /// including both follow buttons, so calling this after construction undoes the
        /// constructor's choice of which follow button to show.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation)
            {
                case LayoutOrientation.Vertical:
                    this.SetPosition(0, 0);
                    this.SetSize(544, 960);
                    this.Anchors = Anchors.None;
                    
                    contentPanel.SetPosition(270, 177);
                    contentPanel.SetSize(100, 100);
                    contentPanel.Anchors = Anchors.None;
                    contentPanel.Visible = true;
                    
                    blackOverlayPanel.SetPosition(725, 292);
                    blackOverlayPanel.SetSize(100, 100);
                    blackOverlayPanel.Anchors = Anchors.None;
                    blackOverlayPanel.Visible = true;
                    
                    Panel_1.SetPosition(670, 409);
                    Panel_1.SetSize(100, 100);
                    Panel_1.Anchors = Anchors.None;
                    Panel_1.Visible = true;
                    
                    leafPanel.SetPosition(468, 247);
                    leafPanel.SetSize(100, 100);
                    leafPanel.Anchors = Anchors.None;
                    leafPanel.Visible = true;
                    
                    window.SetPosition(489, 206);
                    window.SetSize(100, 100);
                    window.Anchors = Anchors.None;
                    window.Visible = true;
                    
                    bgImg.SetPosition(223, 163);
                    bgImg.SetSize(200, 200);
                    bgImg.Anchors = Anchors.None;
                    bgImg.Visible = true;
                    
                    promoContainerImg.SetPosition(376, 211);
                    promoContainerImg.SetSize(200, 200);
                    promoContainerImg.Anchors = Anchors.None;
                    promoContainerImg.Visible = true;
                    
                    frameImg.SetPosition(392, 181);
                    frameImg.SetSize(200, 200);
                    frameImg.Anchors = Anchors.None;
                    frameImg.Visible = true;
                    
                    closeBtn.SetPosition(698, 27);
                    closeBtn.SetSize(214, 56);
                    closeBtn.Anchors = Anchors.None;
                    closeBtn.Visible = true;
                    
                    buyJewelsBtn.SetPosition(324, 396);
                    buyJewelsBtn.SetSize(214, 56);
                    buyJewelsBtn.Anchors = Anchors.None;
                    buyJewelsBtn.Visible = true;
                    
                    tikiHutBtn.SetPosition(324, 396);
                    tikiHutBtn.SetSize(214, 56);
                    tikiHutBtn.Anchors = Anchors.None;
                    tikiHutBtn.Visible = true;
                    
                    titleImg.SetPosition(462, 26);
                    titleImg.SetSize(200, 200);
                    titleImg.Anchors = Anchors.None;
                    titleImg.Visible = true;
                    break;
                
                default:
                    this.SetPosition(0, 0);
                    this.SetSize(1280, 800);
                    this.Anchors = Anchors.None;
                    
                    contentPanel.SetPosition(0, 0);
                    contentPanel.SetSize(1280, 800);
                    // Anchored on all four edges, so contentPanel resizes with the dialog; the
                    // panels below use fixed anchors.
                    contentPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
                    contentPanel.Visible = true;
                    
                    blackOverlayPanel.SetPosition(0, 0);
                    blackOverlayPanel.SetSize(1280, 800);
                    blackOverlayPanel.Anchors = Anchors.None;
                    blackOverlayPanel.Visible = true;
                    
                    Panel_1.SetPosition(0, 0);
                    Panel_1.SetSize(1280, 800);
                    Panel_1.Anchors = Anchors.None;
                    Panel_1.Visible = true;
                    
                    // The leaf panel extends past the window on every side (175..1139 wide vs.
                    // 266..1014), so it shows around the window's edges.
                    leafPanel.SetPosition(175, 105);
                    leafPanel.SetSize(964, 612);
                    leafPanel.Anchors = Anchors.Height | Anchors.Width;
                    leafPanel.Visible = true;
                    
                    // Window is horizontally centred: 266 + 748 = 1014, leaving 266 px on the
                    // right of the 1280 width.
                    window.SetPosition(266, 151);
                    window.SetSize(748, 522);
                    window.Anchors = Anchors.Height | Anchors.Width;
                    window.Visible = true;
                    
                    // Background spans x 45..724 and y 54..463 inside the window; the promo image
                    // below sits inset within it at x 62..680, y 75..445.
                    bgImg.SetPosition(45, 54);
                    bgImg.SetSize(679, 409);
                    bgImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    bgImg.Visible = true;
                    
                    promoContainerImg.SetPosition(62, 75);
                    promoContainerImg.SetSize(618, 370);
                    promoContainerImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    promoContainerImg.Visible = true;
                    
                    // The frame covers the full window width (0..748) and y 24..493, overlaying
                    // the background and promo image.
                    frameImg.SetPosition(0, 24);
                    frameImg.SetSize(748, 469);
                    frameImg.Anchors = Anchors.None;
                    frameImg.Visible = true;
                    
                    closeBtn.SetPosition(661, 16);
                    closeBtn.SetSize(80, 80);
                    closeBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    closeBtn.Visible = true;
                    
                    // Both follow buttons occupy roughly the same spot, centred near x 374 (216 +
                    // 310/2 = 371, 241 + 273/2 = 377.5), with the window's centre at 374; the
                    // constructor leaves at most one visible.
                    buyJewelsBtn.SetPosition(216, 409);
                    buyJewelsBtn.SetSize(310, 107);
                    buyJewelsBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    buyJewelsBtn.Visible = true;
                    
                    tikiHutBtn.SetPosition(241, 419);
                    tikiHutBtn.SetSize(273, 94);
                    tikiHutBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    tikiHutBtn.Visible = true;
                    
                    // At y = -1 the title starts one pixel above the window, and window's Clip
                    // cuts that row off.
                    titleImg.SetPosition(251, -1);
                    titleImg.SetSize(227, 82);
                    titleImg.Anchors = Anchors.None;
                    titleImg.Visible = true;
                    break;
            }
            _currentLayoutOrientation = orientation;
        }
        
        public void UpdateLanguage()
        {
        }
        
        private void onShowing(object sender, EventArgs e)
        {
        }
        
        private void onShown(object sender, EventArgs e)
        {
        }
        #endregion
        
        #region Constructor
        /// <summary>
        /// Passes null for both base Dialog arguments. InitializeWidget must run first because
        /// every following line uses the widgets it creates.
        /// </summary>
        public SaleUIDialog(PromoConfigVO promoConfig) : base(null, null)
        {
            InitializeWidget();
            
            this.promoConfig = promoConfig;
            
            // Button Controller
            new SimpleButtonController(closeBtn);
            // Only the buy button's controller gets a custom touch sound; the close button's
            // controller keeps its default, and tikiHutBtn has no SimpleButtonController.
            SimpleButtonController followBtnCtrl = new SimpleButtonController(buyJewelsBtn);
            followBtnCtrl.TouchSound = "/Application/assets/audio/TTBTN2.wav";
            
            
            // Set Image
            promoContainerImg.Image = new ImageAsset(promoConfig.LocalAppStartImgPath);
            
            // Show Follow Button depends on target
            buyJewelsBtn.Visible = false;
            // Both follow buttons start hidden so the switch below only has to reveal one.
            tikiHutBtn.Visible = false;
            
            // JewelStore shows buyJewelsBtn; any of the three TikiHut targets shows tikiHutBtn.
            // For example, Target = TikiHut_Outfits shows only tikiHutBtn. Any other target
            // matches no case, leaving both hidden and the close button as the only way out.
            switch(promoConfig.Target)
            {
                case TikiTerror.Config.PromoTarget.JewelStore:
                    buyJewelsBtn.Visible = true;
                    break;
                
                case TikiTerror.Config.PromoTarget.TikiHut_Masks:
                case TikiTerror.Config.PromoTarget.TikiHut_Outfits:
                case TikiTerror.Config.PromoTarget.TikiHut_Powerups:
                    tikiHutBtn.Visible = true;
                    break;
            }
            
            // Must be created before addBtnListeners, which subscribes to
            // dialogAnim.OnPlayOutComplete and would fail on a null dialogAnim. The button array
            // holds closeBtn and buyJewelsBtn but not tikiHutBtn.
            dialogAnim = new DialogAnimationControl(Panel_1, leafPanel, blackOverlayPanel, new Button[] {closeBtn, buyJewelsBtn},true);
            addBtnListeners();
            // Listeners are attached before the intro plays, so taps during the animation already
            // reach the handlers.
            dialogAnim.PlayIn();
            
        }
        #endregion
        
        #region Listeners
        /// <summary>
        /// Subscribes the play-out completion handler and the three button handlers;
        /// removeBtnListeners detaches the same four.
        /// </summary>
        void addBtnListeners()
        {
            dialogAnim.OnPlayOutComplete += HandleUIdialogAnimOnPlayOutComplete;
            buyJewelsBtn.ButtonAction += HandleBuyJewelsBtnButtonAction;
            tikiHutBtn.ButtonAction += HandleTikiHutBtnButtonAction;
            closeBtn.ButtonAction += HandleCloseBtnButtonAction;
            
        }
        
        /// <summary>
        /// Unsubscribes each handler that addBtnListeners attached; the completion handler may
        /// already be gone, since it removes itself when it runs.
        /// </summary>
        void removeBtnListeners()
        {
            dialogAnim.OnPlayOutComplete -= HandleUIdialogAnimOnPlayOutComplete;
            buyJewelsBtn.ButtonAction -= HandleBuyJewelsBtnButtonAction;
            tikiHutBtn.ButtonAction -= HandleTikiHutBtnButtonAction;
            closeBtn.ButtonAction -= HandleCloseBtnButtonAction;            
        }
        #endregion
        
        #region UI Handlers
        /// <summary>
        /// Unsubscribes itself before calling Hide, so a later OnPlayOutComplete from the same
        /// control cannot call Hide a second time.
        /// </summary>
        void HandleUIdialogAnimOnPlayOutComplete (object sender, EventArgs e)
        {
            dialogAnim.OnPlayOutComplete -= HandleUIdialogAnimOnPlayOutComplete;
            this.Hide();
        }
        
        /// <summary>
        /// Only starts the outro; the dialog hides later, when HandleUIdialogAnimOnPlayOutComplete
        /// runs.
        /// </summary>
        void HandleCloseBtnButtonAction (object sender, TouchEventArgs e)
        {
            dialogAnim.PlayOut();
        }
        
        /// <summary>
        /// Same behaviour as the tiki hut button; the two differ only in which one the promo target
        /// makes visible.
        /// </summary>
        void HandleBuyJewelsBtnButtonAction (object sender, TouchEventArgs e)
        {
            followPromo();
        }
        
        void HandleTikiHutBtnButtonAction (object sender, TouchEventArgs e)
        {
            followPromo();
        }
        #endregion
        
        /// <summary>
        /// Raises OnFollowPromo through EventUtil.NotifyEvent with this dialog as sender, then
        /// starts the outro. Subscribers are notified while the dialog is still showing, before
        /// PlayOutComplete leads to Hide.
        /// </summary>
        void followPromo()
        {
            EventUtil.NotifyEvent(OnFollowPromo, this);
            dialogAnim.PlayOut();
        }


    }
}
