using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI
{
/// <summary>
/// A list tile for masks: a stretched highlight image plus a button on top.
/// </summary>
public class MaskListPanelItem : ListPanelItem
{
	private ImageBox activeMaskImg;
	private Button Button_1;

	private LayoutOrientation _currentLayoutOrientation;

	public MaskListPanelItem()
	{
		InitializeWidget();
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
		activeMaskImg = new ImageBox();
		activeMaskImg.Name = "activeMaskImg";
		Button_1 = new Button();
		Button_1.Name = "Button_1";
		
		// Setup Widget Hierarchy
		BackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.0f);
		// Children added later are drawn on top, so the button covers the mask image.
		AddChildLast(activeMaskImg);
		AddChildLast(Button_1);
		
		// widget本体のリソースを作成
	activeMaskImg.Image = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_activeMask.png");
	activeMaskImg.ImageScaleType = ImageScaleType.Stretch;
	Button_1.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
	Button_1.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
	Button_1.Style = ButtonStyle.Custom;
	// The same image is used for normal and pressed, so a press shows no visual change. There is
	// no disabled image.
	Button_1.CustomImage = new CustomButtonImageSettings()
	{
		BackgroundNormalImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_maskActive.png"),
		BackgroundPressedImage = new ImageAsset("/Application/assets/UI/TikiHut/tikihut_maskActive.png"),
		BackgroundDisabledImage = null,
		BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
	};
		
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
			this.SetSize(544.0f, 960.0f);
			this.Anchors = Anchors.None;
	activeMaskImg.SetPosition(333.0f, 165.0f);
	activeMaskImg.SetSize(200.0f, 200.0f);
	activeMaskImg.Anchors = Anchors.None;
	activeMaskImg.Visible = true;
	Button_1.SetPosition(45.0f, 114.0f);
	Button_1.SetSize(214.0f, 56.0f);
	Button_1.Anchors = Anchors.None;
	Button_1.Visible = true;
			break;
		default:
			// Refrect widget value to resolution
			this.SetSize(289.0f, 292.0f);
			this.Anchors = Anchors.None;
	activeMaskImg.SetPosition(0.0f, 0.0f);
	activeMaskImg.SetSize(289.0f, 292.0f);
	activeMaskImg.Anchors = Anchors.None;
	activeMaskImg.Visible = true;
	Button_1.SetPosition(44.0f, 12.0f);
	Button_1.SetSize(201.0f, 267.0f);
	Button_1.Anchors = Anchors.None;
	Button_1.Visible = true;
			break;
		}
		
		// Stored so the effect methods can branch on the layout last applied.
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
	/// Creator for MaskTemplate.
	/// Return instance of this control tree.
	/// </summary>
	public static ListPanelItem Creator()
	{
		return new MaskListPanelItem();
	}
}
}
