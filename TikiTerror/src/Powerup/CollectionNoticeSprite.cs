/*
 * Pops a notice image above a target node: it fades in, drifts upward, holds, then either fades
 * out or runs a caller-supplied action before hiding itself. The sprite is reused. Each call moves
 * it under the new target and swaps its frame, and calls made while a notice is still showing are
 * ignored. CollectionNoticeFrames groups the frames that callers pick from.
 */
using System;
using elsavex.HighLevel.GameEngine2D.Sprite;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
namespace TikiTerror.Powerup
{
    public class CollectionNoticeFrames
    {
        public SpriteFrameVO TikiCup;
        public SpriteFrameVO HandOfGod;
        public SpriteFrameVO ExtraLife;
        public SpriteFrameVO UFO;

        public CollectionNoticeFrames()
        {

        }
    }

    public class CollectionNoticeSprite : SpriteFrame
    {
        private bool showing;

        public CollectionNoticeFrames CommonFrames
        {
            get;
            private set;
        }

        public CollectionNoticeSprite(TextureInfo texture, CollectionNoticeFrames frames)
            : base(texture)
        {
            CommonFrames = frames;
            init();
        }

        private void init()
        {
            // Bottom-center origin makes the offset passed to ShowOnTarget place the notice's
            // bottom edge.
            Origin = TRS.Local.BottomCenter;

            showing = false;
            Visible = false;
        }

        public void ShowOnTarget(Node target, Vector2 offset, SpriteFrameVO frame, Action overridePlayOut)
        {
            // Ignores requests until the running sequence reaches onComplete, so an in-progress
            // notice is never restarted or replaced.
            if(showing)
            {
                return;
            }
            // Detaches from the previous target before attaching to the new one.
            if(Parent != null)
            {
                Parent.RemoveChild(this, false);
            }

            SetSpriteFrame(frame);
            target.AddChild(this);

            // White with zero alpha: fully transparent, so the first TintTo fades it in to opaque.
            Vector4 restingColor = new Vector4(1, 1, 1, 0);
            Color = restingColor;
            Position = offset;

            showing = true;
            Visible = true;
            var showSequence = new Sequence();
            showSequence.Add(new TintTo(Vector4.One, 0.5f));
            showSequence.Add(new DelayTime(0.75f));
            // Timeline without an override: 0.5 fade in, 0.75 hold, 0.5 fade out, then hide, 1.75
            // in total. With an override there is no fade out, and the sprite is hidden right
            // after the override runs.
            if(overridePlayOut != null)
            {
                showSequence.Add(new CallFunc(overridePlayOut));
            }
            else
            {
                showSequence.Add(new TintTo(restingColor, 0.5f));
            }
            showSequence.Add(new CallFunc(onComplete));
            RunAction(showSequence);
            // Runs alongside the tint sequence, raising the sprite 25 units during the first 0.75
            // of it.
            RunAction(new MoveBy(new Vector2(0, 25), 0.75f));
        }

        /// <summary>
        /// Clears the guard so the next ShowOnTarget can run; the sprite stays parented to its last
        /// target while hidden.
        /// </summary>
        private void onComplete()
        {
            showing = false;
            Visible = false;
        }
    }
}
