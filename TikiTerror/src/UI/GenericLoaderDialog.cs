/*
 * Full-screen modal loading dialog with a half-transparent black backdrop and a looping spinner
 * centred on it. The constructor lays the dialog out in landscape, then builds and starts the
 * sprite animation and adds it as a child.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;

namespace TikiTerror.UI
{
	public class GenericLoaderDialog : Dialog
	{
		private LayoutOrientation _currentLayoutOrientation;
		private AnimationImageBox animImageBox;

		private void InitializeWidget ()
		{
			InitializeWidget (LayoutOrientation.Horizontal);

		}

		private void InitializeWidget(LayoutOrientation orientation)
		{
			this.BackgroundStyle = DialogBackgroundStyle.Custom;
			this.CustomBackgroundImage = null;
			this.CustomBackgroundNinePatchMargin = new NinePatchMargin(34, 34, 34, 34);
			this.CustomBackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.498039186f);
			this.ShowEffect = new FadeInEffect();

			this.HideEffect = new TiltDropEffect();
			
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}

		/// <summary>
		/// Vertical uses a 544×960 portrait size, and every other orientation falls back to
		/// 1280×800.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch(orientation)
			{
			case LayoutOrientation.Vertical:
				this.SetPosition(0f, 0f);
				this.SetSize(544f, 960f);
				this.Anchors = Anchors.None;
				break;
			default:
				this.SetPosition(0f, 0f);
				this.SetSize(1280f, 800f);
				this.Anchors = Anchors.None;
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

		public GenericLoaderDialog() : base()
		{
			// Initialize widget
			InitializeWidget();

			// These override the effects set in InitializeWidget, so the dialog hides with a fade
			// instead of a tilt-drop.
			this.ShowEffect = new FadeInEffect();
			this.HideEffect = new FadeOutEffect ();
			
			animImageBox = new AnimationImageBox();
			animImageBox.SetSize(139f, 139f);
			// Centring relies on the size set in InitializeWidget: in landscape, (1280 - 139) / 2
			// gives x = 570.5 and (800 - 139) / 2 gives y = 330.5.
			animImageBox.SetPosition ((this.Width * 0.5f) - (animImageBox.Width * 0.5f), (this.Height*0.5f) - (animImageBox.Height * 0.5f));
			animImageBox.Anchors = Anchors.Height | Anchors.Width;
			animImageBox.Visible = true;
			animImageBox.Image = new ImageAsset ("/Application/assets/UI/Loader/loader.png");
			animImageBox.FrameWidth = 139;
			animImageBox.FrameHeight = 139;
			// loader.png is read as a strip of 139×139 frames, and 11 frames at a 33.33 interval
			// make one loop about 367 units long.
			animImageBox.FrameCount = 11;
			animImageBox.FrameInterval = 33.333333f;
			animImageBox.Start ();

			this.AddChildLast(animImageBox);
		}
	}
}
