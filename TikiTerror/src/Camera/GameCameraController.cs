/*
 * Steers a parallax camera so that it follows a target node while keeping a set of points of
 * interest in view. SetToScene attaches the camera to a scene and derives the height limits that
 * Update clamps to, so it has to run before the first Update. SetAnchor fixes where the view's
 * bottom-left corner sits relative to the target, and SetTarget picks the node to follow. Each
 * Update eases the view's height and bottom-left corner toward a box around the anchor, the target
 * and the points of interest, adds jitter while a shake is running, and then moves the parallaxed
 * and child nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using RandGenerator = Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.RandGenerator;
using Sce.PlayStation.Core;
using elsavex.Util;
using elsavex.Core;

namespace TikiTerror.Camera
{
    public class GameCameraController : BaseDisposable
    {
        public ParallaxCamera2D Camera { get; private set; }
        public Node Target { get; private set; }
        public List<Node> PointsOfInterest { get; private set; }
        public GameCameraConfigVO Config { get; private set; }
        public Vector2 DefaultCamSize { get; private set; }

		/// <summary>
		/// Backing delegate for OnShakeStarted; add and remove swap it with a compare-exchange
		/// loop, which retries whenever another thread replaced it between the read and the swap,
		/// so concurrent subscriptions are not lost.
		/// </summary>
		EventHandler shakeStartedHandlers;

		public event EventHandler OnShakeStarted
		{
		  add
		  {
			EventHandler current = shakeStartedHandlers;
			EventHandler comparand;
			do
			{
			  comparand = current;
			  EventHandler newHandler = (EventHandler) Delegate.Combine(comparand, value);
			  current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref shakeStartedHandlers, newHandler, comparand);
			}
			while (current != comparand);
		  }
		  remove
		  {
			EventHandler current = shakeStartedHandlers;
			EventHandler comparand;
			do
			{
			  comparand = current;
			  EventHandler newHandler = (EventHandler) Delegate.Remove(comparand, value);
			  current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref shakeStartedHandlers, newHandler, comparand);
			}
			while (current != comparand);
		  }
		}

        Vector2 offset;
        /// <summary>
        /// Horizontal distance from the target to the view's left edge, and the fixed bottom edge
        /// of the view, both measured by SetAnchor.
        /// </summary>
        float anchorXOffset;
        float anchorY;
        float minHeight;
        float maxHeight;
        Vector2 pixelBuffer;
        Bounds2 tmpBounds;
		/// <summary>
		/// Remaining shake time in the same units as Update's dt; Shake adds to it, so overlapping
		/// shakes extend each other.
		/// </summary>
		float shakeTimeLeft;
		RandGenerator rand;

        public GameCameraController(GameCameraConfigVO vo, GraphicsContextAlpha gl, DrawHelpers dh) 
        {
            Config = vo;
            Camera = new ParallaxCamera2D(gl, dh);
            PointsOfInterest = new List<Node>();
			shakeTimeLeft = 0;
			rand = new RandGenerator(0);
        }

        public void SetToScene(Scene gameScene)
        {
            gameScene.Camera = this.Camera;
            this.Camera.SetViewFromViewport();
            this.Camera.InitParallaxParams();
            initWorkingConstraints();
        }

        void initWorkingConstraints()
        {
            Bounds2 b = Camera.CalcBounds();

            DefaultCamSize = b.Size;

            // A larger zoom-in means a shorter view: with a default height of 544, MaxZoomIn 2
            // gives 272 and MaxZoomOut 0.5 gives 1088.
            minHeight = DefaultCamSize.Y / Config.MaxZoomIn;
            maxHeight = DefaultCamSize.Y / Config.MaxZoomOut;

            pixelBuffer = b.Size * Config.ContentEdgeBuffer;
        }

        public void SetAnchor(Node target, Vector2 offset)
        {
            // Centres the view on target plus offset only long enough to measure its left and
            // bottom edges, then restores the old centre; with the target at x=100, offset 0 and a
            // view 960 wide, Min.X is -380 and anchorXOffset becomes 480.
            Vector2 tmp = Camera.Center;
            Camera.Center = target.Position + offset;
            anchorXOffset = target.Position.X - Camera.CalcBounds().Min.X;
            anchorY = Camera.CalcBounds().Min.Y;
            Camera.Center = tmp;
        }

        public void SetTarget(Node target, Vector2 offset, bool snapTo)
        {
            this.offset = offset;
            this.Target = target;
            Camera.InitParallaxParams();

			// The view is at least the default height and grows tall enough to reach the target's
			// Y; this only matters when snapping.
			float height = FMath.Max(Target.Position.Y, DefaultCamSize.Y);

			if (snapTo)
				Camera.SetViewFromHeightAndBottomLeft(height, getBottomLeftAnchor());
        }

        public void Update(float dt, float timeFactor)
        {
            Bounds2 cam = Camera.CalcBounds();

            float camHeight = cam.Size.Y;

            Bounds2 target = getTargetAndPointOfInterestBounds();

            float targetHeight = FMath.Clamp(target.Size.Y, minHeight, maxHeight);

            // Each frame closes 1/ZoomEase of the height gap: for a camera 544 high, a target
            // height of 816 and ZoomEase 4, the height grows by 68. Unlike translation, this is
            // not scaled by timeFactor.
            float targetHeightEased = ((targetHeight - camHeight) / Config.ZoomEase);

            // The bottom-left corner moves by 1/TranslateEase of its gap, scaled by timeFactor; a
            // gap of (40,0) with TranslateEase 4 and a timeFactor of 1 moves it by 10.
            Vector2 targetPos = (target.Min - cam.Min) / Config.TranslateEase;

            Vector2 next = cam.Min + targetPos * timeFactor;

			if (shakeTimeLeft > 0)
			{
				shakeTimeLeft -= dt;
				if (shakeTimeLeft <= 0)
				{
					shakeTimeLeft = 0;
				}

				// The jitter is written into the view, so the next frame eases back from the
				// shaken position rather than from the unshaken one.
				next += (rand.NextVector2Minus1_1()*5);
			}
			
            Camera.SetViewFromHeightAndBottomLeft(camHeight + targetHeightEased, next);

            // Parallax and children are updated after the view is set, so they follow the bounds
            // of the new view.
            Camera.UpdateParallaxedNodes();

            Camera.UpdateChildren();
        }

        Vector2 getBottomLeftAnchor()
        {
            return new Vector2(Target.Position.X - anchorXOffset, anchorY);
        }

        Bounds2 getTargetAndPointOfInterestBounds()
        {
            Vector2 anchor = getBottomLeftAnchor();

            // The box starts as the anchor point, so its minimum stays at the anchor unless
            // content extends below or to the left of it.
            Bounds2 b = new Bounds2(anchor);

            foreach (Node n in PointsOfInterest)
            {
                // Nodes with drawable content add their world bounds, and all others add only
                // their position.
                if (n.GetContentWorldBounds(ref tmpBounds))
                {
                    b.Add(tmpBounds);
                }
                else
                {
                    b.Add(n.Position);
                }
            }

            b.Add(Target.Position);

            // Grows the box by the buffer fraction about the anchor: a 500x400 box with a buffer
            // of (0.1,0.2) becomes 550x480 with the same bottom-left corner.
            return b.Scale(1 + Config.ContentEdgeBuffer, anchor);
        }

		public void Shake(float duration)
		{
			shakeTimeLeft += duration;
            
            // The event fires on every call, including calls that extend a shake already running.
            EventUtil.NotifyEvent(shakeStartedHandlers, this);
        }

        protected override void disposeManaged()
        {
            Camera = null;
            Target = null;
            Config = null;
			rand = null;
            shakeStartedHandlers = null;

            base.disposeManaged();
        }
    }
}
