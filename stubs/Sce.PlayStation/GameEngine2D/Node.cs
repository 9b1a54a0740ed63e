// Stand-in for the PSM host's GameEngine2D.Node (scene-graph node: tree, transforms, scheduler and action entry points; draws nothing).
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	/// <summary>
	/// Scheduler callback; dt is the time in seconds since the callback last ran.
	/// </summary>
	public delegate void DSchedulerFunc(float dt);

	public delegate void DVoid();

	/// <summary>
	/// A node of the scene graph. Its scheduled callbacks and actions run only while it is in the
	/// running scene (between OnEnter and OnExit) and not paused.
	/// </summary>
	public class Node
	{
		public Vector2 Position;
		public Vector2 Scale = new Vector2(1.0f, 1.0f);
		/// <summary>
		/// Rotation in radians, counter-clockwise, about Pivot.
		/// </summary>
		public float Angle;
		/// <summary>
		/// Local point that rotation and scale keep in place.
		/// </summary>
		public Vector2 Pivot;
		public float VertexZ;
		public bool Visible = true;

		/// <summary>
		/// Custom drawing; never raised, since the stand-in draws nothing.
		/// </summary>
		public event DVoid AdHocDraw
		{
			add { }
			remove { }
		}

		public Node Parent { get; private set; }

		public List<Node> Children { get; private set; }

		int order;
		bool isRunning;
		bool isPaused = true;

		public Node()
		{
			Children = new List<Node>();
		}

		/// <summary>
		/// True while the node is in the running scene and not paused.
		/// </summary>
		internal bool IsActive
		{
			get { return isRunning && !isPaused; }
		}

		#region Tree

		public void AddChild(Node child)
		{
			AddChild(child, 0);
		}

		/// <summary>
		/// Adds child after the children of lower or equal order. A child that already has a parent
		/// is first taken from it (without cleanup).
		/// </summary>
		public void AddChild(Node child, int order)
		{
			if (child.Parent != null)
				child.Parent.RemoveChild(child, false);

			child.order = order;
			int index = Children.Count;
			while (index > 0 && Children[index - 1].order > order)
				index--;
			Children.Insert(index, child);
			child.Parent = this;

			if (isRunning)
				child.OnEnter();
		}

		/// <summary>
		/// Removes child; with doCleanup, also stops its actions and scheduled callbacks and those of its
		/// descendants.
		/// </summary>
		public void RemoveChild(Node child, bool doCleanup)
		{
			if (child == null || child.Parent != this)
				return;

			if (child.isRunning)
				child.OnExit();
			if (doCleanup)
				child.Cleanup();
			Children.Remove(child);
			child.Parent = null;
		}

		public void RemoveAllChildren(bool doCleanup)
		{
			foreach (Node child in Children.ToArray())
				RemoveChild(child, doCleanup);
		}

		/// <summary>
		/// Called when the node joins the running scene: its callbacks and actions resume, then the
		/// children enter.
		/// </summary>
		public virtual void OnEnter()
		{
			isRunning = true;
			ResumeSchedulerAndActions();
			foreach (Node child in Children.ToArray())
				child.OnEnter();
		}

		/// <summary>
		/// Called when the node leaves the running scene: its callbacks and actions pause, then the
		/// children exit.
		/// </summary>
		public virtual void OnExit()
		{
			PauseSchedulerAndActions();
			isRunning = false;
			foreach (Node child in Children.ToArray())
				child.OnExit();
		}

		/// <summary>
		/// Stops all actions and scheduled callbacks of this node and its descendants.
		/// </summary>
		public virtual void Cleanup()
		{
			StopAllActions();
			UnscheduleAll();
			foreach (Node child in Children.ToArray())
				child.Cleanup();
		}

		#endregion

		#region Transforms

		/// <summary>
		/// Local to parent: Translate(Position + Pivot) * Rotate(Angle) * Scale(Scale) * Translate(-Pivot).
		/// </summary>
		internal Matrix3 GetTransform()
		{
			Matrix3 m = Matrix3.TRS(new Vector2(Position.X + Pivot.X, Position.Y + Pivot.Y), Angle, Scale);
			return m * Matrix3.Translation(new Vector2(-Pivot.X, -Pivot.Y));
		}

		/// <summary>
		/// Local to world (the space of the scene at the root).
		/// </summary>
		public Matrix3 GetWorldTransform()
		{
			Matrix3 m = GetTransform();
			for (Node n = Parent; n != null; n = n.Parent)
				m = n.GetTransform() * m;
			return m;
		}

		public Vector2 LocalToWorld(Vector2 local)
		{
			return GetWorldTransform().TransformPoint(local);
		}

		public Vector2 WorldToLocal(Vector2 world)
		{
			return GetWorldTransform().Inverse().TransformPoint(world);
		}

		/// <summary>
		/// The node's own content in local space; an empty box for a plain node.
		/// </summary>
		public virtual Bounds2 GetlContentLocalBounds()
		{
			return Bounds2.Zero;
		}

		/// <summary>
		/// The world box around the node's own content; false for nodes without content.
		/// </summary>
		public virtual bool GetContentWorldBounds(ref Bounds2 bounds)
		{
			return false;
		}

		/// <summary>
		/// The world box around the four corners of a local box.
		/// </summary>
		internal Bounds2 LocalBoundsToWorld(Bounds2 local)
		{
			Matrix3 m = GetWorldTransform();
			Bounds2 b = new Bounds2(m.TransformPoint(local.Min));
			b.Add(m.TransformPoint(local.Max));
			b.Add(m.TransformPoint(new Vector2(local.Min.X, local.Max.Y)));
			b.Add(m.TransformPoint(new Vector2(local.Max.X, local.Min.Y)));
			return b;
		}

		#endregion

		#region Scheduler

		/// <summary>
		/// Runs func every frame.
		/// </summary>
		public void Schedule(DSchedulerFunc func)
		{
			Schedule(func, 0);
		}

		public void Schedule(DSchedulerFunc func, int priority)
		{
			Scheduler.Add(this, func, 0.0f, priority);
		}

		/// <summary>
		/// Runs func each time interval seconds have passed.
		/// </summary>
		public void ScheduleInterval(DSchedulerFunc func, float interval)
		{
			ScheduleInterval(func, interval, 0);
		}

		public void ScheduleInterval(DSchedulerFunc func, float interval, int priority)
		{
			Scheduler.Add(this, func, interval, priority);
		}

		public void Unschedule(DSchedulerFunc func)
		{
			Scheduler.Remove(this, func);
		}

		public void UnscheduleAll()
		{
			Scheduler.RemoveAll(this);
		}

		/// <summary>
		/// Runs Update every frame.
		/// </summary>
		public void ScheduleUpdate()
		{
			ScheduleUpdate(0);
		}

		public void ScheduleUpdate(int priority)
		{
			Schedule(Update, priority);
		}

		public void UnscheduleUpdate()
		{
			Unschedule(Update);
		}

		public virtual void Update(float dt)
		{
		}

		public void PauseSchedulerAndActions()
		{
			isPaused = true;
		}

		public void ResumeSchedulerAndActions()
		{
			isPaused = false;
		}

		#endregion

		#region Actions

		public void RunAction(ActionBase action)
		{
			ActionManager.Add(this, action);
		}

		public void StopAction(ActionBase action)
		{
			if (action != null && action.Target == this)
				ActionManager.Remove(action);
		}

		public void StopActionByTag(int tag)
		{
			StopAction(GetActionByTag(tag));
		}

		public ActionBase GetActionByTag(int tag)
		{
			return ActionManager.Find(this, tag);
		}

		public void StopAllActions()
		{
			ActionManager.RemoveAll(this);
		}

		#endregion
	}
}
