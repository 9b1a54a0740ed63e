/*
 * Wraps a Label in a node and shifts it by its content size times Origin, so Origin picks which
 * point of the text sits at the node's position. Changing Text or Origin marks the node dirty, and
 * the offset is recomputed on the next scheduled Update.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace elsavex.HighLevel.GameEngine2D.Core
{
	public class AnchoredLabel : Node
	{
		Vector2 origin;
		Label label;

		bool isDirty;

		public Vector2 Origin {
			get {
				return origin;
			}
			
			set {
				origin = value;
				isDirty = true;
			}
		}

		public string Text {
			get {
				return label.Text;
			}
			
			set {
				label.Text = value;
				isDirty = true;
			}
		}

		public Vector4 Color {
			get {
				return label.Color;
			}
			
			set {
				label.Color = value;
			}
		}

		public AnchoredLabel (string text, FontMap fontmap)
		{
			Origin = TRS.Local.BottomRight;
			label = new Label(text, fontmap);
			AddChild(label);
			isDirty = true;
		}

		public override void OnEnter ()
		{
			base.OnEnter ();
			ScheduleUpdate(3);
		}

		public override void OnExit ()
		{
			UnscheduleUpdate();
			base.OnExit ();
		}

		public override void Update (float dt)
		{
			base.Update (dt);
			
			if (!isDirty) {
				return;
			}
			
			label.Position = Vector2.Zero;
			// With content size 100 x 20 and origin (1, 0), the label moves to (-100, 0).
			label.Position = -(label.GetlContentLocalBounds().Size * origin);
			
			isDirty =  false;
		}
	}
}
