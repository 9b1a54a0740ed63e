/*
 * Plays the hand-of-god power-up over the player: the hand enters, then shoots a lightning bolt,
 * and 0.6 s later a blast and a full-screen flash land, player.HandOfGodBlast is called and its
 * result goes to the callback. The hand then leaves and OnComplete is raised. The constructor only
 * builds and measures the sprites. Start attaches the hand, schedules the per-frame updates and
 * begins the sequence. The hand's animation-complete handler drives each stage by checking which
 * animation just ended. The container follows the player's X until the blast lands; after that
 * only the hand is moved to track the player.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.Audio;
using elsavex.Core;
using elsavex.Core.Texture;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.Util;

using TikiTerror.Player;
using TikiTerror.Camera;

namespace TikiTerror.Powerup
{
public class HandOfGodSprite : BaseDisposable
{
	public event EventHandler OnComplete { 

		add { completeHandlers += value;}
		remove { completeHandlers -= value;}
	}
	/// <summary>
	/// Backing delegate for OnComplete; finish raises it through EventUtil.NotifyEvent, and
	/// disposeManaged clears it.
	/// </summary>
	private EventHandler completeHandlers;

	public Sce.PlayStation.HighLevel.GameEngine2D.Node Display {get; private set;}
	private SpriteAnimated hand;
	private SpriteAnimated bolt;
	private SpriteAnimated blast;
	private SpriteFrame flash;
	/// <summary>
	/// Receives the bool returned by player.HandOfGodBlast when the blast lands.
	/// </summary>
	private Action<bool> onPowerupAppliedToPlayer;

	private HandOfGodAnimationVO animations;
	private SpriteAtlasVO atlas;
	private PlayerSprite player;
	private Camera2D camera;

	private Vector2 handSize;
	/// <summary>
	/// Hand X relative to the container: half the hand's width to the left, then moved right by a
	/// fifth of the bolt frame width. For example, a 200-pixel hand and a 100-pixel bolt give -100
	/// + 20 = -80. updateHandPosition reuses it.
	/// </summary>
	private float handXOffset;

	public HandOfGodSprite (HandOfGodAnimationVO animations, SpriteAtlasVO atlas, PlayerSprite player, Camera2D camera, Action<bool> onPowerupAppliedToPlayer) {
		this.animations = animations;
		this.atlas = atlas;
		this.player = player;
		this.camera = camera;
		this.onPowerupAppliedToPlayer = onPowerupAppliedToPlayer;
		init();
	}

	private void init () {
		// The texture comes from the shared pool; disposeUnManaged releases the same path, so
		// acquire and release stay paired.
		TextureInfo atlasTextureInfo = new TextureInfo(TexturePool.AquireTexture(atlas.AtlasPath));
		Bounds2 cameraBounds = camera.CalcBounds();
		
		Display = new Node();

//////////////////// BOLT
		bolt = new SpriteAnimated();
		bolt.Loop = false;
		bolt.SetAnimation(animations.Lightning);
		// Centres the bolt horizontally on the container's origin, using the width of its first
		// frame.
		bolt.Display.Position = new Vector2(-bolt.CurrentAnimation.Frames[0].OriginalSize.X/2,0);


/////////////////// HAND
		hand = new SpriteAnimated();
		hand.Loop = false;
		hand.OnAnimationComplete += HandleHandOnAnimationComplete;
		hand.SetAnimation(animations.HandIn);
		// The hand is measured with the frame index set to int.MaxValue, then reset to frame 1
		// once it has been positioned.
		hand.SetFrame(int.MaxValue,false);
		handSize = hand.Display.CalcSizeInPixels();
		handXOffset =  -handSize.X/2 + (bolt.CurrentAnimation.Frames[0].OriginalSize.X / 5);
		// Puts the hand handSize.Y below the top of the camera view, using bounds taken at
		// construction; updateHandPosition recomputes this later from the live camera.
		hand.Display.Position = new Vector2(handXOffset, cameraBounds.Max.Y - handSize.Y);
		hand.SetFrame(1);



/////////////////// BLAST
		blast = new SpriteAnimated();
		blast.Loop = false;
		blast.SetAnimation(animations.Blast);
		blast.SetFrame(int.MaxValue, false);
		// The blast is centred, then shifted 100 px left; its Y is set to the player's Y only in
		// applyBlast.
		blast.Display.Position = new Vector2(-blast.Display.CalcSizeInPixels().X/2 - 100 , 0);
		blast.SetFrame(1);

		flash = new SpriteFrame(atlasTextureInfo);
		flash.SetSpriteFrame(atlas.GetFrameFor("handOfGod_flash"));
		// Twice the camera size and centred, so the flash covers the view; updateFlashPos keeps it
		// at the camera centre.
		flash.Quad.S = cameraBounds.Size * 2;
		flash.CenterSprite();

	}

	/// <summary>
	/// Stops the hand and advances by which animation ended: HandIn leads to shoot, HandShoot to
	/// playHandOut, HandOut to finish; any other animation is ignored.
	/// </summary>
	private void HandleHandOnAnimationComplete (object sender, EventArgs e) {
		hand.Stop();
		if (hand.CurrentAnimation == animations.HandIn) {
			shoot();
		} else if (hand.CurrentAnimation == animations.HandShoot) {
			playHandOut();
		} else if (hand.CurrentAnimation == animations.HandOut) {
			finish();
		}
		
	}

	/// <summary>
	/// Used as the tag of the flash fade sequence.
	/// </summary>
	private enum ActionTags {
		MainAnimation = 0
	}

	//PUBLIC

	public void Start () {
		Display.Schedule(updateContainerPos);
		Display.Schedule(updateFlashPos);
		// Runs once right away so the container sits at the player's X before the first scheduled
		// update.
		updateContainerPos(0);
		aim();

	}

	private void aim () {
		Display.AddChild(hand.Display, int.MaxValue);
		hand.SetAnimation(animations.HandIn);
		hand.Play();

		
		animations.SndChannel.PlaySound(animations.ActivateSound);
	}

	private void shoot () {
		Display.AddChild(bolt.Display);
		Vector2 boltOrigSize = bolt.CurrentAnimation.Frames[0].OriginalSize;

		// Stretches the bolt to span from the blast's Y to the hand's Y. For example, hand Y 400,
		// blast Y 0 and a frame height of 100 give a scale of 4. The blast Y here is still the
		// value set in init.
		bolt.Display.Scale = new Vector2(1,(hand.Display.Position.Y - blast.Display.Position.Y)/ boltOrigSize.Y);
		// Places the bolt's bottom at hand Y + 75 minus its scaled height.
		bolt.Display.Position = new Vector2(bolt.Display.Position.X, hand.Display.Position.Y + 75 - boltOrigSize.Y * bolt.Display.Scale.Y);
		bolt.Play();

		hand.SetAnimation(animations.HandShoot);
		hand.Play();
		Sequence seq = new Sequence();


		// The blast lands 0.6 s after shooting starts; the sequence runs on the bolt's display.
		seq.Add(new DelayTime(.6f));
		seq.Add(new CallFunc(applyBlast));
		bolt.Display.RunAction(seq);
	}

	private void applyBlast () {
		Display.AddChild(blast.Display);
		// The flash is added to the current scene rather than the container, so it does not move
		// with the container's X.
		Director.Instance.CurrentScene.AddChild(flash, int.MaxValue);
		blast.Display.Position = new Vector2(blast.Display.Position.X, player.Display.Position.Y);
		Sequence flashSeq = new Sequence{Tag = (int)ActionTags.MainAnimation};
		// Fades the flash's alpha to 0 over 0.2 s, then removes it.
		flashSeq.Add(new TintTo(new Vector4(1,1,1,0),.2f));
		flashSeq.Add(new CallFunc(removeFlash));
		flash.RunAction(flashSeq);

		blast.Play();

		bool result = player.HandOfGodBlast();
		onPowerupAppliedToPlayer(result);

		// The container stops following the player and the hand takes over tracking, so the bolt
		// and blast stay where they landed.
		Display.Unschedule(updateContainerPos);
		Display.Schedule(updateHandPosition);

		animations.SndChannel.PlaySound(animations.BlastSound);
	}

	private void removeFlash () {
		flash.Parent.RemoveChild(flash, true);
	}

	private void playHandOut () {
		Sequence seq = new Sequence();
		// The hand holds for 0.75 s after the shoot animation ends before leaving.
		seq.Add(new DelayTime(.75f));
		seq.Add(new CallFunc(startHandOutAnimation));
		hand.Display.RunAction(seq);
	}

	private void startHandOutAnimation () {
		hand.SetAnimation(animations.HandOut);
		hand.Play();
	}


	private void finish () {
		// Stops the flash and hand updates before listeners are notified.
		Display.UnscheduleAll();
		EventUtil.NotifyEvent(completeHandlers, this);
	}
		

	private void updateContainerPos (float dt) {
		Display.Position = new Vector2(player.Display.Position.X, Display.Position.Y);
	}

	private void updateFlashPos (float dt) {
		flash.Position = camera.Center;
	}

	private void updateHandPosition (float dt) {
		
		// Player X minus the frozen container X keeps the hand over the player in container space;
		// if the player moves 50 px right, the hand moves 50 px too. Y follows the current camera
		// top.
		hand.Display.Position = new Vector2(handXOffset + player.Display.Position.X - Display.Position.X, camera.CalcBounds().Max.Y - handSize.Y);
	}

	
	protected override void disposeManaged () {
		Display.UnscheduleAll();
		player = null;
		camera = null;
		blast.Stop();
		hand.Stop();
		hand.OnAnimationComplete -= HandleHandOnAnimationComplete;
		completeHandlers = null;
		onPowerupAppliedToPlayer = null;
	    base.disposeManaged ();
	}

	protected override void disposeUnManaged () {
		// Releases the pooled texture acquired in init.
		TexturePool.ReleaseTexture(atlas.AtlasPath);
		base.disposeUnManaged ();
	}
}
}
