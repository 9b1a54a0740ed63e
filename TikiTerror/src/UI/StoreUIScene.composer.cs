/*
 * Builds the store screen's widget tree and places it for either screen orientation.
 * InitializeWidget first creates and names every widget. It then nests them: the scene root holds
 * contentPanel, which holds the middle, price, top and bottom groups. It also sets images, fonts
 * and button skins, and only then calls SetWidgetLayout for positions, sizes and anchors, followed
 * by UpdateLanguage for the starting text. The fields are shared with StoreUIScene.cs, whose
 * constructor calls InitializeWidget before touching any widget and then overrides some settings
 * made here. SetWidgetLayout can be called again later to switch between the 544x960 portrait and
 * 960x544 landscape arrangements.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI
{
    public partial class StoreUIScene
    {
        /// <summary>
        /// Opaque white backdrop, added to the root before contentPanel so it sits behind
        /// everything; it is the only widget anchored on all four sides in both orientations.
        /// </summary>
        Panel sceneBackgroundPanel;
        /// <summary>
        /// Transparent, clipping container that holds every other store widget; in landscape it
        /// covers the whole 960x544 design area.
        /// </summary>
        Panel contentPanel;
        ImageBox bgImg;
        Panel middlePanel;
        /// <summary>
        /// Horizontal-only product list; StoreItemListController in StoreUIScene.cs drives it and
        /// fills its cells from the cached store data for the current category.
        /// </summary>
        ScrollPanel productListScrollPanel;
        ImageBox shadow2Img;
        Label itemDescriptionTxt;
        Label itemNameTxt;
        ImageBox shadow;
        /// <summary>
        /// Groups the jewel icon, price label and sale badge so they move as one block; its
        /// children's coordinates are relative to its own corner.
        /// </summary>
        Panel Panel_1;
        ImageBox jewelImg;
        Label itemPriceTxt;
        ImageBox saleBadgeImg;
        Panel topPanel;
        ImageBox signShadowImg;
        ImageBox topLeavesImg;
        Button buyJewelsBtn;
        Label jewelsTxt;
        Button backBtn;
        Panel bottomPanel;
        /// <summary>
        /// Holds the three category tab buttons in the bottom-left part of bottomPanel.
        /// </summary>
        Panel Panel_3;
        Button maskBtn;
        Button powerUpBtn;
        Button outfitBtn;
        /// <summary>
        /// Slides vertically inside bottomPanel to show or hide the buy and wear buttons;
        /// setActionPanelVisibility moves its Y between 0 and its own height.
        /// </summary>
        Panel actionPanel;
        ImageBox bottomLeavesImg;
        /// <summary>
        /// wearItBtn and getItBtn share one rectangle in landscape; updateActionBtn shows one and
        /// hides the other depending on whether the player owns the focused item.
        /// </summary>
        Button wearItBtn;
        Button getItBtn;
        Panel powerupPanel;
        ImageBox ImageBox_2;
        /// <summary>
        /// The power-up widgets form index-matched slots: powerupN, pwerupBadgeImgN and
        /// powerupCountTxtN belong together, and the constructor passes buttons and labels to
        /// PowerupUIBtnController.InitPowerupButtons in 1-2-3 order.
        /// </summary>
        Button powerup3;
        Button powerup2;
        Button powerup1;
        ImageBox pwerupBadgeImg1;
        ImageBox pwerupBadgeImg2;
        ImageBox pwerupBadgeImg3;
        Label powerupCountTxt1;
        Label powerupCountTxt2;
        Label powerupCountTxt3;

        /// <summary>
        /// Orientation applied by the most recent SetWidgetLayout call; it is written at the end of
        /// every layout pass, whichever branch ran.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;

        /// <summary>
        /// Entry point used by the StoreUIScene constructor, which therefore always starts in the
        /// horizontal (landscape) arrangement.
        /// </summary>
        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Runs in three stages: create and name every widget, then set parent links and
        /// appearance, then lay out and set text. Each stage needs the one before it. AddChildLast
        /// needs the child objects to exist, and SetWidgetLayout and UpdateLanguage dereference
        /// every field, so moving either call earlier would hit null references.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            // Widgets are only constructed and named here; none has a parent yet, so their
            // coordinates mean nothing until the tree below is built.
            sceneBackgroundPanel = new Panel();
            sceneBackgroundPanel.Name = "sceneBackgroundPanel";
            contentPanel = new Panel();
            contentPanel.Name = "contentPanel";
            bgImg = new ImageBox();
            bgImg.Name = "bgImg";
            middlePanel = new Panel();
            middlePanel.Name = "middlePanel";
            productListScrollPanel = new ScrollPanel();
            productListScrollPanel.Name = "productListScrollPanel";
            shadow2Img = new ImageBox();
            shadow2Img.Name = "shadow2Img";
            itemDescriptionTxt = new Label();
            itemDescriptionTxt.Name = "itemDescriptionTxt";
            itemNameTxt = new Label();
            itemNameTxt.Name = "itemNameTxt";
            shadow = new ImageBox();
            shadow.Name = "shadow";
            Panel_1 = new Panel();
            Panel_1.Name = "Panel_1";
            jewelImg = new ImageBox();
            jewelImg.Name = "jewelImg";
            itemPriceTxt = new Label();
            itemPriceTxt.Name = "itemPriceTxt";
            saleBadgeImg = new ImageBox();
            saleBadgeImg.Name = "saleBadgeImg";
            topPanel = new Panel();
            topPanel.Name = "topPanel";
            signShadowImg = new ImageBox();
            signShadowImg.Name = "signShadowImg";
            topLeavesImg = new ImageBox();
            topLeavesImg.Name = "topLeavesImg";
            buyJewelsBtn = new Button();
            buyJewelsBtn.Name = "buyJewelsBtn";
            jewelsTxt = new Label();
            jewelsTxt.Name = "jewelsTxt";
            backBtn = new Button();
            backBtn.Name = "backBtn";
            bottomPanel = new Panel();
            bottomPanel.Name = "bottomPanel";
            Panel_3 = new Panel();
            Panel_3.Name = "Panel_3";
            maskBtn = new Button();
            maskBtn.Name = "maskBtn";
            powerUpBtn = new Button();
            powerUpBtn.Name = "powerUpBtn";
            outfitBtn = new Button();
            outfitBtn.Name = "outfitBtn";
            actionPanel = new Panel();
            actionPanel.Name = "actionPanel";
            bottomLeavesImg = new ImageBox();
            bottomLeavesImg.Name = "bottomLeavesImg";
            wearItBtn = new Button();
            wearItBtn.Name = "wearItBtn";
            getItBtn = new Button();
            getItBtn.Name = "getItBtn";
            powerupPanel = new Panel();
            powerupPanel.Name = "powerupPanel";
            ImageBox_2 = new ImageBox();
            ImageBox_2.Name = "ImageBox_2";
            powerup3 = new Button();
            powerup3.Name = "powerup3";
            powerup2 = new Button();
            powerup2.Name = "powerup2";
            powerup1 = new Button();
            powerup1.Name = "powerup1";
            pwerupBadgeImg1 = new ImageBox();
            pwerupBadgeImg1.Name = "pwerupBadgeImg1";
            pwerupBadgeImg2 = new ImageBox();
            pwerupBadgeImg2.Name = "pwerupBadgeImg2";
            pwerupBadgeImg3 = new ImageBox();
            pwerupBadgeImg3.Name = "pwerupBadgeImg3";
            powerupCountTxt1 = new Label();
            powerupCountTxt1.Name = "powerupCountTxt1";
            powerupCountTxt2 = new Label();
            powerupCountTxt2.Name = "powerupCountTxt2";
            powerupCountTxt3 = new Label();
            powerupCountTxt3.Name = "powerupCountTxt3";

            // sceneBackgroundPanel
            sceneBackgroundPanel.BackgroundColor = new UIColor(1f, 1f, 1f, 1f);

            // StoreUIScene
            this.RootWidget.AddChildLast(sceneBackgroundPanel);
            // Root child order matters: sceneBackgroundPanel is added first, so contentPanel,
            // added after it, draws over the white backdrop.
            this.RootWidget.AddChildLast(contentPanel);

            // contentPanel
            contentPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            // Clip limits drawing of children to this panel's bounds, so anything placed partly
            // outside its 960x544 area is cut at the panel edge.
            contentPanel.Clip = true;
            // Add order sets stacking: the background image goes first, then the middle section,
            // the price shadow and the price group, and the top and bottom bars last. In landscape
            // the list band (y 176 to 468) meets topPanel (0 to 195) and bottomPanel (from 407).
            // The bars therefore draw over the list's top 19 and bottom 61 pixels.
            contentPanel.AddChildLast(bgImg);
            contentPanel.AddChildLast(middlePanel);
            contentPanel.AddChildLast(shadow);
            contentPanel.AddChildLast(Panel_1);
            contentPanel.AddChildLast(topPanel);
            contentPanel.AddChildLast(bottomPanel);

            // bgImg
            bgImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_bg.png");
            // Stretch scales the image to the widget's own size, 960x544 in landscape, whatever
            // the source image's proportions.
            bgImg.ImageScaleType = ImageScaleType.Stretch;

            // middlePanel
            middlePanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            // In landscape middlePanel covers the whole content area at (0, 0), so its children's
            // coordinates match screen coordinates.
            middlePanel.Clip = true;
            middlePanel.AddChildLast(productListScrollPanel);
            middlePanel.AddChildLast(shadow2Img);
            middlePanel.AddChildLast(itemDescriptionTxt);
            middlePanel.AddChildLast(itemNameTxt);

            // productListScrollPanel
            productListScrollPanel.HorizontalScroll = true;
            // Sideways scrolling only, with the scroll bar hidden, so the list is moved by
            // swiping.
            productListScrollPanel.VerticalScroll = false;
            productListScrollPanel.ScrollBarVisibility = ScrollBarVisibility.Invisible;
            // The blank template gives the scroll panel's inner content area its initial width and
            // height and is placed at the content origin (0, 0); the product cells themselves come
            // from the list controller in StoreUIScene.cs.
            BlankPanelTemplate productListTemplate = new BlankPanelTemplate();
            productListScrollPanel.PanelWidth = productListTemplate.Width;
            productListScrollPanel.PanelHeight = productListTemplate.Height;
            productListScrollPanel.PanelX = 0f;
            productListScrollPanel.PanelY = 0f;
            productListScrollPanel.AddChildLast(productListTemplate);

            // shadow2Img
            shadow2Img.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_shadow2.png");
            shadow2Img.ImageScaleType = ImageScaleType.Stretch;

            // itemDescriptionTxt
            itemDescriptionTxt.TextColor = new UIColor(1f, 0.83137256f, 0f, 1f);
            // StoreUIScene's constructor later sets a font file name on this same font object; the
            // size 26 given here is set before that.
            itemDescriptionTxt.Font = new UIFont(FontAlias.System, 26, FontStyle.Regular);
            // Word trimming together with word line breaks wraps long descriptions at whole words
            // and cuts them at a word once they overflow the label's height (55 in landscape).
            itemDescriptionTxt.TextTrimming = TextTrimming.Word;
            itemDescriptionTxt.LineBreak = LineBreak.Word;
            itemDescriptionTxt.HorizontalAlignment = HorizontalAlignment.Center;
            itemDescriptionTxt.VerticalAlignment = VerticalAlignment.Top;

            // itemNameTxt
            itemNameTxt.TextColor = new UIColor(1f, 0.9490196f, 0.6392157f, 1f);
            itemNameTxt.Font = new UIFont(FontAlias.System, 32, FontStyle.Regular);
            // Character line breaks let the name wrap inside a word, which only matters if a name
            // is wider than the 359-pixel label.
            itemNameTxt.LineBreak = LineBreak.Character;
            itemNameTxt.HorizontalAlignment = HorizontalAlignment.Center;

            // shadow
            shadow.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_shadow3.png");
            shadow.ImageScaleType = ImageScaleType.Stretch;

            // Panel_1
            Panel_1.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            // Clipping is turned on here, but StoreUIScene's constructor sets it back to false.
            // That lets children spill past the 275x62 box: the sale badge ends at y 69 (7 + 62)
            // and the price label at y 67 (3 + 64).
            Panel_1.Clip = true;
            Panel_1.AddChildLast(jewelImg);
            Panel_1.AddChildLast(itemPriceTxt);
            Panel_1.AddChildLast(saleBadgeImg);

            // jewelImg
            jewelImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut__jewel.png");
            jewelImg.ImageScaleType = ImageScaleType.Stretch;

            // itemPriceTxt
            itemPriceTxt.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
            itemPriceTxt.Font = new UIFont(FontAlias.System, 48, FontStyle.Regular);
            itemPriceTxt.LineBreak = LineBreak.Character;
            itemPriceTxt.HorizontalAlignment = HorizontalAlignment.Center;
            // Solid black shadow shifted 4 pixels straight down and not sideways, under the
            // 48-size price text.
            itemPriceTxt.TextShadow = new TextShadowSettings()
            {
                Color = new UIColor(0f, 0f, 0f, 1f),
                HorizontalOffset = 0f,
                VerticalOffset = 4f,
            };

            // saleBadgeImg
            saleBadgeImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_onSaleSmallBadge.png");
            saleBadgeImg.ImageScaleType = ImageScaleType.Stretch;

            // topPanel
            topPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            // topPanel clips, so in landscape the parts of backBtn (top at y -39) and buyJewelsBtn
            // (top at y -17) above the panel's top edge are not drawn.
            topPanel.Clip = true;
            topPanel.AddChildLast(signShadowImg);
            topPanel.AddChildLast(topLeavesImg);
            topPanel.AddChildLast(buyJewelsBtn);
            topPanel.AddChildLast(jewelsTxt);
            topPanel.AddChildLast(backBtn);

            // signShadowImg
            signShadowImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_shadow1.png");
            signShadowImg.ImageScaleType = ImageScaleType.Stretch;

            // topLeavesImg
            topLeavesImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_topLeaves.png");
            topLeavesImg.ImageScaleType = ImageScaleType.Stretch;

            // buyJewelsBtn
            buyJewelsBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            buyJewelsBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            // Custom style makes the button draw the image set below instead of the standard
            // button skin.
            buyJewelsBtn.Style = ButtonStyle.Custom;
            // Normal and pressed states use the same image and no disabled image is given. The
            // nine-patch margin keeps 42 pixels at the left and right and 27 at the top and bottom
            // unstretched while the middle stretches to the button's size (197x105 in landscape).
            buyJewelsBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/displayjewelsBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/displayjewelsBtn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(42, 27, 42, 27),
            };

            // jewelsTxt
            jewelsTxt.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
            jewelsTxt.Font = new UIFont(FontAlias.System, 28, FontStyle.Regular);
            jewelsTxt.LineBreak = LineBreak.Character;
            // Right alignment keeps the jewel count against the right end of its 127-wide box as
            // the number gets longer.
            jewelsTxt.HorizontalAlignment = HorizontalAlignment.Right;

            // backBtn
            backBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            backBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            backBtn.Style = ButtonStyle.Custom;
            // A zero nine-patch margin means the whole back image is stretched evenly to the
            // button's size.
            backBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_backBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_backBtn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // bottomPanel
            bottomPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            // Clipping here is what hides actionPanel. When setActionPanelVisibility moves it to Y
            // equal to its height (137 in landscape), it lies wholly below bottomPanel's 137-high
            // bounds and is not drawn.
            bottomPanel.Clip = true;
            bottomPanel.AddChildLast(Panel_3);
            bottomPanel.AddChildLast(actionPanel);
            bottomPanel.AddChildLast(powerupPanel);

            // Panel_3
            Panel_3.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            Panel_3.Clip = true;
            // Tabs are added as masks, power-ups, outfits, but landscape positions (x 15, 215,
            // 116) put them on screen as masks, outfits, power-ups.
            Panel_3.AddChildLast(maskBtn);
            Panel_3.AddChildLast(powerUpBtn);
            Panel_3.AddChildLast(outfitBtn);

            // maskBtn
            maskBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            maskBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            maskBtn.Style = ButtonStyle.Custom;
            // The disabled image doubles as the selected-tab look: updateCategoryBtns disables the
            // current category's button, so that tab shows this image while the other two show
            // their normal one.
            maskBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_masksBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_masksBtn.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_masksActiveBtn.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // powerUpBtn
            powerUpBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            powerUpBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            powerUpBtn.Style = ButtonStyle.Custom;
            powerUpBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_powerUpsBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_powerUpsBtn.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_powerUpsActiveBtn.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // outfitBtn
            outfitBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            outfitBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            outfitBtn.Style = ButtonStyle.Custom;
            outfitBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_outfitsBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_outfitsBtn.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_outfitsActiveBtn.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // actionPanel
            actionPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
            actionPanel.Clip = true;
            actionPanel.AddChildLast(bottomLeavesImg);
            actionPanel.AddChildLast(wearItBtn);
            actionPanel.AddChildLast(getItBtn);

            // bottomLeavesImg
            bottomLeavesImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_bottomLeaves.png");
            bottomLeavesImg.ImageScaleType = ImageScaleType.Stretch;

            // wearItBtn
            wearItBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            wearItBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            wearItBtn.Style = ButtonStyle.Custom;
            // The disabled look appears when updateActionBtn disables this button because the
            // player already wears the focused item; the 42/27 margins keep the image edges
            // unstretched at the 237x103 size.
            wearItBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_wearItBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_wearItBtn.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_wearItDisabledBtn.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(42, 27, 42, 27),
            };

            // getItBtn
            getItBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
            getItBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            getItBtn.Style = ButtonStyle.Custom;
            getItBtn.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_getItBtn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_getItBtn.png"),
                BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_getItDisabledBtn.png"),
                BackgroundNinePatchMargin = new NinePatchMargin(42, 27, 42, 27),
            };

            // powerupPanel
            powerupPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
            // The colour channels are non-zero but alpha is 0, so the background is fully
            // transparent; the constructor later turns off this panel's clipping and touch
            // response.
            powerupPanel.Clip = true;
            powerupPanel.AddChildLast(ImageBox_2);
            powerupPanel.AddChildLast(powerup3);
            powerupPanel.AddChildLast(powerup2);
            powerupPanel.AddChildLast(powerup1);
            powerupPanel.AddChildLast(pwerupBadgeImg1);
            powerupPanel.AddChildLast(pwerupBadgeImg2);
            powerupPanel.AddChildLast(pwerupBadgeImg3);
            powerupPanel.AddChildLast(powerupCountTxt1);
            powerupPanel.AddChildLast(powerupCountTxt2);
            powerupPanel.AddChildLast(powerupCountTxt3);

            // ImageBox_2
            ImageBox_2.Image = new ImageAsset("/Application/assets/gameUI_powerupBg.png");

            // powerup3
            powerup3.TextColor = new UIColor(0f, 0f, 0f, 1f);
            powerup3.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            powerup3.Style = ButtonStyle.Custom;
            // All three slot buttons start with the same image; the slotted power-up types are
            // handed to PowerupUIBtnController together with these buttons in the constructor.
            powerup3.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // powerup2
            powerup2.TextColor = new UIColor(0f, 0f, 0f, 1f);
            powerup2.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            powerup2.Style = ButtonStyle.Custom;
            powerup2.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // powerup1
            powerup1.TextColor = new UIColor(0f, 0f, 0f, 1f);
            powerup1.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            powerup1.Style = ButtonStyle.Custom;
            powerup1.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // pwerupBadgeImg1
            pwerupBadgeImg1.Image = new ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
            // Each badge image is stretched to its widget size, 36x32 in landscape, and sits under
            // its count label, which is added later.
            pwerupBadgeImg1.ImageScaleType = ImageScaleType.Stretch;

            // pwerupBadgeImg2
            pwerupBadgeImg2.Image = new ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
            pwerupBadgeImg2.ImageScaleType = ImageScaleType.Stretch;

            // pwerupBadgeImg3
            pwerupBadgeImg3.Image = new ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
            pwerupBadgeImg3.ImageScaleType = ImageScaleType.Stretch;

            // powerupCountTxt1
            powerupCountTxt1.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
            // Count labels use a size-20 font, centred over their badges.
            powerupCountTxt1.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
            powerupCountTxt1.LineBreak = LineBreak.Character;
            powerupCountTxt1.HorizontalAlignment = HorizontalAlignment.Center;

            // powerupCountTxt2
            powerupCountTxt2.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
            powerupCountTxt2.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
            powerupCountTxt2.LineBreak = LineBreak.Character;
            powerupCountTxt2.HorizontalAlignment = HorizontalAlignment.Center;

            // powerupCountTxt3
            powerupCountTxt3.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
            powerupCountTxt3.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
            powerupCountTxt3.LineBreak = LineBreak.Character;
            powerupCountTxt3.HorizontalAlignment = HorizontalAlignment.Center;

            // Layout runs after all appearance setup because it positions every widget created
            // above; it also records the orientation.
            SetWidgetLayout(orientation);

            // Starting text is set last, once every label exists.
            UpdateLanguage();
        }

        /// <summary>
        /// Gives every widget an absolute position, size, anchors and Visible = true for one
        /// orientation, and can be called again after construction to switch arrangement. Vertical
        /// selects the portrait case; any other value, Horizontal included, falls to the landscape
        /// default. Because each widget is set visible again, a later call also re-shows whichever
        /// of wearItBtn and getItBtn updateActionBtn had hidden.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation)
            {
                case LayoutOrientation.Vertical:
                    // Portrait design area is 544 wide by 960 tall; apart from the backdrop, every
                    // widget in this case gets Anchors.None, so none of them follow a size change.
                    this.DesignWidth = 544f;
                    this.DesignHeight = 960f;

                    // The backdrop matches the design size exactly and is anchored on all sides,
                    // as in landscape.
                    sceneBackgroundPanel.SetPosition(0f, 0f);
                    sceneBackgroundPanel.SetSize(544f, 960f);
                    sceneBackgroundPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
                    sceneBackgroundPanel.Visible = true;

                    // Coordinates in both cases are relative to the parent. For example,
                    // productListScrollPanel at (449, 289) is measured from middlePanel's corner,
                    // which is itself placed at (472, 284) inside contentPanel.
                    contentPanel.SetPosition(425f, 188f);
                    contentPanel.SetSize(100f, 100f);
                    contentPanel.Anchors = Anchors.None;
                    contentPanel.Visible = true;

                    bgImg.SetPosition(377f, 85f);
                    bgImg.SetSize(200f, 200f);
                    bgImg.Anchors = Anchors.None;
                    bgImg.Visible = true;

                    middlePanel.SetPosition(472f, 284f);
                    middlePanel.SetSize(100f, 100f);
                    middlePanel.Anchors = Anchors.None;
                    middlePanel.Visible = true;

                    productListScrollPanel.SetPosition(449f, 289f);
                    productListScrollPanel.SetSize(100f, 50f);
                    productListScrollPanel.Anchors = Anchors.None;
                    productListScrollPanel.Visible = true;

                    shadow2Img.SetPosition(366f, 195f);
                    shadow2Img.SetSize(200f, 200f);
                    shadow2Img.Anchors = Anchors.None;
                    shadow2Img.Visible = true;

                    itemDescriptionTxt.SetPosition(372f, 145f);
                    itemDescriptionTxt.SetSize(214f, 36f);
                    itemDescriptionTxt.Anchors = Anchors.None;
                    itemDescriptionTxt.Visible = true;

                    itemNameTxt.SetPosition(352f, 110f);
                    itemNameTxt.SetSize(214f, 36f);
                    itemNameTxt.Anchors = Anchors.None;
                    itemNameTxt.Visible = true;

                    shadow.SetPosition(318f, -34f);
                    shadow.SetSize(200f, 200f);
                    shadow.Anchors = Anchors.None;
                    shadow.Visible = true;

                    Panel_1.SetPosition(475f, 160f);
                    Panel_1.SetSize(100f, 100f);
                    Panel_1.Anchors = Anchors.None;
                    Panel_1.Visible = true;

                    jewelImg.SetPosition(461f, -44f);
                    jewelImg.SetSize(200f, 200f);
                    jewelImg.Anchors = Anchors.None;
                    jewelImg.Visible = true;

                    itemPriceTxt.SetPosition(347f, 31f);
                    itemPriceTxt.SetSize(214f, 36f);
                    itemPriceTxt.Anchors = Anchors.None;
                    itemPriceTxt.Visible = true;

                    saleBadgeImg.SetPosition(254f, -44f);
                    saleBadgeImg.SetSize(200f, 200f);
                    saleBadgeImg.Anchors = Anchors.None;
                    saleBadgeImg.Visible = true;

                    topPanel.SetPosition(515f, 290f);
                    topPanel.SetSize(100f, 100f);
                    topPanel.Anchors = Anchors.None;
                    topPanel.Visible = true;

                    signShadowImg.SetPosition(335f, 11f);
                    signShadowImg.SetSize(200f, 200f);
                    signShadowImg.Anchors = Anchors.None;
                    signShadowImg.Visible = true;

                    topLeavesImg.SetPosition(412f, 10f);
                    topLeavesImg.SetSize(200f, 200f);
                    topLeavesImg.Anchors = Anchors.None;
                    topLeavesImg.Visible = true;

                    buyJewelsBtn.SetPosition(702f, 19f);
                    buyJewelsBtn.SetSize(214f, 56f);
                    buyJewelsBtn.Anchors = Anchors.None;
                    buyJewelsBtn.Visible = true;

                    jewelsTxt.SetPosition(736f, 31f);
                    jewelsTxt.SetSize(214f, 36f);
                    jewelsTxt.Anchors = Anchors.None;
                    jewelsTxt.Visible = true;

                    backBtn.SetPosition(-15f, 463f);
                    backBtn.SetSize(214f, 56f);
                    backBtn.Anchors = Anchors.None;
                    backBtn.Visible = true;

                    bottomPanel.SetPosition(324f, 338f);
                    bottomPanel.SetSize(100f, 100f);
                    bottomPanel.Anchors = Anchors.None;
                    bottomPanel.Visible = true;

                    Panel_3.SetPosition(630f, 360f);
                    Panel_3.SetSize(100f, 100f);
                    Panel_3.Anchors = Anchors.None;
                    Panel_3.Visible = true;

                    maskBtn.SetPosition(599f, 463f);
                    maskBtn.SetSize(214f, 56f);
                    maskBtn.Anchors = Anchors.None;
                    maskBtn.Visible = true;

                    powerUpBtn.SetPosition(802f, 463f);
                    powerUpBtn.SetSize(214f, 56f);
                    powerUpBtn.Anchors = Anchors.None;
                    powerUpBtn.Visible = true;

                    outfitBtn.SetPosition(697f, 398f);
                    outfitBtn.SetSize(214f, 56f);
                    outfitBtn.Anchors = Anchors.None;
                    outfitBtn.Visible = true;

                    actionPanel.SetPosition(411f, 447f);
                    actionPanel.SetSize(100f, 100f);
                    actionPanel.Anchors = Anchors.None;
                    actionPanel.Visible = true;

                    bottomLeavesImg.SetPosition(499f, 46f);
                    bottomLeavesImg.SetSize(200f, 200f);
                    bottomLeavesImg.Anchors = Anchors.None;
                    bottomLeavesImg.Visible = true;

                    wearItBtn.SetPosition(385f, 463f);
                    wearItBtn.SetSize(214f, 56f);
                    wearItBtn.Anchors = Anchors.None;
                    wearItBtn.Visible = true;

                    getItBtn.SetPosition(385f, 391f);
                    getItBtn.SetSize(214f, 56f);
                    getItBtn.Anchors = Anchors.None;
                    getItBtn.Visible = true;

                    powerupPanel.SetPosition(860f, 450f);
                    powerupPanel.SetSize(100f, 100f);
                    powerupPanel.Anchors = Anchors.None;
                    powerupPanel.Visible = true;

                    ImageBox_2.SetPosition(613f, 430f);
                    ImageBox_2.SetSize(200f, 200f);
                    ImageBox_2.Anchors = Anchors.None;
                    ImageBox_2.Visible = true;

                    // In portrait the three power-up buttons share one position and size, as do
                    // the three badges and the three count labels, so each group is drawn stacked
                    // in one spot.
                    powerup3.SetPosition(737f, 476f);
                    powerup3.SetSize(214f, 56f);
                    powerup3.Anchors = Anchors.None;
                    powerup3.Visible = true;

                    powerup2.SetPosition(737f, 476f);
                    powerup2.SetSize(214f, 56f);
                    powerup2.Anchors = Anchors.None;
                    powerup2.Visible = true;

                    powerup1.SetPosition(737f, 476f);
                    powerup1.SetSize(214f, 56f);
                    powerup1.Anchors = Anchors.None;
                    powerup1.Visible = true;

                    pwerupBadgeImg1.SetPosition(454f, 303f);
                    pwerupBadgeImg1.SetSize(200f, 200f);
                    pwerupBadgeImg1.Anchors = Anchors.None;
                    pwerupBadgeImg1.Visible = true;

                    pwerupBadgeImg2.SetPosition(454f, 303f);
                    pwerupBadgeImg2.SetSize(200f, 200f);
                    pwerupBadgeImg2.Anchors = Anchors.None;
                    pwerupBadgeImg2.Visible = true;

                    pwerupBadgeImg3.SetPosition(454f, 303f);
                    pwerupBadgeImg3.SetSize(200f, 200f);
                    pwerupBadgeImg3.Anchors = Anchors.None;
                    pwerupBadgeImg3.Visible = true;

                    powerupCountTxt1.SetPosition(617f, 365f);
                    powerupCountTxt1.SetSize(214f, 36f);
                    powerupCountTxt1.Anchors = Anchors.None;
                    powerupCountTxt1.Visible = true;

                    powerupCountTxt2.SetPosition(617f, 365f);
                    powerupCountTxt2.SetSize(214f, 36f);
                    powerupCountTxt2.Anchors = Anchors.None;
                    powerupCountTxt2.Visible = true;

                    powerupCountTxt3.SetPosition(617f, 365f);
                    powerupCountTxt3.SetSize(214f, 36f);
                    powerupCountTxt3.Anchors = Anchors.None;
                    powerupCountTxt3.Visible = true;

                    break;

                default:
                    // Landscape design area is 960 wide by 544 tall, the size the constructor's
                    // default call starts with.
                    this.DesignWidth = 960f;
                    this.DesignHeight = 544f;

                    // Full-screen backdrop anchored on every side so it keeps covering the scene.
                    sceneBackgroundPanel.SetPosition(0f, 0f);
                    sceneBackgroundPanel.SetSize(960f, 544f);
                    sceneBackgroundPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
                    sceneBackgroundPanel.Visible = true;

                    // contentPanel fills the design area and is anchored on all four sides, so it
                    // stretches with the scene.
                    contentPanel.SetPosition(0f, 0f);
                    contentPanel.SetSize(960f, 544f);
                    contentPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
                    contentPanel.Visible = true;

                    // Background image fills contentPanel from its corner; with Anchors.None it
                    // keeps this size.
                    bgImg.SetPosition(0f, 0f);
                    bgImg.SetSize(960f, 544f);
                    bgImg.Anchors = Anchors.None;
                    bgImg.Visible = true;

                    middlePanel.SetPosition(0f, 0f);
                    middlePanel.SetSize(960f, 544f);
                    middlePanel.Anchors = Anchors.None;
                    middlePanel.Visible = true;

                    // The list band runs across the full width from y 176 to 468 (176 + 292),
                    // under the name and description area above it.
                    productListScrollPanel.SetPosition(0f, 176f);
                    productListScrollPanel.SetSize(960f, 292f);
                    productListScrollPanel.Anchors = Anchors.None;
                    productListScrollPanel.Visible = true;

                    // Top plus fixed Height and Width anchors pin the shadow to the top edge
                    // without resizing it.
                    shadow2Img.SetPosition(80f, 60f);
                    shadow2Img.SetSize(801f, 120f);
                    shadow2Img.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    shadow2Img.Visible = true;

                    // The description spans x 53 to 907 (53 + 854), leaving 53 pixels on each side
                    // of the 960 width.
                    itemDescriptionTxt.SetPosition(53f, 94f);
                    itemDescriptionTxt.SetSize(854f, 55f);
                    itemDescriptionTxt.Anchors = Anchors.Top | Anchors.Height;
                    itemDescriptionTxt.Visible = true;

                    // The name label spans x 295 to 654 and y 28 to 81, above the description.
                    itemNameTxt.SetPosition(295f, 28f);
                    itemNameTxt.SetSize(359f, 53f);
                    itemNameTxt.Anchors = Anchors.Top | Anchors.Height;
                    itemNameTxt.Visible = true;

                    // The shadow covers x 280 to 659 and y 110 to 234, around Panel_1's 333 to 608
                    // by 142 to 204, and is added before Panel_1 so it draws underneath.
                    shadow.SetPosition(280f, 110f);
                    shadow.SetSize(379f, 124f);
                    shadow.Anchors = Anchors.Height | Anchors.Width;
                    shadow.Visible = true;

                    // The price group sits over the top edge of the list band, which starts at y
                    // 176.
                    Panel_1.SetPosition(333f, 142f);
                    Panel_1.SetSize(275f, 62f);
                    Panel_1.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    Panel_1.Visible = true;

                    // Jewel image and price label both start at x 40 inside Panel_1; the label is
                    // added after the image, so its centred text draws over it.
                    jewelImg.SetPosition(40f, 16f);
                    jewelImg.SetSize(236f, 42f);
                    jewelImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    jewelImg.Visible = true;

                    itemPriceTxt.SetPosition(40f, 3f);
                    itemPriceTxt.SetSize(202f, 64f);
                    itemPriceTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    itemPriceTxt.Visible = true;

                    // The sale badge sits at Panel_1's left edge and is added last, so it draws
                    // over the jewel image where they overlap (x 40 to 59).
                    saleBadgeImg.SetPosition(0f, 7f);
                    saleBadgeImg.SetSize(59f, 62f);
                    saleBadgeImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
                    saleBadgeImg.Visible = true;

                    // topPanel is 195 tall, the same height as the sign shadow, and stays pinned
                    // to the top.
                    topPanel.SetPosition(0f, 0f);
                    topPanel.SetSize(960f, 195f);
                    topPanel.Anchors = Anchors.Top | Anchors.Height;
                    topPanel.Visible = true;

                    signShadowImg.SetPosition(0f, 0f);
                    signShadowImg.SetSize(376f, 195f);
                    signShadowImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Width;
                    signShadowImg.Visible = true;

                    // Right edge at 763 + 197 = 960, flush with the screen, and anchored right.
                    topLeavesImg.SetPosition(763f, 0f);
                    topLeavesImg.SetSize(197f, 115f);
                    topLeavesImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
                    topLeavesImg.Visible = true;

                    // The jewels button spans x 757 to 954 and y -17 to 88; the count label below
                    // (x 771 to 898, y 31 to 67) lies inside it.
                    buyJewelsBtn.SetPosition(757f, -17f);
                    buyJewelsBtn.SetSize(197f, 105f);
                    buyJewelsBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
                    buyJewelsBtn.Visible = true;

                    jewelsTxt.SetPosition(771f, 31f);
                    jewelsTxt.SetSize(127f, 36f);
                    jewelsTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
                    jewelsTxt.Visible = true;

                    // Back button spans x 22 to 257 and y -39 to 103; its part above y 0 is
                    // clipped by topPanel.
                    backBtn.SetPosition(22f, -39f);
                    backBtn.SetSize(235f, 142f);
                    backBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Width;
                    backBtn.Visible = true;

                    // Bottom bar: 407 + 137 = 544, so it ends at the screen's bottom edge and is
                    // anchored there.
                    bottomPanel.SetPosition(0f, 407f);
                    bottomPanel.SetSize(960f, 137f);
                    bottomPanel.Anchors = Anchors.Bottom | Anchors.Height;
                    bottomPanel.Visible = true;

                    // Tab group spans y 31 to 137 (31 + 106), the lower part of the bar.
                    Panel_3.SetPosition(0f, 31f);
                    Panel_3.SetSize(311f, 106f);
                    Panel_3.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Left | Anchors.Width;
                    Panel_3.Visible = true;

                    // Each tab is 96x96, at x 15, 116 and 215 for masks, outfits and power-ups.
                    maskBtn.SetPosition(15f, 0f);
                    maskBtn.SetSize(96f, 96f);
                    maskBtn.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Left | Anchors.Width;
                    maskBtn.Visible = true;

                    powerUpBtn.SetPosition(215f, 0f);
                    powerUpBtn.SetSize(96f, 96f);
                    powerUpBtn.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Left | Anchors.Width;
                    powerUpBtn.Visible = true;

                    outfitBtn.SetPosition(116f, 0f);
                    outfitBtn.SetSize(96f, 96f);
                    outfitBtn.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Left | Anchors.Width;
                    outfitBtn.Visible = true;

                    // actionPanel spans x 318 to 654. Y 0 is its shown position;
                    // setActionPanelVisibility keeps this X and only changes Y.
                    actionPanel.SetPosition(318f, 0f);
                    actionPanel.SetSize(336f, 137f);
                    actionPanel.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Left | Anchors.Right;
                    actionPanel.Visible = true;

                    // The leaves image fills the action panel and moves with it when it slides.
                    bottomLeavesImg.SetPosition(0f, 0f);
                    bottomLeavesImg.SetSize(336f, 137f);
                    bottomLeavesImg.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Width;
                    bottomLeavesImg.Visible = true;

                    // Both action buttons occupy the same 237x103 rectangle at (54, 23); which one
                    // shows is decided in updateActionBtn.
                    wearItBtn.SetPosition(54f, 23f);
                    wearItBtn.SetSize(237f, 103f);
                    wearItBtn.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Width;
                    wearItBtn.Visible = true;

                    getItBtn.SetPosition(54f, 23f);
                    getItBtn.SetSize(237f, 103f);
                    getItBtn.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Width;
                    getItBtn.Visible = true;

                    // Power-up tray ends at 700 + 259 = 959 across and 47 + 90 = 137 down, inside
                    // bottomPanel's bottom-right corner.
                    powerupPanel.SetPosition(700f, 47f);
                    powerupPanel.SetSize(259f, 90f);
                    powerupPanel.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Right | Anchors.Width;
                    powerupPanel.Visible = true;

                    // The tray image is 260 wide, one pixel past the 259-wide panel; the
                    // constructor turns clipping off for that panel, so it is not cut.
                    ImageBox_2.SetPosition(0f, 6f);
                    ImageBox_2.SetSize(260f, 85f);
                    ImageBox_2.Anchors = Anchors.None;
                    ImageBox_2.Visible = true;

                    // Slot buttons are 61x61 at x 35, 111 and 188, gaps of 76 and 77 pixels.
                    powerup3.SetPosition(188f, 24f);
                    powerup3.SetSize(61f, 61f);
                    powerup3.Anchors = Anchors.None;
                    powerup3.Visible = true;

                    powerup2.SetPosition(111f, 24f);
                    powerup2.SetSize(61f, 61f);
                    powerup2.Anchors = Anchors.None;
                    powerup2.Visible = true;

                    powerup1.SetPosition(35f, 24f);
                    powerup1.SetSize(61f, 61f);
                    powerup1.Anchors = Anchors.None;
                    powerup1.Visible = true;

                    // Each badge overlaps the top-right corner of its button: badge 1 spans x 70
                    // to 106 and y 10 to 42, while button 1 spans x 35 to 96 and starts at y 24.
                    pwerupBadgeImg1.SetPosition(70f, 10f);
                    pwerupBadgeImg1.SetSize(36f, 32f);
                    pwerupBadgeImg1.Anchors = Anchors.Height | Anchors.Width;
                    pwerupBadgeImg1.Visible = true;

                    pwerupBadgeImg2.SetPosition(144f, 10f);
                    pwerupBadgeImg2.SetSize(36f, 32f);
                    pwerupBadgeImg2.Anchors = Anchors.Height | Anchors.Width;
                    pwerupBadgeImg2.Visible = true;

                    pwerupBadgeImg3.SetPosition(223f, 10f);
                    pwerupBadgeImg3.SetSize(36f, 32f);
                    pwerupBadgeImg3.Anchors = Anchors.Height | Anchors.Width;
                    pwerupBadgeImg3.Visible = true;

                    // Each count label is 48x34 and offset 5 left and 1 up from its badge,
                    // centring it: label 1's centre x is 65 + 24 = 89 against the badge's 70 + 18
                    // = 88.
                    powerupCountTxt1.SetPosition(65f, 9f);
                    powerupCountTxt1.SetSize(48f, 34f);
                    powerupCountTxt1.Anchors = Anchors.None;
                    powerupCountTxt1.Visible = true;

                    powerupCountTxt2.SetPosition(139f, 9f);
                    powerupCountTxt2.SetSize(48f, 34f);
                    powerupCountTxt2.Anchors = Anchors.Height | Anchors.Width;
                    powerupCountTxt2.Visible = true;

                    powerupCountTxt3.SetPosition(218f, 9f);
                    powerupCountTxt3.SetSize(48f, 34f);
                    powerupCountTxt3.Anchors = Anchors.Height | Anchors.Width;
                    powerupCountTxt3.Visible = true;

                    break;
            }
            // Stored after either branch, so it always reflects the layout just applied.
            _currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// Sets the scene title and fixed starting text for the labels; the brace-wrapped values
        /// are written as literal text, and nothing in this method substitutes them. Later,
        /// updateFocusedItem overwrites the item labels and SetTotalJewels the jewel label, and
        /// SetPowerupCounts passes real counts to the controllers built over the count labels.
        /// Calling this method again resets those labels to these starting strings.
        /// </summary>
        public void UpdateLanguage()
        {
            this.Title = "Tiki Hut";

            itemDescriptionTxt.Text = "{itemDescription}";

            itemNameTxt.Text = "{itemName}";

            itemPriceTxt.Text = "{price}";

            jewelsTxt.Text = "{jewels}";

            powerupCountTxt1.Text = "99+";

            powerupCountTxt2.Text = "99+";

            powerupCountTxt3.Text = "99+";
        }

        private void onShowing(object sender, EventArgs e)
        {
        }

        private void onShown(object sender, EventArgs e)
        {
        }
    }
}
