using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.Store;

namespace TikiTerror.UI
{
/// <summary>
/// A store tile showing a highlight when worn, the item thumbnail and a sale badge. The tile itself
/// cannot be pressed.
/// </summary>
public class StoreListPanelItem : ListPanelItem
{
	private ImageBox activeImg;
	private ImageBox thumbImg;
	private ImageBox saleBadgeImg;

	private LayoutOrientation _currentLayoutOrientation;

	public StoreListPanelItem()
	{
		InitializeWidget();
		// Set after the layout is built, so the tile stays non-pressable from the start.
		Pressable = false;
	}

	/// <summary>
	/// Initialize Widget
	/// </summary>
	private void InitializeWidget()
	{
		InitializeWidget(LayoutOrientation.Horizontal);
	}

	/// <summary>
	/// Initialize Widget with layout
	/// </summary>
	/// <param name="orientation">
	/// Screen orientation for layouting, only one of Horizontal or Vertical is valid
	/// </param>
	private void InitializeWidget(LayoutOrientation orientation)
	{
		// Initialize the widgets
		activeImg = new ImageBox();
		activeImg.Name = "activeImg";
		thumbImg = new ImageBox();
		thumbImg.Name = "thumbImg";
		saleBadgeImg = new ImageBox();
		saleBadgeImg.Name = "saleBadgeImg";
		
		// Setup Widget Hierarchy
		BackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.0f);
		// Drawing order: the highlight at the back, then the thumbnail, then the sale badge on
		// top.
		AddChildLast(activeImg);
		AddChildLast(thumbImg);
		AddChildLast(saleBadgeImg);
		
		// widget本体のリソースを作成
	activeImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_activeMask.png");
	activeImg.ImageScaleType = ImageScaleType.Stretch;
	// There is no thumbnail until SetData is called, which is why SetData checks for null.
	thumbImg.Image = null;
	saleBadgeImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_onSaleLargeBadge.png");
	saleBadgeImg.ImageScaleType = ImageScaleType.Stretch;
		
		// Start to layout
		SetWidgetLayout(orientation);
		UpdateLanguage();
	}

	/// <summary>
	/// Layout Widget according to the parameter
	/// </summary>
	/// <param name="orientation">
	/// Screen orientation for layouting, only one of Horizontal or Vertical is valid
	/// </param>
	public void SetWidgetLayout(LayoutOrientation orientation)
	{
		switch(orientation)
		{
		case LayoutOrientation.Vertical:
			// Refrect widget value to resolution
			this.SetSize(154.0f, 154.0f);
			this.Anchors = Anchors.None;
	activeImg.SetPosition(30.0f, -6.0f);
	activeImg.SetSize(200.0f, 200.0f);
	activeImg.Anchors = Anchors.None;
	activeImg.Visible = true;
	thumbImg.SetPosition(-46.0f, -28.0f);
	thumbImg.SetSize(200.0f, 200.0f);
	thumbImg.Anchors = Anchors.None;
	thumbImg.Visible = true;
	saleBadgeImg.SetPosition(21.0f, 0.0f);
	saleBadgeImg.SetSize(200.0f, 200.0f);
	saleBadgeImg.Anchors = Anchors.None;
	saleBadgeImg.Visible = true;
			break;
		default:
			// Refrect widget value to resolution
			this.SetSize(289.0f, 292.0f);
			this.Anchors = Anchors.None;
	activeImg.SetPosition(0.0f, 0.0f);
	activeImg.SetSize(289.0f, 292.0f);
	activeImg.Anchors = Anchors.None;
	activeImg.Visible = true;
	thumbImg.SetPosition(67.0f, 69.0f);
	thumbImg.SetSize(154.0f, 154.0f);
	thumbImg.Anchors = Anchors.None;
	thumbImg.Visible = true;
	saleBadgeImg.SetPosition(8.0f, 17.0f);
	saleBadgeImg.SetSize(105.0f, 106.0f);
	saleBadgeImg.Anchors = Anchors.None;
	saleBadgeImg.Visible = true;
			break;
		}
		
		_currentLayoutOrientation = orientation;
	}

	/// <summary>
	/// Update Widget for Language
	/// </summary>
	public void UpdateLanguage()
	{
	}

	/// <summary>
	/// Initialize default effect of this widget.
	/// This effect is applied automatically when this widget is attached to a root container.
	/// To disable effect, call root container's
	/// RootContainer#DisableSceneTransitionEffect method explicitly after the attachment.
	/// </summary>
	public void InitializeDefaultEffect()
	{
		switch(_currentLayoutOrientation)
		{
		case LayoutOrientation.Vertical:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Start default effect of this widget.
	/// This effect is applied automatically when this widget is attached to a root container.
	/// To disable effect, call root container's
	/// RootContainer#DisableSceneTransitionEffect method explicitly after the attachment.
	/// </summary>
	public void StartDefaultEffect()
	{
		switch(_currentLayoutOrientation)
		{
		case LayoutOrientation.Vertical:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Creator for StoreTemplate.
	/// Return instance of this control tree.
	/// </summary>
	public static ListPanelItem Creator()
	{
		return new StoreListPanelItem();
	}

	/// <summary>
	/// Turns off touch on every current child. Widgets added later are not affected.
	/// </summary>
	private void disableChildren()
	{
		foreach (Widget child in Children)
			child.TouchResponse = false;
	}

	/// <summary>
	/// Called each time a tile is reused for a different item.
	/// </summary>
	public void SetData(StoreItemVO itemData, StoreItemDescriptorVO itemDescriptor, bool isUserWearing)
	{
		// Disposes the previous thumbnail before loading the new one, so reused tiles do not hold
		// on to old images.
		if (thumbImg.Image != null)
			thumbImg.Image.Dispose();

		// The path must not be null, and each call loads a new ImageAsset.
		thumbImg.Image = new ImageAsset(itemDescriptor.StoreImgPath);
		saleBadgeImg.Visible = itemData.IsOnSale;
		activeImg.Visible = isUserWearing;
	}
}
}
