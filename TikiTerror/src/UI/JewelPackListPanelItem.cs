/*
 * Builds one card of a jewel-pack store list as a fixed tree of labels and image boxes, then fills
 * it from a purchase product and two pack value objects. The constructor creates every widget,
 * places them with SetWidgetLayout in the horizontal arrangement, writes default text, switches
 * the labels to a custom font file and tilts the deal panel. SetProduct then overwrites the name,
 * price, jewel amount and deal percentage, shows or hides the deal and best-value badges, and
 * replaces the container image only when its path changes. SetWidgetLayout and UpdateLanguage both
 * reset state that SetProduct sets, so calling either one afterwards undoes part of the product
 * display.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Services;
using TikiTerror.Config;
using elsavex.Util;
using TikiTerror.UI;
using TikiTerror.Store;

namespace TikiTerror.UI
{
	/// <summary>
	/// Derives from ListPanelItem so a list panel can host it; each child widget is created once
	/// per instance and reused across SetProduct calls.
	/// </summary>
	public class JewelPackListPanelItem : ListPanelItem
	{
		private Label nameTxt;
		private Label priceTxt;
		private ImageBox jewelImg;
		private Label jewelAmntTxt;
		private ImageBox jewelContainerImg;
		private ImageBox bestValueBadgeImg;
		/// <summary>
		/// Groups the deal badge and its three labels, so hiding or rotating this panel affects all
		/// four together.
		/// </summary>
		private Panel dealPanel;
		private ImageBox dealBadgeImg;
		private Label dealTxt;
		private Label moreTxt;
		private Label freeTxt;

		/// <summary>
		/// Last orientation passed to SetWidgetLayout; the two effect methods switch on it.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		private void InitializeWidget()
		{
			// The constructor takes this path, so a new item always starts in the default
			// (horizontal) branch of SetWidgetLayout.
			InitializeWidget(LayoutOrientation.Horizontal);
		}

		private void InitializeWidget(LayoutOrientation orientation)
		{
			nameTxt = new Label();
			nameTxt.Name = "nameTxt";
			priceTxt = new Label();
			priceTxt.Name = "priceTxt";
			jewelImg = new ImageBox();
			jewelImg.Name = "jewelImg";
			jewelAmntTxt = new Label();
			jewelAmntTxt.Name = "jewelAmntTxt";
			jewelContainerImg = new ImageBox();
			jewelContainerImg.Name = "jewelContainerImg";
			bestValueBadgeImg = new ImageBox();
			bestValueBadgeImg.Name = "bestValueBadgeImg";
			dealPanel = new Panel();
			dealPanel.Name = "dealPanel";
			dealBadgeImg = new ImageBox();
			dealBadgeImg.Name = "dealBadgeImg";
			dealTxt = new Label();
			dealTxt.Name = "dealTxt";
			moreTxt = new Label();
			moreTxt.Name = "moreTxt";
			freeTxt = new Label();
			freeTxt.Name = "freeTxt";

			// JewelPackListPanelItem
			this.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			// Later children are drawn over earlier ones, so the best-value badge and deal panel
			// sit on top of the jewel art; dealBadgeImg and the three deal labels are added to
			// dealPanel instead of here.
			this.AddChildLast(nameTxt);
			this.AddChildLast(priceTxt);
			this.AddChildLast(jewelImg);
			this.AddChildLast(jewelAmntTxt);
			this.AddChildLast(jewelContainerImg);
			this.AddChildLast(bestValueBadgeImg);
			this.AddChildLast(dealPanel);

			// nameTxt
			nameTxt.TextColor = new UIColor(0.21568628f, 0.09411765f, 0f, 1f);
			nameTxt.Font = new UIFont(FontAlias.System, 24, FontStyle.Regular);
			nameTxt.LineBreak = LineBreak.AtCode;
			nameTxt.HorizontalAlignment = HorizontalAlignment.Center;

			// priceTxt
			priceTxt.TextColor = new UIColor(0.5058824f, 0.19215687f, 0.7254902f, 1f);
			priceTxt.Font = new UIFont(FontAlias.System, 19, FontStyle.Regular);
			priceTxt.LineBreak = LineBreak.Character;
			priceTxt.HorizontalAlignment = HorizontalAlignment.Right;

			// jewelImg
			jewelImg.Image = new ImageAsset("/Application/assets/UI/JewelStore/iap_jewel.png");
			jewelImg.ImageScaleType = ImageScaleType.Stretch;

			// jewelAmntTxt
			jewelAmntTxt.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
			jewelAmntTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			jewelAmntTxt.LineBreak = LineBreak.Character;
			jewelAmntTxt.HorizontalAlignment = HorizontalAlignment.Center;

			// jewelContainerImg
			jewelContainerImg.Image = new ImageAsset("/Application/assets/UI/JewelStore/iap_jewelSix.png");
			jewelContainerImg.ImageScaleType = ImageScaleType.AspectInside;

			// bestValueBadgeImg
			bestValueBadgeImg.Image = new ImageAsset("/Application/assets/UI/JewelStore/iap_bestValueBadge.png");
			bestValueBadgeImg.ImageScaleType = ImageScaleType.Stretch;

			// dealPanel
			dealPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			// Clipping is turned on here but switched off again in the constructor once the panel
			// has been rotated.
			dealPanel.Clip = true;
			dealPanel.AddChildLast(dealBadgeImg);
			dealPanel.AddChildLast(dealTxt);
			dealPanel.AddChildLast(moreTxt);
			dealPanel.AddChildLast(freeTxt);

			// dealBadgeImg
			dealBadgeImg.Image = new ImageAsset("/Application/assets/UI/JewelStore/iap_badge.png");
			dealBadgeImg.ImageScaleType = ImageScaleType.Stretch;

			// dealTxt
			dealTxt.TextColor = new UIColor(1f, 1f, 1f, 1f);
			dealTxt.Font = new UIFont(FontAlias.System, 24, FontStyle.Regular);
			dealTxt.TextTrimming = TextTrimming.None;
			dealTxt.LineBreak = LineBreak.AtCode;
			dealTxt.HorizontalAlignment = HorizontalAlignment.Center;
			dealTxt.VerticalAlignment = VerticalAlignment.Top;
			dealTxt.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(0.45490196f, 0.0627451f, 0.13725491f, 1f),
				HorizontalOffset = 0f,
				VerticalOffset = 2f,
			};

			// moreTxt
			moreTxt.TextColor = new UIColor(1f, 1f, 1f, 1f);
			moreTxt.Font = new UIFont(FontAlias.System, 24, FontStyle.Regular);
			moreTxt.TextTrimming = TextTrimming.None;
			moreTxt.LineBreak = LineBreak.AtCode;
			moreTxt.HorizontalAlignment = HorizontalAlignment.Center;
			moreTxt.VerticalAlignment = VerticalAlignment.Top;
			moreTxt.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(0.45490196f, 0.0627451f, 0.13725491f, 1f),
				HorizontalOffset = 0f,
				VerticalOffset = 2f,
			};

			// freeTxt
			freeTxt.TextColor = new UIColor(0.6117647f, 1f, 0f, 1f);
			freeTxt.Font = new UIFont(FontAlias.System, 24, FontStyle.Regular);
			freeTxt.TextTrimming = TextTrimming.None;
			freeTxt.LineBreak = LineBreak.AtCode;
			freeTxt.HorizontalAlignment = HorizontalAlignment.Center;
			freeTxt.VerticalAlignment = VerticalAlignment.Top;
			freeTxt.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(0.45490196f, 0.0627451f, 0.13725491f, 1f),
				HorizontalOffset = 0f,
				VerticalOffset = 2f,
			};

			// Layout has to run after every child exists, since it positions each one;
			// UpdateLanguage then fills the default text.
			SetWidgetLayout(orientation);

			UpdateLanguage();
		}

		/// <summary>
		/// Applies absolute pixel positions and sizes for one orientation, with no anchors, so
		/// nothing stretches when the parent resizes. Every widget is also made visible, which
		/// re-shows a deal panel or best-value badge that SetProduct had hidden.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch(orientation)
			{
			    case LayoutOrientation.Vertical:
			        // A 544 by 960 card; some children get negative offsets, so they extend past
			        // the item's top or left edge.
			        this.SetSize(544, 960);
			        this.Anchors = Anchors.None;

			        nameTxt.SetPosition(50, 6);
			        nameTxt.SetSize(214, 36);
			        nameTxt.Anchors = Anchors.None;
			        nameTxt.Visible = true;

			        priceTxt.SetPosition(737, 6);
			        priceTxt.SetSize(214, 36);
			        priceTxt.Anchors = Anchors.None;
			        priceTxt.Visible = true;

			        jewelImg.SetPosition(114, 51);
			        jewelImg.SetSize(200, 200);
			        jewelImg.Anchors = Anchors.None;
			        jewelImg.Visible = true;

			        jewelAmntTxt.SetPosition(0, 130);
			        jewelAmntTxt.SetSize(214, 36);
			        jewelAmntTxt.Anchors = Anchors.None;
			        jewelAmntTxt.Visible = true;

			        jewelContainerImg.SetPosition(55, -19);
			        jewelContainerImg.SetSize(200, 200);
			        jewelContainerImg.Anchors = Anchors.None;
			        jewelContainerImg.Visible = true;

			        bestValueBadgeImg.SetPosition(159, -37);
			        bestValueBadgeImg.SetSize(200, 200);
			        bestValueBadgeImg.Anchors = Anchors.None;
			        bestValueBadgeImg.Visible = true;

			        dealPanel.SetPosition(0, 0);
			        dealPanel.SetSize(100, 100);
			        dealPanel.Anchors = Anchors.None;
			        dealPanel.Visible = true;

			        dealBadgeImg.SetPosition(-78, -43);
			        dealBadgeImg.SetSize(200, 200);
			        dealBadgeImg.Anchors = Anchors.None;
			        dealBadgeImg.Visible = true;

			        dealTxt.SetPosition(-50, 23);
			        dealTxt.SetSize(214, 36);
			        dealTxt.Anchors = Anchors.None;
			        dealTxt.Visible = true;

			        moreTxt.SetPosition(-50, 23);
			        moreTxt.SetSize(214, 36);
			        moreTxt.Anchors = Anchors.None;
			        moreTxt.Visible = true;

			        freeTxt.SetPosition(-50, 23);
			        freeTxt.SetSize(214, 36);
			        freeTxt.Anchors = Anchors.None;
			        freeTxt.Visible = true;

			        break;

			    // Covers Horizontal and any other orientation value: a 283 by 191 card with the
			    // container art on top, the name below it, and the jewel count and price sharing
			    // the bottom row (y 148 to 149).
			    default:
			        this.SetSize(283, 191);
			        this.Anchors = Anchors.None;

			        nameTxt.SetPosition(14, 117);
			        nameTxt.SetSize(255, 32);
			        nameTxt.Anchors = Anchors.None;
			        nameTxt.Visible = true;

			        priceTxt.SetPosition(178, 148);
			        priceTxt.SetSize(73, 30);
			        priceTxt.Anchors = Anchors.None;
			        priceTxt.Visible = true;

			        jewelImg.SetPosition(29, 149);
			        jewelImg.SetSize(155, 30);
			        jewelImg.Anchors = Anchors.None;
			        jewelImg.Visible = true;

			        // Occupies nearly the same rectangle as jewelImg; it was added after it, so
			        // the count is drawn over the jewel image.
			        jewelAmntTxt.SetPosition(29, 148);
			        jewelAmntTxt.SetSize(133, 31);
			        jewelAmntTxt.Anchors = Anchors.None;
			        jewelAmntTxt.Visible = true;

			        jewelContainerImg.SetPosition(14, 1);
			        jewelContainerImg.SetSize(255, 116);
			        jewelContainerImg.Anchors = Anchors.None;
			        jewelContainerImg.Visible = true;

			        bestValueBadgeImg.SetPosition(230, 54);
			        bestValueBadgeImg.SetSize(65, 70);
			        bestValueBadgeImg.Anchors = Anchors.None;
			        bestValueBadgeImg.Visible = true;

			        // The -5,-5 offset makes the deal badge overhang the card's top-left corner.
			        dealPanel.SetPosition(-5, -5);
			        dealPanel.SetSize(87, 89);
			        dealPanel.Anchors = Anchors.None;
			        dealPanel.Visible = true;

			        dealBadgeImg.SetPosition(0, 1);
			        dealBadgeImg.SetSize(87, 89);
			        dealBadgeImg.Anchors = Anchors.None;
			        dealBadgeImg.Visible = true;

			        dealTxt.SetPosition(3, 9);
			        dealTxt.SetSize(80, 72);
			        dealTxt.Anchors = Anchors.None;
			        dealTxt.Visible = true;

			        moreTxt.SetPosition(3, 29);
			        moreTxt.SetSize(80, 72);
			        moreTxt.Anchors = Anchors.None;
			        moreTxt.Visible = true;

			        freeTxt.SetPosition(3, 48);
			        freeTxt.SetSize(80, 34);
			        freeTxt.Anchors = Anchors.None;
			        freeTxt.Visible = true;

			        break;
			}
			// Recorded after the widgets move, for InitializeDefaultEffect and StartDefaultEffect
			// to read.
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage() // This method needs to be call every time the localization is changed.
		{
			// This text shows until SetProduct runs; SetProduct overwrites name, price, amount and
			// deal but not moreTxt or freeTxt, so calling this afterwards replaces the product's
			// values with these fixed strings.
			nameTxt.Text = "THE FAMILY JEWELS PACK";
			priceTxt.Text = "$99.99";
			jewelAmntTxt.Text = "1,500,000";
			dealTxt.Text = "88%";
			moreTxt.Text = "MORE";
			freeTxt.Text = "FREE!";
		}
		
		public void InitializeDefaultEffect()
		{
			switch(_currentLayoutOrientation)
			{
			    case LayoutOrientation.Vertical:
			        break;
			    case LayoutOrientation.Horizontal:
			        break;
			    default:
			        break;
			}
		}

		public void StartDefaultEffect()
		{
			switch(_currentLayoutOrientation)
			{
			    case LayoutOrientation.Vertical:
			        break;
			    case LayoutOrientation.Horizontal:
			        break;
			    default:
			        break;
			}
		}

		/// <summary>
		/// Static factory that returns the base type, so code building list items can create this
		/// card without referring to the class directly.
		/// </summary>
		public static ListPanelItem Creator()
		{
			return new JewelPackListPanelItem();
		}

		public JewelPackListPanelItem()
		{
			InitializeWidget();
			// These change the UIFont objects created in InitializeWidget, so they must follow
			// that call; all six labels end up on the same font file.
			nameTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			jewelAmntTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			priceTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			freeTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			moreTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			dealTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			// Centering the pivot makes the rotation below turn the panel about its middle rather
			// than a corner; *= composes it with any transform already set.
			this.dealPanel.PivotType = PivotType.MiddleCenter;
			this.dealPanel.Transform3D *= Matrix4.RotationZ(-0.19198622f);// -11 degrees
			// With clipping off, the rotated badge and labels can draw outside the panel's
			// unrotated 87 by 89 bounds.
			dealPanel.Clip = false;
		}
		
		/// <summary>
		/// Fills the card from one product and may be called again on the same item, replacing
		/// earlier values. All three arguments are read directly, so each must be non-null.
		/// </summary>
		public void SetProduct(InAppPurchaseProduct product, JewelPackConfigVO packConfig, JewelPackDescriptorVO packDescriptor)
		{
			nameTxt.Text = product.Name;
            // Shows ActualJewelValue as formatted by StringUtil.CommaSeparate.
            jewelAmntTxt.Text = StringUtil.CommaSeparate(packConfig.ActualJewelValue);
			priceTxt.Text = product.Price;

			// Example: a Bonus of 0.88 gives FMath.Round(88.0) and the text "88%"; a Bonus of 0 or
			// below hides the whole deal group instead of showing 0%.
			if(packConfig.Bonus > 0f)
            {
                dealTxt.Text = FMath.Round(packConfig.Bonus * 100f)+"%";
				dealPanel.Visible = true;
			}
			else
			{
				dealPanel.Visible = false;
			}

            // On the first call the current image is the one loaded in InitializeWidget, so the
            // comparison is made against that path. An equal path keeps the current asset and
            // avoids a reload; a different path disposes the old asset before the new one is
            // assigned.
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
                // There is no previous asset to dispose, so the new one is simply attached.
                setImage(packDescriptor.StoreImgPath);
            }

			// Overrides the Visible = true that SetWidgetLayout sets.
			bestValueBadgeImg.Visible = packConfig.BestValue;
		}

        /// <summary>
        /// Creates a new ImageAsset on every call; the item keeps it, and it is disposed only when
        /// a later SetProduct brings a different path.
        /// </summary>
        private void setImage(string path)
        {
            jewelContainerImg.Image = new ImageAsset(path, false);
        }
    }
}
