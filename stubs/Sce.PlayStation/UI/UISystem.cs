// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI.UISystem: the current scene, open dialogs, touch hit-testing, running effects; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.UI
{
	/// <summary>
	/// Each Update is one frame of 1000/60 ms: the primary touch is hit-tested against the topmost open dialog
	/// (dialogs are modal) or else the current scene, then running effects advance, then the scene's OnUpdate and
	/// Updated run. Screen lines are printed when a scene is set and when a dialog is shown or hidden.
	/// </summary>
	public static class UISystem
	{
		private const float frameMilliseconds = 1000f / 60f;
		/// <summary>A touch that travels further than this (pixels) is a drag, not a tap.</summary>
		private const float tapSlop = 20f;

		private static readonly List<Effect> effects = new List<Effect>();
		private static readonly List<Dialog> dialogs = new List<Dialog>();

		private static Widget touchTarget;
		private static Widget touchScroller;
		private static int touchId;
		private static Vector2 touchDown;
		private static Vector2 touchLast;
		private static bool touchInside;
		private static bool touchDragged;

		internal static float ScreenWidth = 960f;
		internal static float ScreenHeight = 544f;

		public static Scene CurrentScene { get; private set; }
		public static float Scale { get; private set; }
		public static float PixelDensity { get { return 1f; } }

		public static void Initialize(GraphicsContext graphics, float scale)
		{
			if (graphics != null)
			{
				ScreenWidth = graphics.Screen.Width;
				ScreenHeight = graphics.Screen.Height;
			}
			Scale = scale;
		}

		public static void SetScene(Scene scene)
		{
			SetScene(scene, null);
		}

		public static void SetScene(Scene scene, Transition transition)
		{
			releaseTouch();
			CurrentScene = scene;
			if (scene == null)
				return;
			Console.WriteLine("[screen] scene " + scene.GetType().Name);
			scene.RunShowing();
			scene.RunShown();
		}

		public static void Update(List<TouchData> touches, ref GamePadData gamePadData)
		{
			if (touches != null)
				processTouches(touches);
			foreach (Effect effect in effects.ToArray())
				effect.Tick(frameMilliseconds);
			if (CurrentScene != null)
				CurrentScene.RunUpdate(frameMilliseconds);
		}

		public static void Render()
		{
		}

		internal static void AddEffect(Effect effect)
		{
			effects.Add(effect);
		}

		internal static void RemoveEffect(Effect effect)
		{
			effects.Remove(effect);
		}

		internal static void OpenDialog(Dialog dialog)
		{
			dialogs.Remove(dialog);
			dialogs.Add(dialog);
			releaseTouch();
		}

		internal static void CloseDialog(Dialog dialog)
		{
			if (dialogs.Remove(dialog))
				releaseTouch();
		}

		/// <summary>The move of one screen size in a direction (slide effects).</summary>
		internal static Vector2 DirectionOffset(FourWayDirection direction)
		{
			switch (direction)
			{
			case FourWayDirection.Up:
				return new Vector2(0f, -ScreenHeight);
			case FourWayDirection.Down:
				return new Vector2(0f, ScreenHeight);
			case FourWayDirection.Left:
				return new Vector2(-ScreenWidth, 0f);
			default:
				return new Vector2(ScreenWidth, 0f);
			}
		}

		/// <summary>The X scale of a transform (length of its first axis).</summary>
		internal static float ScaleOf(Matrix4 transform)
		{
			return (float)Math.Sqrt(transform.M11 * transform.M11 + transform.M12 * transform.M12);
		}

		#region Touch
		private static void processTouches(List<TouchData> touches)
		{
			if (touchTarget == null)
			{
				foreach (TouchData touch in touches)
				{
					if (touch.Status == TouchStatus.Down)
					{
						touchId = touch.ID;
						press(toScreen(touch));
						break;
					}
				}
				return;
			}
			foreach (TouchData touch in touches)
			{
				if (touch.ID != touchId)
					continue;
				Vector2 point = toScreen(touch);
				if (touch.Status == TouchStatus.Up)
				{
					release(point);
				}
				else if (touch.Status == TouchStatus.Down || point.X != touchLast.X || point.Y != touchLast.Y)
				{
					move(point);
				}
				return;
			}
			// The held touch is gone from the list: it ended where it was last seen.
			release(touchLast);
		}

		/// <summary>PSM touch positions are -0.5..0.5 around the screen centre.</summary>
		private static Vector2 toScreen(TouchData touch)
		{
			return new Vector2((touch.X + 0.5f) * ScreenWidth, (touch.Y + 0.5f) * ScreenHeight);
		}

		private static void press(Vector2 point)
		{
			Widget target;
			if (dialogs.Count > 0)
			{
				Dialog top = dialogs[dialogs.Count - 1];
				target = hitTest(top, point.X, point.Y);
				if (target == null)
				{
					if (top.HideOnTouchOutside && !top.ContainsScreenPoint(point.X, point.Y))
						top.Hide();
					return;
				}
			}
			else
			{
				if (CurrentScene == null)
					return;
				target = hitTest(CurrentScene.RootWidget, point.X, point.Y);
				if (target == null)
					return;
			}
			touchTarget = target;
			touchScroller = null;
			for (Widget w = target; w != null; w = w.Parent)
			{
				if (w is ScrollPanel || w is ListPanel || w is GridListPanel)
				{
					touchScroller = w;
					break;
				}
			}
			touchDown = point;
			touchLast = point;
			touchInside = true;
			touchDragged = false;
			send(TouchEventType.Down, point);
		}

		private static void move(Vector2 point)
		{
			float dx = point.X - touchLast.X;
			float dy = point.Y - touchLast.Y;
			touchLast = point;
			if (Math.Abs(point.X - touchDown.X) > tapSlop || Math.Abs(point.Y - touchDown.Y) > tapSlop)
				touchDragged = true;
			if (touchScroller != null && touchDragged)
				touchScroller.ScrollBy(dx, dy);
			bool inside = touchTarget.ContainsScreenPoint(point.X, point.Y);
			TouchEventType type = inside == touchInside ? TouchEventType.Move : inside ? TouchEventType.Enter : TouchEventType.Leave;
			touchInside = inside;
			send(type, point);
		}

		private static void release(Vector2 point)
		{
			Widget target = touchTarget;
			touchLast = point;
			TouchEventArgs args = send(TouchEventType.Up, point);
			releaseTouch();
			if (target.IsDisposed || !target.IsVisibleInTree || !target.ContainsScreenPoint(point.X, point.Y))
				return;
			Button button = target as Button;
			if (button != null && button.Enabled)
				button.RaiseButtonAction(args);
			if (touchDragged || Math.Abs(point.X - touchDown.X) > tapSlop || Math.Abs(point.Y - touchDown.Y) > tapSlop)
				return;
			for (Widget w = target; w != null; w = w.Parent)
			{
				foreach (GestureDetector detector in w.GestureDetectors.ToArray())
				{
					TapGestureDetector tap = detector as TapGestureDetector;
					if (tap != null && w.ContainsScreenPoint(point.X, point.Y))
						tap.RaiseTap(point);
				}
			}
			for (Widget w = target; w != null; w = w.Parent)
			{
				ListPanelItem item = w as ListPanelItem;
				if (item != null && item.Selected != null)
				{
					if (item.Pressable)
						item.Selected(item.Index);
					break;
				}
			}
		}

		/// <summary>Raises TouchEventReceived on the touched widget and on the list or scroll panel holding it.</summary>
		private static TouchEventArgs send(TouchEventType type, Vector2 point)
		{
			TouchEventArgs args = makeArgs(type, point, touchTarget);
			Widget scroller = touchScroller;
			touchTarget.RaiseTouchEvent(args);
			if (scroller != null && scroller != touchTarget)
				scroller.RaiseTouchEvent(makeArgs(type, point, scroller));
			return args;
		}

		private static TouchEventArgs makeArgs(TouchEventType type, Vector2 point, Widget receiver)
		{
			TouchEventCollection events = new TouchEventCollection();
			events.Add(new TouchEvent
			{
				Type = type,
				WorldPosition = point,
				LocalPosition = receiver.ConvertScreenToLocal(point),
				FingerID = touchId,
			});
			return new TouchEventArgs(events);
		}

		private static void releaseTouch()
		{
			touchTarget = null;
			touchScroller = null;
		}

		/// <summary>
		/// The deepest visible widget under the point that answers touches, children before their parent and later
		/// children (drawn on top) first. A widget with TouchResponse off answers for none of its subtree.
		/// </summary>
		private static Widget hitTest(Widget widget, float x, float y)
		{
			if (!widget.Visible || !widget.TouchResponse || widget.IsDisposed)
				return null;
			bool inside = widget.ContainsScreenPoint(x, y);
			if (inside || !widget.ClipsChildren)
			{
				List<Widget> children = widget.ChildList;
				for (int i = children.Count - 1; i >= 0; i--)
				{
					Widget hit = hitTest(children[i], x, y);
					if (hit != null)
						return hit;
				}
			}
			return inside ? widget : null;
		}
		#endregion

		#region Input script hooks
		/// <summary>
		/// Screen pixel centre of the topmost visible widget named `name`: open dialogs (topmost first), then the
		/// current scene.
		/// </summary>
		internal static bool FindWidgetCenter(string name, out float x, out float y)
		{
			Widget found = null;
			for (int i = dialogs.Count - 1; i >= 0 && found == null; i--)
				found = findNamed(dialogs[i], name);
			if (found == null && CurrentScene != null)
				found = findNamed(CurrentScene.RootWidget, name);
			if (found == null)
			{
				x = 0f;
				y = 0f;
				return false;
			}
			Vector2 origin = found.ScreenOrigin;
			x = origin.X + found.Width / 2f;
			y = origin.Y + found.Height / 2f;
			return true;
		}

		private static Widget findNamed(Widget widget, string name)
		{
			if (!widget.Visible || widget.IsDisposed)
				return null;
			List<Widget> children = widget.ChildList;
			for (int i = children.Count - 1; i >= 0; i--)
			{
				Widget hit = findNamed(children[i], name);
				if (hit != null)
					return hit;
			}
			return widget.Name == name ? widget : null;
		}

		/// <summary>
		/// Prints each visible named widget of the current scene, then of the open dialogs (bottom to top), in drawing
		/// order: `[show] name Type x,y wxh "text"` (text for labels and buttons).
		/// </summary>
		internal static void PrintVisibleWidgets()
		{
			if (CurrentScene != null)
				printNamed(CurrentScene.RootWidget);
			foreach (Dialog dialog in dialogs.ToArray())
				printNamed(dialog);
		}

		private static void printNamed(Widget widget)
		{
			if (!widget.Visible || widget.IsDisposed)
				return;
			if (!string.IsNullOrEmpty(widget.Name))
			{
				Vector2 origin = widget.ScreenOrigin;
				string line = string.Format(CultureInfo.InvariantCulture, "[show] {0} {1} {2},{3} {4}x{5}",
					widget.Name, widget.GetType().Name, Math.Round(origin.X), Math.Round(origin.Y), Math.Round(widget.Width), Math.Round(widget.Height));
				string text = widget is Label ? ((Label)widget).Text : widget is Button ? ((Button)widget).Text : null;
				if (text != null)
					line += " \"" + text + "\"";
				Console.WriteLine(line);
			}
			foreach (Widget child in widget.ChildList.ToArray())
				printNamed(child);
		}
		#endregion
	}
}
