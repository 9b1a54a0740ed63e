// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI widget tree (Widget, the scene's RootWidget).
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.UI
{
	/// <summary>
	/// Base of every widget: position and size in its parent's coordinates, visibility, touch state and children.
	/// Transform3D is kept apart from X/Y and is not used for hit-testing.
	/// </summary>
	public class Widget : IDisposable
	{
		private readonly List<Widget> children = new List<Widget>();
		private readonly List<GestureDetector> gestureDetectors = new List<GestureDetector>();
		private bool disposed;

		public event EventHandler<TouchEventArgs> TouchEventReceived;

		public Widget()
		{
			Visible = true;
			Alpha = 1f;
			TouchResponse = true;
			Enabled = true;
			Transform3D = Matrix4.Identity;
		}

		public string Name { get; set; }
		public virtual float X { get; set; }
		public virtual float Y { get; set; }
		public virtual float Width { get; set; }
		public virtual float Height { get; set; }
		public bool Visible { get; set; }
		public float Alpha { get; set; }
		public bool TouchResponse { get; set; }
		public bool Enabled { get; set; }
		public bool Focusable { get; set; }
		public Matrix4 Transform3D { get; set; }
		public Anchors Anchors { get; set; }
		public PivotType PivotType { get; set; }
		public Widget Parent { get; private set; }
		public IEnumerable<Widget> Children { get { return children; } }

		internal List<Widget> ChildList { get { return children; } }
		internal List<GestureDetector> GestureDetectors { get { return gestureDetectors; } }
		internal bool IsDisposed { get { return disposed; } }

		public void SetPosition(float x, float y)
		{
			X = x;
			Y = y;
		}

		public void SetSize(float width, float height)
		{
			Width = width;
			Height = height;
		}

		public virtual void AddChildLast(Widget child)
		{
			attach(child);
			children.Add(child);
		}

		public virtual void AddChildFirst(Widget child)
		{
			attach(child);
			children.Insert(0, child);
		}

		public virtual void InsertChildBefore(Widget child, Widget nextChild)
		{
			attach(child);
			int index = children.IndexOf(nextChild);
			children.Insert(index < 0 ? children.Count : index, child);
		}

		public virtual void RemoveChild(Widget child)
		{
			if (child != null && children.Remove(child))
				child.Parent = null;
		}

		private void attach(Widget child)
		{
			if (child.Parent != null)
				child.Parent.RemoveChild(child);
			child.Parent = this;
		}

		public void AddGestureDetector(GestureDetector detector)
		{
			detector.TargetWidget = this;
			gestureDetectors.Add(detector);
		}

		/// <summary>Offset of the children's coordinates in this widget (a scroll panel's scroll position).</summary>
		internal virtual float ChildOffsetX { get { return 0; } }
		internal virtual float ChildOffsetY { get { return 0; } }
		/// <summary>Whether touches outside this widget miss its children too.</summary>
		internal virtual bool ClipsChildren { get { return false; } }

		/// <summary>Scrolls by a drag of (dx, dy) pixels; false when this widget does not scroll.</summary>
		internal virtual bool ScrollBy(float dx, float dy)
		{
			return false;
		}

		/// <summary>Screen pixel position of this widget's top left corner.</summary>
		internal Vector2 ScreenOrigin
		{
			get
			{
				float x = X;
				float y = Y;
				for (Widget p = Parent; p != null; p = p.Parent)
				{
					x += p.X + p.ChildOffsetX;
					y += p.Y + p.ChildOffsetY;
				}
				return new Vector2(x, y);
			}
		}

		internal bool ContainsScreenPoint(float screenX, float screenY)
		{
			Vector2 origin = ScreenOrigin;
			return screenX >= origin.X && screenX < origin.X + Width && screenY >= origin.Y && screenY < origin.Y + Height;
		}

		/// <summary>Visible itself and through every ancestor.</summary>
		internal bool IsVisibleInTree
		{
			get
			{
				for (Widget w = this; w != null; w = w.Parent)
					if (!w.Visible)
						return false;
				return true;
			}
		}

		public Vector2 ConvertScreenToLocal(Vector2 screenPoint)
		{
			Vector2 origin = ScreenOrigin;
			return new Vector2(screenPoint.X - origin.X, screenPoint.Y - origin.Y);
		}

		public Vector2 ConvertLocalToScreen(Vector2 localPoint)
		{
			Vector2 origin = ScreenOrigin;
			return new Vector2(localPoint.X + origin.X, localPoint.Y + origin.Y);
		}

		public Vector2 ConvertLocalToOtherWidget(float x, float y, Widget other)
		{
			Vector2 screen = ConvertLocalToScreen(new Vector2(x, y));
			return other == null ? screen : other.ConvertScreenToLocal(screen);
		}

		internal void RaiseTouchEvent(TouchEventArgs e)
		{
			if (TouchEventReceived != null)
				TouchEventReceived(this, e);
		}

		public void Dispose()
		{
			if (disposed)
				return;
			disposed = true;
			foreach (Widget child in children.ToArray())
				child.Dispose();
			children.Clear();
			if (Parent != null)
				Parent.RemoveChild(this);
			DisposeSelf();
		}

		protected virtual void DisposeSelf()
		{
		}
	}

	/// <summary>
	/// The top widget of a UI scene, the size of the screen.
	/// </summary>
	public class RootWidget : Widget
	{
		internal RootWidget()
		{
			Width = UISystem.ScreenWidth;
			Height = UISystem.ScreenHeight;
		}
	}
}
