/*
 * Runs the UFO power-up. The ship flies in above the player and turns on its beam. When the
 * beam-in ends, player.UfoPickup is called and its result is reported. On success the player is
 * raised into the beam and carried with the ship by UfoCarryDistance over UfoCarryTime, then
 * dropped at 40% of that time; on failure the beam simply turns off. The beam's animation-complete
 * handler drives the stages: after BeamIn comes pickup, and after BeamOut comes flyOut, which
 * lifts the ship to the camera top and raises OnComplete. The container follows the player's X
 * until transport or finish unschedules it, and a looping beam sound runs from fly-in to finish or
 * dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;

using elsavex.Core;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.Util;
using elsavex.Audio;

using TikiTerror.Player;
using TikiTerror.Camera;

namespace TikiTerror.Powerup
{
	public class UfoSprite : BaseDisposable
	{
		public event EventHandler OnComplete { 

			add { completeHandlers += value;}
			remove { completeHandlers -= value;}
		}
		/// <summary>
		/// Raised by notifyOnComplete and cleared in disposeManaged.
		/// </summary>
		private EventHandler completeHandlers;

		public Node Display { get; private set;}


		private SpriteAnimated ship;
		private SpriteAnimated beam;

		private UFOSpriteAnimationVO animations;
		private PlayerSprite player;
		private GameCameraController camController;
		private Action<bool> onPowerupAppliedToPlayer;
		/// <summary>
		/// Kept so disposeManaged can stop this sequence, which runs on the player's display rather
		/// than on this sprite.
		/// </summary>
		private Sequence playerMoveSequence;


		public UfoSprite (UFOSpriteAnimationVO animations, PlayerSprite player, GameCameraController camController, Action<bool> onPowerupAppliedToPlayer) {
			this.animations = animations;
			this.player = player;
			this.camController = camController;
			this.onPowerupAppliedToPlayer = onPowerupAppliedToPlayer;
			Display = new Node();
			init();
		}

		private void init () {

			ship = new SpriteAnimated();
			ship.SetAnimation(animations.ShipLoop);


			beam = new SpriteAnimated();
			beam.OnAnimationComplete += HandleBeamOnAnimationComplete;
			beam.Loop = false;
		}

		/// <summary>
		/// After BeamIn ends, pickup runs; after BeamOut, which follows either a drop or a
		/// cancelled pickup, flyOut runs.
		/// </summary>
		private void HandleBeamOnAnimationComplete (object sender, EventArgs e) {
			beam.Stop();
			if (beam.CurrentAnimation == animations.BeamIn) {
				pickup();
			} else if (beam.CurrentAnimation == animations.BeamOut) {
				flyOut();
			}
		}


		//PUBLIC

		public void Start () {
			bindContainerToPlayer();
			updateContainerPos(0);

			flyIn();
		}

		/// <summary>
		/// MainAnim marks stage sequences; ShipMove and PlayerTween tag the two parallel carry
		/// moves so each can be stopped on its own.
		/// </summary>
		enum ActionTag {
			MainAnim=0,
			ShipMove,
			PlayerTween
		}

		private void flyIn () {
			ship.SetAnimation(animations.ShipLoop);

			Bounds2 bounds = camController.Camera.CalcBounds();
			Bounds2 spriteBounds = ship.Display.GetlContentLocalBounds();
			Vector2 spriteSize = spriteBounds.Size;
			
			// The start X is derived from the container X, the camera's left edge and the ship
			// width; the start Y is the top of the camera view.
			ship.Display.Position = new Vector2(Display.Position.X - bounds.Min.X - spriteSize.X, bounds.Max.Y);

			Display.AddChild(ship.Display);

			Sequence moveSeq = new Sequence{Tag = (int)ActionTag.MainAnim};
			Console.WriteLine(spriteSize.Y);
			// Centres the ship on the container's origin, with its content 100 px below the camera
			// top, over 0.75 s; the beam turns on 0.5 s after it arrives.
			moveSeq.Add(new MoveTo(new Vector2(-spriteSize.X/2 - spriteBounds.Min.X, bounds.Max.Y - (spriteSize.Y + spriteBounds.Min.Y + 100)), .75f));
			moveSeq.Add(new DelayTime(.5f));
			moveSeq.Add(new CallFunc(turnOnBeam));
			ship.Play();
			ship.Display.RunAction(moveSeq);
			startBeamLoop();

		}

		private void turnOnBeam () {
			beam.SetAnimation(animations.BeamIn);
			// Same measure-then-reset-to-frame-1 step as elsewhere; the beam takes the ship's
			// position.
			beam.SetFrame(int.MaxValue, false);
			beam.Display.CalcSizeInPixels();
			beam.Display.Position = ship.Display.Position;
			Display.AddChild(beam.Display);
			beam.SetFrame(1);
			beam.Play();
		}

		private void pickup () {
			// The result is reported first; on false the beam goes straight to BeamOut, and flyOut
			// follows when that ends.
			bool isSuccess = player.UfoPickup();
			onPowerupAppliedToPlayer(isSuccess);
			if (!isSuccess) {
				cancelPickup();
				return;
			}

			// there is a sprite to grab
			// camera POI
			camController.PointsOfInterest.Add(ship.Display);

			// Target Y is the beam's Y plus half its height, minus the beam content's minimum Y
			// and the player's height.
			Vector2 moveTo = new Vector2(Display.Position.X, beam.Display.Position.Y + beam.Display.CalcSizeInPixels().Y/2 - (beam.Display.GetlContentLocalBounds().Min.Y + player.Display.CalcSizeInPixels().Y));
			Console.WriteLine("offset:" + beam.Display.GetlContentLocalBounds().Min.Y);

			
			playerMoveSequence = new Sequence();
			playerMoveSequence.Tag = (int)ActionTag.MainAnim;
			// Max stops the player from being pulled down if already above the target; X snaps to
			// the container.
			playerMoveSequence.Add(new MoveTo(new Vector2(Display.Position.X, FMath.Max(player.Display.Position.Y, moveTo.Y)), .5f));
			playerMoveSequence.Add(new CallFunc(transport));
			player.Display.RunAction(playerMoveSequence);
		}

		private void transport () {
			// Unbinding lets the container move only by its MoveBy instead of tracking the player.
			breakBindings();


			// move everyone together
			Sequence sq = new Sequence{Tag=(int)ActionTag.MainAnim};
			// The drop comes at 40% of carry time; with a 2 s carry that is 0.8 s. The ship's
			// MoveBy keeps running until flyOut stops it.
			sq.Add(new DelayTime(player.Config.UfoCarryTime * .4f));
			sq.Add(new CallFunc(dropPlayerOff));
			Display.RunAction(sq);

			Display.RunAction(new MoveBy(player.Config.UfoCarryDistance,player.Config.UfoCarryTime){Tag=(int)ActionTag.ShipMove});
			// The player gets the same MoveBy so both travel together.
			player.Display.RunAction(new MoveBy(player.Config.UfoCarryDistance,player.Config.UfoCarryTime){Tag=(int)ActionTag.PlayerTween});


		}

		private void dropPlayerOff () {
			turnOffBeam();
			Sequence seq = new Sequence();
			// The player is dropped 0.35 s after the beam-out starts.
			seq.Add(new DelayTime(.35f));
			seq.Add(new CallFunc(dropPlayer));

			beam.Display.RunAction(seq);

		}

		private void cancelPickup () {
			turnOffBeam();
		}

		private void turnOffBeam () {
			beam.SetAnimation(animations.BeamOut);
			beam.Play();
		}

		private void dropPlayer () {
			player.Display.StopActionByTag((int)ActionTag.PlayerTween);
			camController.PointsOfInterest.Remove(ship.Display);
			// For example, a carry of 300 px in X over 2 s gives 300 / 120 × 0.75 = 1.875.
			player.UfoDrop(new Vector2(player.Config.UfoCarryDistance.X / (player.Config.UfoCarryTime * 60) * 0.75f,0)); // 0.75 because beam out animation is longer than beam in
		}

		private void flyOut () {
			// Stops the ship's carry move; after 0.25 s the ship rises to the camera top over 1 s,
			// then finishes.
			Display.StopActionByTag((int)ActionTag.ShipMove);
			Sequence seq = new Sequence{Tag=(int)ActionTag.MainAnim};
			seq.Add(new DelayTime(.25f));
			seq.Add(new MoveTo(new Vector2(ship.Display.Position.X, camController.Camera.CalcBounds().Max.Y), 1));
			seq.Add(new CallFunc(finish));

			ship.Display.RunAction(seq);
		}

		private void finish () {
			stopBeamLoop();
			breakBindings();
			notifyOnComplete();
		}

		private void bindContainerToPlayer () {
			Display.Schedule(updateContainerPos);
		}

		private void breakBindings () {
			Display.Unschedule(updateContainerPos);
		}

		private void updateContainerPos (float dt) {
			Display.Position = new Vector2(player.Display.Position.X, Display.Position.Y);
		}

		private void notifyOnComplete () {
			// Raised only if someone has subscribed.
			if (completeHandlers != null) completeHandlers(this, EventArgs.Empty);
		}

		ManagedSound currentBeamSound;

		private void startBeamLoop () {
			// The guard stops a second loop from starting; if PlaySound returns null, the field
			// stays null and Loop is not set.
			if (currentBeamSound != null) return;
			
			currentBeamSound = animations.SndChannel.PlaySound(animations.BeamLoopSound);
			if (currentBeamSound == null) return;
			
			currentBeamSound.Player.Loop = true;
		}
		
		private void stopBeamLoop () {
			if (currentBeamSound == null) return;
			
			currentBeamSound.Stop();
		}

		protected override void disposeManaged () {

			breakBindings();
			Display.StopAllActions();
			ship.Display.StopAllActions();
			beam.Display.StopAllActions();
			player.Display.StopAction(playerMoveSequence);

			player = null;
			camController = null;
			beam.OnAnimationComplete -= HandleBeamOnAnimationComplete;
			completeHandlers = null;

			stopBeamLoop();

		    base.disposeManaged ();
		}

		protected override  void disposeUnManaged () {
		    base.disposeUnManaged ();
		}

	}

	/// <summary>
	/// Animations and sound data that UfoSprite reads; SndChannel plays BeamLoopSound.
	/// </summary>
	public class UFOSpriteAnimationVO {
		public SpriteAnimationVO ShipLoop;
		public SpriteAnimationVO BeamIn;
		public SpriteAnimationVO BeamOut;
		
		public SoundChannel SndChannel;
		public string BeamLoopSound;
		
		public UFOSpriteAnimationVO(){}
	}
}
