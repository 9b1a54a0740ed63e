/*
 * Runs one session of the game level: the constructor records level and player data, Init builds
 * the camera, level segments, renderers, collision manager, player, lava, backgrounds and stat
 * labels, and Update then steps them every frame in a fixed order. Callers drive the session
 * through PrepLevel, StartGame, StopGame and the powerup methods, and read Player, LavaController,
 * IsTutorialActive and JewelMultiplier. The camera controller and the segment controller are the
 * shared state: every renderer, the collision manager, the lava and several sprites are built
 * around them. Init has to run before StartGame and before the first scheduled Update, and Dispose
 * gives back the textures, sounds and child objects that Init obtained.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Core.Texture;
using elsavex.Audio;
using elsavex.Util;
using elsavex.HighLevel.GameEngine2D.Core;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.HighLevel.GameEngine2D.Util;
using TikiTerror.Camera;
using TikiTerror.Config;
using TikiTerror.Core;
using TikiTerror.Lava;
using TikiTerror.Level;
using TikiTerror.Level.Collision;
using TikiTerror.Level.Entity;
using TikiTerror.Level.Segment;
using TikiTerror.Level.Tile;
using TikiTerror.Powerup;
using TikiTerror.Player;
using TikiTerror.Volcano;
using System.Collections.Generic;
using System.Linq;
using TikiTerror.Audio;

namespace TikiTerror.SpriteScene
{
    /// <summary>
    /// Scene for a single run. It implements IDisposable because it acquires pooled textures and
    /// registers sounds on a shared channel, and these are handed back explicitly in Dispose rather
    /// than when the scene is collected.
    /// </summary>
    public class GameSpriteScene : Sce.PlayStation.HighLevel.GameEngine2D.Scene, IDisposable
    {
        /// <summary>
        /// Level description given to the constructor; Init builds the segment controller from it.
        /// Dispose sets it to null.
        /// </summary>
        public LevelVO LevelData { get; set; }
        /// <summary>
        /// Taken from the current user's inventory at construction, not passed in by the caller;
        /// Dispose sets it to null.
        /// </summary>
        public PlayerVO PlayerData { get; set; }

        /// <summary>
        /// Read-only access to the player created in Init; null before Init runs and after Dispose.
        /// </summary>
        public PlayerSprite Player {
            get { return player; }
        }

        /// <summary>
        /// Read-only access to the lava created in Init; null before Init and after Dispose.
        /// </summary>
        public LavaController LavaController {
            get { return lavaController; }
        }

        /// <summary>
        /// True from PrepLevel(true) until the player's world X first reaches the end of the
        /// tutorial segments, which is checked at the end of every Update.
        /// </summary>
        public bool IsTutorialActive { get; private set; }

        /// <summary>
        /// StartGame sets this to 1, ExecuteJewelMultiplierPowerup raises it to the player config
        /// value, and the powerup timer puts it back to 1. It reads 0 until StartGame has run.
        /// </summary>
        public float JewelMultiplier { get; private set; }

        // Application data for this instance of game
        private const float playerStartY = 88.0F;
        /// <summary>
        /// Static, so the preferred texture formats are registered with the pool only once per
        /// process, by the first scene constructed.
        /// </summary>
        private static bool formatsSet;
        private PlayerSprite player;
        private LavaController lavaController;
        /// <summary>
        /// Right edge of the tutorial segments, recorded in prepTutorial before any other segments
        /// are appended; the tutorial ends once the player's X reaches it.
        /// </summary>
        private float tutorialWorldEndX;
        /// <summary>
        /// Controls the cameras movement as the player runs through the level
        /// </summary>
        private GameCameraController cameraController;
        /// <summary>
        /// Texture path list built on first request and cached, so preFetchTextures and
        /// releaseTextures walk the same paths and acquires and releases stay balanced.
        /// </summary>
        private List<string> dependencies;

        /// <summary>
        /// Atlas paths acquired during Init and initGameStatText. Each AquireTexture call there
        /// adds one entry, so a path acquired twice appears twice and Dispose releases it twice.
        /// </summary>
        private List<string> releaseTextureOnDispose;

        // UI
        private Node gameStatTextContainer;
        private AnchoredLabel distanceTxt;
        private AnchoredLabel jewelCountTxt;
        /// <summary>
        /// Font maps are created in initGameStatText and kept here until Dispose, while the Font
        /// objects used to build them are disposed at once.
        /// </summary>
        private FontMap distanceFontMap;
        private FontMap jewelCountFontMap;
        private SpriteFrame distanceBg;
        private SpriteFrame jewelsBg;

        // Level rendering
        private CloudController cloudController;
        /// <summary>
        /// Sprite list that holds the clouds; it is placed at the camera center and handed to
        /// CloudController, which fills it.
        /// </summary>
        private SpriteList staticBgRenderer;
        /// <summary>
        /// Two repeating far jungle layers built from the same atlas pieces; the second is flipped,
        /// lowered and tinted differently.
        /// </summary>
        private HorizontalRepeatLevelRenderer farBgRenderer;
        private HorizontalRepeatLevelRenderer farBg2Renderer;
        /// <summary>
        /// Central level state: the terrain renderer, all three entity renderers and the collision
        /// manager are constructed from it and read its active segments.
        /// </summary>
        private LevelSegmentController segmentController;
        private LevelTerrainRenderer terrainRenderer;
        private LevelEntityRenderer bgEntityRenderer;
        private LevelEntityRenderer terrainEntityRenderer;
        private LevelEntityRenderer fgEntityRenderer;
        private LevelCollisionManager collisionManager;
		
		// Animations
		private VolcanoSprite volcano;

        /// <summary>
        /// Temporary camera target used while the camera has to stay still during the intro; null
        /// whenever the camera follows the player directly.
        /// </summary>
        private Node cameraLockNode;

        private SpriteFrame mist;
        /// <summary>
        /// Index into the jewel collect sound list, advanced on every jewel so consecutive pickups
        /// cycle through the variants.
        /// </summary>
        private int jewelSoundIndex;

        /// <summary>
        /// Gates the player and lava steps in Update: StartGame sets it and StopGame clears it. The
        /// camera, clouds and renderers keep updating while it is false.
        /// </summary>
        private bool updateGameLogic;
        /// <summary>
        /// Records whether preFetchTextures has acquired the dependency textures, so each one is
        /// acquired and released only once per scene.
        /// </summary>
        private bool texturesFetched;

        /// <summary>
        /// Only stores data; nothing is loaded or created until Init. The format setup runs here,
        /// so it is done before Init acquires any of the game textures.
        /// </summary>
        public GameSpriteScene(LevelVO levelData)
        {
            LevelData = levelData;

            PlayerData = AppManager.User.Inventory.PlayerData;

            releaseTextureOnDispose = new List<string>();

            if (!formatsSet) {
                initTextureFormats();
            }
        }

        /// <summary>
        /// Registers each game texture path with its preferred format in the texture pool, then
        /// sets formatsSet so later scenes skip this step. Because the constructor calls it, it
        /// runs before Init acquires any of these textures.
        /// </summary>
        static void initTextureFormats()
        {
            foreach (var val in AssetPath.GAME_TEXTURES) {
                TexturePool.SetPreferredFormat(val.Item1, val.Item2);
            }

            formatsSet = true;
        }

        /// <summary>
        /// Returns the texture paths the scene needs loaded: the two player run atlases plus every
        /// game texture path. The list is built once and cached, and later calls return the same
        /// list object, so callers should not modify it.
        /// </summary>
        public List<string> GetDependencies ()
        {
            if (dependencies != null) return dependencies;

            dependencies = new List<string>();
            dependencies.Add(SpriteAnimationLookup.GetAnimation ("player_run").AtlasPath);
            dependencies.Add(SpriteAnimationLookup.GetAnimation ("player_mask_run").AtlasPath);
			
			dependencies.AddRange (AssetPath.GAME_TEXTURES.Select (val => val.Item1));

            return dependencies;
        }

        /// <summary>
        /// Acquires every dependency texture once. The flag turns repeated calls into no-ops, so
        /// the pool count for each path goes up only once per scene.
        /// </summary>
        void preFetchTextures()
        {
            if (texturesFetched) return;

            List<string> dependencies = GetDependencies();
            foreach (var val in dependencies) {
                TexturePool.AquireTexture(val);
            }

            texturesFetched = true;
        }

        /// <summary>
        /// Counterpart of preFetchTextures. It releases each dependency once, only if they were
        /// acquired, and clears the flag so a second call does nothing. Dispose calls it.
        /// </summary>
        void releaseTextures()
        {
            if (!texturesFetched) return;

            List<string> dependencies = GetDependencies();
            foreach (var val in dependencies) {
                TexturePool.ReleaseTexture(val);
            }
            TexturePool.GetTotalTextureMemeory();
            texturesFetched = false;
        }

		/// <summary>
		/// Registers each gameplay sound effect on the shared SFX channel. removeSound repeats
		/// every path here with the same number, so a new entry here needs a matching RemoveSound
		/// call with the same value.
		/// </summary>
		void addSound() {
			SoundChannel channel = TikiSoundChannelExtensions.Get (TikiSoundChannel.SFX);
			channel.AddSound("/Application/assets/audio/TTHGOD.wav", 1);
			channel.AddSound("/Application/assets/audio/TTHGOD2.wav", 1);
			channel.AddSound("/Application/assets/audio/TTUFOF.wav", 2);
			channel.AddSound("/Application/assets/audio/TTFALL.wav", 1);
			channel.AddSound("/Application/assets/audio/TTGRND1.wav", 2);
			channel.AddSound("/Application/assets/audio/TTGRND2.wav", 1);
			channel.AddSound("/Application/assets/audio/TTGRND3.wav", 1);
			channel.AddSound("/Application/assets/audio/TTDYNA.wav", 1);
			channel.AddSound("/Application/assets/audio/TTSURF.wav", 1);
			channel.AddSound("/Application/assets/audio/TTSPEED.wav", 1);
			channel.AddSound("/Application/assets/audio/TTINVIS.wav", 1);
			channel.AddSound("/Application/assets/audio/TTJWL.wav", 1);
			channel.AddSound("/Application/assets/audio/TTPWRUP.wav", 1);
			// Each jewel collect variant is registered with 3, and removeSound loops over the same
			// array with the same value.
			foreach (string sfxPath in AssetPath.SFX_GAME_JEWEL_COLLECT) {
				channel.AddSound(sfxPath, 3);
			}
			channel.AddSound("/Application/assets/audio/TTFACE.wav", 1);
			channel.AddSound("/Application/assets/audio/TTCLINE.wav", 1);
			channel.AddSound("/Application/assets/audio/TTTMBL.wav", 1);
			channel.AddSound("/Application/assets/audio/TTBUTT.wav", 1);
			channel.AddSound("/Application/assets/audio/TTBURN.wav", 1);
			channel.AddSound("/Application/assets/audio/TTSPIKE.wav", 1);
			channel.AddSound("/Application/assets/audio/TTSPEAR.wav", 1);
			channel.AddSound("/Application/assets/audio/TTPIT.wav", 1);
			channel.AddSound("/Application/assets/audio/TTBOAR.wav", 1);
			channel.AddSound("/Application/assets/audio/TTPANTHR.wav", 1);
			channel.AddSound("/Application/assets/audio/TTPLANT.wav", 1);
			channel.AddSound("/Application/assets/audio/TTFIRE3.wav", 1);
			channel.AddSound("/Application/assets/audio/TTRUMBLE.wav", 1);
		}
		
		/// <summary>
		/// Undoes addSound during Dispose, using the same paths and numbers in a different order.
		/// </summary>
		void removeSound() {
			SoundChannel channel = TikiSoundChannelExtensions.Get (TikiSoundChannel.SFX);
			channel.RemoveSound("/Application/assets/audio/TTHGOD.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTHGOD2.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTUFOF.wav", 2);
			channel.RemoveSound("/Application/assets/audio/TTFALL.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTGRND1.wav", 2);
			channel.RemoveSound("/Application/assets/audio/TTGRND2.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTGRND3.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTDYNA.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTSURF.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTSPEED.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTINVIS.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTJWL.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTPWRUP.wav", 1);
			foreach (string sfxPath in AssetPath.SFX_GAME_JEWEL_COLLECT) {
				channel.RemoveSound(sfxPath, 3);
			}
			channel.RemoveSound("/Application/assets/audio/TTFACE.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTCLINE.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTTMBL.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTBUTT.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTPIT.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTSPIKE.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTSPEAR.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTBURN.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTBOAR.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTPANTHR.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTPLANT.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTFIRE3.wav", 1);
			channel.RemoveSound("/Application/assets/audio/TTRUMBLE.wav", 1);
		}

        /// <summary>
        /// Builds the whole scene, and the order matters. Textures are prefetched and sounds
        /// registered first. The camera exists before anything that takes it. The segment
        /// controller comes before the renderers and collision manager built on it. The collision
        /// manager comes before the player and lava that use it. The player exists before the
        /// camera is anchored to it and before the lava receives it. Update dereferences the
        /// objects created here, so this must run before the first scheduled Update.
        /// </summary>
        public void Init()
        {
            preFetchTextures();
			
			addSound();

            // Add the ability for the camera to view the world and lock the camera on to the player sprite
            cameraController = new GameCameraController(
                GameplayConfigLookup.GetGameCameraConfig (),
                Director.Instance.GL,
                Director.Instance.DrawHelpers);
			// Every camera shake plays the rumble sound, including the shake started by the game
			// intro.
			cameraController.OnShakeStarted += HandleCameraControllerOnShakeStarted;
            // Point the scenes default camera controller at this camera
            cameraController.SetToScene(this);
            // Bind level render layers to the camera
            segmentController = new LevelSegmentController(LevelData, cameraController.Camera);
            // Each renderer gets its own display node added at its RenderLayer. The three entity
            // renderers differ only in which active entity list of the segment controller they
            // draw.
            terrainRenderer = new LevelTerrainRenderer(segmentController, cameraController.Camera);
            AddChild(terrainRenderer.Display, (int)RenderLayer.Terrain);
            bgEntityRenderer = new LevelEntityRenderer(segmentController, segmentController.ActiveBgEntityInstances, cameraController.Camera);
            // Background entities get a VertexZ of 0.05, while the terrain and foreground entity
            // layers keep their defaults.
            bgEntityRenderer.Display.VertexZ = 0.05F;
            AddChild(bgEntityRenderer.Display, (int)RenderLayer.TerrainBackground);
            terrainEntityRenderer = new LevelEntityRenderer(segmentController, segmentController.ActiveTerrainEntityInstances, cameraController.Camera);
            AddChild(terrainEntityRenderer.Display, (int)RenderLayer.TerrainEntities);
            fgEntityRenderer = new LevelEntityRenderer(segmentController, segmentController.ActiveFgEntityInstances, cameraController.Camera);
            AddChild(fgEntityRenderer.Display, (int)RenderLayer.TerrainForeground);

            // Manage collisions
            collisionManager = new LevelCollisionManager(segmentController);
			
			// Create player
			SpriteAtlasVO atlasEnv = SpriteAtlasManager.AddAtlas("/Application/assets/sprites/environment_base.xml", "/Application/assets/");
			// Sound paths handed to the player's sound controller, all on the same SFX channel
			// that addSound fills.
			var soundVO = new PlayerSpriteSoundVO {
				SndChannel = TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX),
				Fall = "/Application/assets/audio/TTFALL.wav",
				HitGroundLight = "/Application/assets/audio/TTGRND1.wav",
				HitGroundMedium = "/Application/assets/audio/TTGRND2.wav",
				HitGroundHeavy = "/Application/assets/audio/TTGRND3.wav",
				DynamiteExplosion = "/Application/assets/audio/TTDYNA.wav",
				SurfLoop = "/Application/assets/audio/TTSURF.wav",
			    InvincibilityLoop = "/Application/assets/audio/TTINVIS.wav",
			    SpeedBoost = "/Application/assets/audio/TTSPEED.wav",
			    StartGameScream = "/Application/assets/audio/TTSCRM1.wav",
			    LavaCloseScreams = AssetPath.SFX_GAME_PLAYER_LAVA_CLOSE_SCREAMS,
				StepSounds = AssetPath.SFX_GAME_PLAYER_STEPS,
                SlideLoop = "/Application/assets/audio/TTSLIDE.wav",
                GlideLoop = "/Application/assets/audio/TTGLIDE.wav",
                FacePlant = "/Application/assets/audio/TTFACE.wav",
                ClothesLine = "/Application/assets/audio/TTCLINE.wav",
                Tumble = "/Application/assets/audio/TTTMBL.wav",
                BurnButt = "/Application/assets/audio/TTBUTT.wav",
				Burn = "/Application/assets/audio/TTBURN.wav",
				Spike = "/Application/assets/audio/TTSPIKE.wav",
				Spear = "/Application/assets/audio/TTSPEAR.wav",
				Death = "/Application/assets/audio/TTPIT.wav",
			};
			PlayerSpriteSoundController soundController = new PlayerSpriteSoundController(soundVO);
			// Collection notices draw from the base environment atlas. The texture acquired here
			// is recorded on the next lines so Dispose releases it.
			CollectionNoticeSprite collectSprite = new CollectionNoticeSprite(
			    new TextureInfo(TexturePool.AquireTexture(atlasEnv.AtlasPath)),
				new CollectionNoticeFrames {
					TikiCup = atlasEnv.GetFrameFor("tikiCupCollected"),
					ExtraLife = atlasEnv.GetFrameFor("extraLifeCollected"),
					UFO = atlasEnv.GetFrameFor("UFOCollected"),
					HandOfGod = atlasEnv.GetFrameFor("handOfGodCollected")
				}
			);
			releaseTextureOnDispose.Add(atlasEnv.AtlasPath);

            // The outfit and mask animation tables given to the player use the same set of keys.
            player = new PlayerSprite(
                GameplayConfigLookup.GetPlayerSpriteConfig(),
				soundController,
                createOutfitPlayerAnimationVO(),
                createMaskPlayerAnimationVO(),
				collisionManager,
				collectSprite
            );
            // The start height comes from playerStartY and X starts at 0.
            player.Display.Position = new Vector2(0, playerStartY);
			// Player events only trigger sounds here; each jewel advances through the collect
			// variants.
			player.OnJewelEarned += HandlePlayerOnJewelEarned;
			player.OnTikiCupTokenEarned += HandlePlayerOnTikiCupTokenEarned;
			player.OnPowerupEarned += HandlePlayerOnPowerupEarned;
			AddChild(Player.Display, (int)RenderLayer.PlayerBody);
			
            // Lock camera to player
            cameraController.SetAnchor(Player.Display, calculatePlayerCameraOffset());

            // Snaps so the camera starts exactly on the player instead of moving in from its
            // default position.
            SetCameraToPlayer(true);

            // Hide the player on first update frame to avoid seeing them render before the camera locks
            player.Display.Visible = false;

            // Cleared right after the snap, so parallax motion is measured from the player's
            // starting position.
            cameraController.Camera.ClearParallaxDelta();

            // Setup default empty segments from level generation if they exist, will be filled with level segments later
            segmentController.Reset();

			// Create lava
            LavaSoundController lavaSoundController = new LavaSoundController (new LavaSoundVO {
                SndChannel = TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX),
                MusicChannel = SoundManager.Music,
                CloseLoop = "/Application/assets/audio/TTFIRE1.wav",
                VeryCloseLoop = "/Application/assets/audio/TTFIRE2.wav",
                Eat = "/Application/assets/audio/TTFIRE3.wav",
            });
			// The lava is given the scene and its render layer instead of being added with
			// AddChild here, together with the camera, player and collision manager it works
			// against.
			lavaController = new LavaController(
                GameplayConfigLookup.GetLavaConfig(),
				createLavaAnimationVO(),
                lavaSoundController,
                cameraController.Camera,
				Player,
				collisionManager,
				this, 
				(int)RenderLayer.LavaMonster
			);

            // Create the background and ground of the level
            Bounds2 bgBounds = cameraController.Camera.CalcBounds();
            // Unlike the base atlas, this one is looked up by manifest path rather than added
            // here.
            SpriteAtlasVO atlasLevel = SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_hires.xml");
            var skyRef = new SpriteFrame(new TextureInfo(TexturePool.AquireTexture(atlasLevel.AtlasPath)));
            releaseTextureOnDispose.Add(atlasLevel.AtlasPath);
            skyRef.SetSpriteFrame(atlasLevel.GetFrameFor("sky_ref"));
            // The sky frame is stretched to the camera's starting bounds, centered on them, and
            // also put in the camera's Children. The clouds, volcano and stat text are treated the
            // same way.
            skyRef.Quad.S = bgBounds.Size;
            skyRef.CenterSprite();
            skyRef.Position = bgBounds.Center;
            AddChild(skyRef, (int)RenderLayer.Sky);
            cameraController.Camera.Children.Add(skyRef);

            // Create UI elements
            staticBgRenderer = new SpriteList(new TextureInfo(TexturePool.AquireTexture(atlasEnv.AtlasPath)));
            releaseTextureOnDispose.Add(atlasEnv.AtlasPath);
            staticBgRenderer.Position = bgBounds.Center;
            AddChild(staticBgRenderer, (int)RenderLayer.Clouds);
            cameraController.Camera.Children.Add(staticBgRenderer);

            // Clouds may spread over the sky's area but not below Y = 0.
            Bounds2 worldBounds = skyRef.GetlContentLocalBounds();
            worldBounds.Min.Y = 0.0F;
            cloudController = new CloudController(
                staticBgRenderer,
                atlasEnv.GetFramesFor(
                    "cloud01",
                    "cloud02",
                    "cloud03"
            ), 
                atlasEnv.AtlasPath, 
                worldBounds
			);
			
			// The volcano is centered horizontally on the camera and sits at the bottom edge of
			// the camera's starting view.
			volcano = new VolcanoSprite(atlasEnv, "volcano", terrainEntityRenderer, collisionManager, cameraController);
			volcano.Display.Origin = TRS.Local.Center;
			volcano.Display.Position = new Vector2(cameraController.Camera.Center.X, cameraController.Camera.CalcBounds().Min.Y);
			AddChild (volcano.Display, (int)RenderLayer.Volcano);
			cameraController.Camera.Children.Add(volcano.Display);
			

			// ToList builds one concrete piece list, and both far layers receive that same list.
			List<SpriteFrameVO> junglePieces = atlasEnv.GetFramesFor("Distance_Jungle_01").ToList ();
            farBgRenderer = new HorizontalRepeatLevelRenderer(cameraController.Camera, atlasEnv.AtlasPath, junglePieces);
			farBgRenderer.Display.VertexZ = 0.9F;
			// Tint channels are written as 0-255 values divided by 255; for example, 122/255 is
			// about 0.478.
			farBgRenderer.Display.Color = new Vector4(122.0F / 255.0F, 200.0F / 255.0F, 114.0F / 255.0F, 1);
            farBgRenderer.Display.Position = new Vector2(farBgRenderer.Display.Position.X, 0);
			cameraController.Camera.ParallaxedNodes.Add(farBgRenderer.Display);
            AddChild(farBgRenderer.Display, (int)RenderLayer.FarBackground);
			
			farBg2Renderer = new HorizontalRepeatLevelRenderer(cameraController.Camera, atlasEnv.AtlasPath, junglePieces);
			// The second layer flips its pieces horizontally, sits 100 units lower, uses lower
			// values in every color channel, and has a VertexZ of 0.875 against the first layer's
			// 0.9.
			farBg2Renderer.layerPieceFlipU = true;
			farBg2Renderer.Display.Color = new Vector4(109.0F / 255.0F, 154.0F / 255.0F, 62.0F / 255.0F, 1);
			farBg2Renderer.Display.VertexZ = 0.875F;
			farBg2Renderer.Display.Position = new Vector2(farBg2Renderer.Display.Position.X, -100.0F);
			cameraController.Camera.ParallaxedNodes.Add(farBg2Renderer.Display);
			AddChild(farBg2Renderer.Display, (int)RenderLayer.FarBackground2);


            // Create jungle mist that follows the x of the player at the bottom left of the screen
            mist = new SpriteFrame(new TextureInfo(TexturePool.AquireTexture(atlasLevel.AtlasPath)));
            releaseTextureOnDispose.Add(atlasLevel.AtlasPath);
            mist.SetSpriteFrame(atlasLevel.GetFrameFor("jungleMist"));
            // The mist width is the starting camera width divided by MaxZoomOut. For example, a
            // 960-wide view with MaxZoomOut 0.5 gives a width of 1920.
            mist.Quad.S.X = bgBounds.Size.X * (1.0F / cameraController.Config.MaxZoomOut);
            AddChild(mist, (int)RenderLayer.JungleMist);

            // Correct UI element positions
            initGameStatText();
        }

        /// <summary>
        /// Plays the rumble sound each time the camera controller starts a shake.
        /// </summary>
        void HandleCameraControllerOnShakeStarted (object sender, EventArgs e)
        {
            TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX).PlaySound("/Application/assets/audio/TTRUMBLE.wav");
        }

		/// <summary>
		/// Plays the current collect variant, then advances the index modulo the array length. With
		/// three variants the sequence is 0, 1, 2, 0, and so on.
		/// </summary>
		void HandlePlayerOnJewelEarned(object sender, EventArgs e) {
			// Play sound
			TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX).PlaySound(AssetPath.SFX_GAME_JEWEL_COLLECT[jewelSoundIndex]);
			
			jewelSoundIndex = (jewelSoundIndex + 1) % AssetPath.SFX_GAME_JEWEL_COLLECT.Length;
		}
		void HandlePlayerOnTikiCupTokenEarned(object sender, EventArgs e) {
			// Play sound
			TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX).PlaySound("/Application/assets/audio/TTPWRUP.wav");
		}
		/// <summary>
		/// Tiki cup tokens and powerups play the same sound.
		/// </summary>
		void HandlePlayerOnPowerupEarned(object sender, PowerupEarnedEventArgs e) {
			// Play sound
			TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX).PlaySound("/Application/assets/audio/TTPWRUP.wav");
		}

        /// <summary>
        /// Builds the distance and jewel labels and their backgrounds inside one container. The
        /// container is placed at the camera center and registered as a camera child, so all
        /// positions below are relative to the view center. Child order 1 over 0 draws each label
        /// above its background. The container starts hidden and is shown by StartGame or
        /// ShowGameSceneUI.
        /// </summary>
        private void initGameStatText()
        {
            // Label insets and scales are multiplied by the UI pixel density, so the layout keeps
            // the same proportions across densities.
            float pixelDensity = UISystem.PixelDensity;

            // This instance of the font map will be shared
            SpriteAtlasVO atlasLevel = SpriteAtlasManager.AddAtlas("/Application/assets/sprites/environment_base.xml", "/Application/assets/");
            // This texture is acquired once and shared by both background frames, and the single
            // list entry balances that one acquire.
            Texture2D texLevel = TexturePool.AquireTexture(atlasLevel.AtlasPath);
            releaseTextureOnDispose.Add (atlasLevel.AtlasPath);
            // Add UI text
            gameStatTextContainer = new Node();
            gameStatTextContainer.Position = cameraController.Camera.Center;
            AddChild (gameStatTextContainer, (int)RenderLayer.GameText);
            cameraController.Camera.Children.Add(gameStatTextContainer);

            // Setup distance text
            Font distanceFont = new Font (
                "/Application/assets/font/walibi-holland.ttf", 
                38,
                FontStyle.Bold
            );
            // The font map holds glyphs only for these characters: the digits and 'm'.
            string distanceChars = "0123456789m";
            distanceFontMap = new FontMap(
                distanceFont,
                distanceChars,
                Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.GreatestOrEqualPowerOf2(distanceFont.GetTextWidth(distanceChars))
            );
            // The Font is only needed to render the glyphs into the map, so it is disposed at
            // once; the map itself is disposed in Dispose.
            distanceFont.Dispose();
            distanceTxt = new AnchoredLabel("0m", distanceFontMap);
            distanceTxt.Color = new Vector4(1.0F, 0.847F, 0.114F, 1.0F);
            distanceTxt.Origin = TRS.Local.BottomRight;
            distanceTxt.Scale *= pixelDensity;
            // Half the camera size minus a density-scaled inset, relative to the container at the
            // view center. For a 960x544 view at density 1 this is (480-120, 272-55) = (360, 217),
            // which is where the label's bottom-right corner sits.
            distanceTxt.Position = cameraController.Camera.CalcBounds().Size / 2.0F - (new Vector2(120.0F, 55.0F) * pixelDensity);
            gameStatTextContainer.AddChild(distanceTxt, 1);

            distanceBg = new SpriteFrame(new TextureInfo (texLevel));
            distanceBg.Origin = TRS.Local.BottomRight;
            distanceBg.SetSpriteFrame(atlasLevel.GetFrameFor("distanceBg"));
            // The background uses the same bottom-right origin as the label and is shifted 15
            // units to the right of it.
            distanceBg.Position = distanceTxt.Position + new Vector2(15.0F, 0);
            distanceBg.Scale *= pixelDensity;
            gameStatTextContainer.AddChild(distanceBg, 0);

            // Setup jewel count text
            Font jewelCountFont = new Font (
                "/Application/assets/font/walibi-holland.ttf", 
                28,
                FontStyle.Bold
            );
            // Jewel counts need only digits.
            string jewelCountChars = "0123456789";
            jewelCountFontMap = new FontMap(
                jewelCountFont,
                jewelCountChars,
                Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.GreatestOrEqualPowerOf2(jewelCountFont.GetTextWidth(jewelCountChars))
            );
            jewelCountFont.Dispose();
            jewelCountTxt = new AnchoredLabel("0", jewelCountFontMap);
            jewelCountTxt.Color = new Vector4(0.741F, 1.0F, 0.0F, 1.0F);
            jewelCountTxt.Origin = TRS.Local.BottomRight;
            jewelCountTxt.Scale *= pixelDensity;
            // Uses the same scheme as the distance label with a larger inset: (480-155, 272-93) =
            // (325, 179) for a 960x544 view at density 1, which places it below and to the left of
            // the distance label.
            jewelCountTxt.Position = cameraController.Camera.CalcBounds().Size / 2.0F - (new Vector2(155.0F, 93.0F) * pixelDensity);
            gameStatTextContainer.AddChild(jewelCountTxt, 1);

            jewelsBg = new SpriteFrame(new TextureInfo (texLevel));
            jewelsBg.Origin = TRS.Local.BottomRight;
            jewelsBg.SetSpriteFrame(atlasLevel.GetFrameFor("jewelsBg"));
            jewelsBg.Position = jewelCountTxt.Position + new Vector2(18.0F, 0);
            jewelsBg.Scale *= pixelDensity;
            
            gameStatTextContainer.AddChild(jewelsBg, 0);

            // Hide the game stats until the game is actually started
            gameStatTextContainer.Visible = false;
        }

        /// <summary>
        /// Maps each player state to its outfit animation. Dictionary.Add throws on a repeated key,
        /// so each state is listed once; createMaskPlayerAnimationVO lists the same states.
        /// </summary>
        Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> createOutfitPlayerAnimationVO() {
            Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> anims = new Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> ();
            anims.Add (PlayerSpriteAnimations.JumpIn, SpriteAnimationLookup.GetAnimation ("player_jumpIn"));
            anims.Add (PlayerSpriteAnimations.JumpOut, SpriteAnimationLookup.GetAnimation ("player_jumpOut"));
            anims.Add (PlayerSpriteAnimations.Run, SpriteAnimationLookup.GetAnimation ("player_run"));
            anims.Add (PlayerSpriteAnimations.BoostRun, SpriteAnimationLookup.GetAnimation ("player_boostRun"));
            anims.Add (PlayerSpriteAnimations.ClotheslineFall, SpriteAnimationLookup.GetAnimation ("player_clothesLine"));
            // The loop and hold states reuse the clothesline and death animations, cut down to a
            // single frame with GetSingleFrameAnim(int.MaxValue).
            anims.Add (PlayerSpriteAnimations.ClothesLineLoop, SpriteAnimationLookup.GetAnimation ("player_clothesLine").GetSingleFrameAnim(int.MaxValue));
            anims.Add (PlayerSpriteAnimations.ClutchButtFall, SpriteAnimationLookup.GetAnimation ("player_clutchButt"));
            anims.Add (PlayerSpriteAnimations.FaceplantFall, SpriteAnimationLookup.GetAnimation ("player_facePlantIn"));
            anims.Add (PlayerSpriteAnimations.FaceplantFallLoop, SpriteAnimationLookup.GetAnimation ("player_facePlantLoop"));
            anims.Add (PlayerSpriteAnimations.TumbleFall, SpriteAnimationLookup.GetAnimation ("player_tumble"));
            anims.Add (PlayerSpriteAnimations.Trip, SpriteAnimationLookup.GetAnimation ("player_trip"));
            anims.Add (PlayerSpriteAnimations.GlideIn, SpriteAnimationLookup.GetAnimation ("player_glideIn"));
            anims.Add (PlayerSpriteAnimations.GlideLoop, SpriteAnimationLookup.GetAnimation ("player_glideLoop"));
            anims.Add (PlayerSpriteAnimations.GlideOut, SpriteAnimationLookup.GetAnimation ("player_glideOut"));
            anims.Add (PlayerSpriteAnimations.FreeFall, SpriteAnimationLookup.GetAnimation ("player_freefall"));
            anims.Add (PlayerSpriteAnimations.GetUp, SpriteAnimationLookup.GetAnimation ("player_getUp"));
            anims.Add (PlayerSpriteAnimations.SlideIn, SpriteAnimationLookup.GetAnimation ("player_slideIn"));
            anims.Add (PlayerSpriteAnimations.SlideLoop, SpriteAnimationLookup.GetAnimation ("player_slideLoop"));
            anims.Add (PlayerSpriteAnimations.SlideOut, SpriteAnimationLookup.GetAnimation ("player_slideOut"));
            anims.Add (PlayerSpriteAnimations.SurfIn, SpriteAnimationLookup.GetAnimation ("player_surfIn"));
            anims.Add (PlayerSpriteAnimations.SurfLoop, SpriteAnimationLookup.GetAnimation ("player_surfLoop"));
            anims.Add (PlayerSpriteAnimations.SurfOut, SpriteAnimationLookup.GetAnimation ("player_surfOut"));
            anims.Add (PlayerSpriteAnimations.Blast, SpriteAnimationLookup.GetAnimation ("player_blast"));
            anims.Add (PlayerSpriteAnimations.UfoIn, SpriteAnimationLookup.GetAnimation ("player_ufoIn"));
            anims.Add (PlayerSpriteAnimations.UfoLoop, SpriteAnimationLookup.GetAnimation ("player_ufoLoop"));
            anims.Add (PlayerSpriteAnimations.UfoOut, SpriteAnimationLookup.GetAnimation ("player_ufoOut"));
            anims.Add (PlayerSpriteAnimations.Wait, SpriteAnimationLookup.GetAnimation ("player_wait"));
            anims.Add (PlayerSpriteAnimations.Dead, SpriteAnimationLookup.GetAnimation ("player_dead"));
            anims.Add (PlayerSpriteAnimations.DeadHold, SpriteAnimationLookup.GetAnimation ("player_dead").GetSingleFrameAnim (int.MaxValue));
            return anims;
        }
        
        /// <summary>
        /// Builds the same table as the outfit version, with each animation name prefixed
        /// player_mask_.
        /// </summary>
        Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> createMaskPlayerAnimationVO() {
            Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> anims = new Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> ();
            anims.Add (PlayerSpriteAnimations.JumpIn, SpriteAnimationLookup.GetAnimation ("player_mask_jumpIn"));
            anims.Add (PlayerSpriteAnimations.JumpOut, SpriteAnimationLookup.GetAnimation ("player_mask_jumpOut"));
            anims.Add (PlayerSpriteAnimations.Run, SpriteAnimationLookup.GetAnimation ("player_mask_run"));
            anims.Add (PlayerSpriteAnimations.BoostRun, SpriteAnimationLookup.GetAnimation ("player_mask_boostRun"));
            anims.Add (PlayerSpriteAnimations.ClotheslineFall, SpriteAnimationLookup.GetAnimation ("player_mask_clothesLine"));
            anims.Add (PlayerSpriteAnimations.ClothesLineLoop, SpriteAnimationLookup.GetAnimation ("player_mask_clothesLine").GetSingleFrameAnim(int.MaxValue));
            anims.Add (PlayerSpriteAnimations.ClutchButtFall, SpriteAnimationLookup.GetAnimation ("player_mask_clutchButt"));
            anims.Add (PlayerSpriteAnimations.FaceplantFall, SpriteAnimationLookup.GetAnimation ("player_mask_facePlantIn"));
            anims.Add (PlayerSpriteAnimations.FaceplantFallLoop, SpriteAnimationLookup.GetAnimation ("player_mask_facePlantLoop"));
            anims.Add (PlayerSpriteAnimations.TumbleFall, SpriteAnimationLookup.GetAnimation ("player_mask_tumble"));
            anims.Add (PlayerSpriteAnimations.Trip, SpriteAnimationLookup.GetAnimation ("player_mask_trip"));
            anims.Add (PlayerSpriteAnimations.GlideIn, SpriteAnimationLookup.GetAnimation ("player_mask_glideIn"));
            anims.Add (PlayerSpriteAnimations.GlideLoop, SpriteAnimationLookup.GetAnimation ("player_mask_glideLoop"));
            anims.Add (PlayerSpriteAnimations.GlideOut, SpriteAnimationLookup.GetAnimation ("player_mask_glideOut"));
            anims.Add (PlayerSpriteAnimations.FreeFall, SpriteAnimationLookup.GetAnimation ("player_mask_freefall"));
            anims.Add (PlayerSpriteAnimations.GetUp, SpriteAnimationLookup.GetAnimation ("player_mask_getUp"));
            anims.Add (PlayerSpriteAnimations.SlideIn, SpriteAnimationLookup.GetAnimation ("player_mask_slideIn"));
            anims.Add (PlayerSpriteAnimations.SlideLoop, SpriteAnimationLookup.GetAnimation ("player_mask_slideLoop"));
            anims.Add (PlayerSpriteAnimations.SlideOut, SpriteAnimationLookup.GetAnimation ("player_mask_slideOut"));
            anims.Add (PlayerSpriteAnimations.SurfIn, SpriteAnimationLookup.GetAnimation ("player_mask_surfIn"));
            anims.Add (PlayerSpriteAnimations.SurfLoop, SpriteAnimationLookup.GetAnimation ("player_mask_surfLoop"));
            anims.Add (PlayerSpriteAnimations.SurfOut, SpriteAnimationLookup.GetAnimation ("player_mask_surfOut"));
            anims.Add (PlayerSpriteAnimations.Blast, SpriteAnimationLookup.GetAnimation ("player_mask_blast"));
            anims.Add (PlayerSpriteAnimations.UfoIn, SpriteAnimationLookup.GetAnimation ("player_mask_ufoIn"));
            anims.Add (PlayerSpriteAnimations.UfoLoop, SpriteAnimationLookup.GetAnimation ("player_mask_ufoLoop"));
            anims.Add (PlayerSpriteAnimations.UfoOut, SpriteAnimationLookup.GetAnimation ("player_mask_ufoOut"));
            anims.Add (PlayerSpriteAnimations.Wait, SpriteAnimationLookup.GetAnimation ("player_mask_wait"));
            anims.Add (PlayerSpriteAnimations.Dead, SpriteAnimationLookup.GetAnimation ("player_mask_dead"));
            anims.Add (PlayerSpriteAnimations.DeadHold, SpriteAnimationLookup.GetAnimation ("player_mask_dead").GetSingleFrameAnim (int.MaxValue));
            return anims;
        }

        /// <summary>
        /// Builds the lava's animation set and sets the eat and chomp animations to 6 and 12 frames
        /// per second, on the objects returned by the lookup.
        /// </summary>
        LavaSpriteAnimationVO createLavaAnimationVO() {
            LavaSpriteAnimationVO vo = new LavaSpriteAnimationVO {
                OpenMouth = SpriteAnimationLookup.GetAnimation("lava_open"),
                Chasing = SpriteAnimationLookup.GetAnimation("lava_chase"),
                EatPlayer = SpriteAnimationLookup.GetAnimation("lava_eat"),
                Chomp = SpriteAnimationLookup.GetAnimation("lava_chomp"),
            };
            vo.EatPlayer.FramesPerSecond = 6;
            vo.Chomp.FramesPerSecond = 12;
            return vo;
        }

		/// <summary>
		/// Creates a hand-of-god sprite with its animations and sounds, adds it at its render layer
		/// and starts it. The callback is passed through unchanged, and handleHogOnComplete removes
		/// and disposes the sprite when it finishes.
		/// </summary>
		public void ExecuteHandOfGodPowerup(Action<bool> onPowerupAppliedToPlayer) {
			HandOfGodAnimationVO vo = new HandOfGodAnimationVO {
				HandIn = SpriteAnimationLookup.GetAnimation("handOfGod_hand_in"),
				HandShoot = SpriteAnimationLookup.GetAnimation("handOfGod_hand_shoot"),
				HandOut = SpriteAnimationLookup.GetAnimation("handOfGod_hand_out"),
				Blast = SpriteAnimationLookup.GetAnimation("dynamite_collect"),
				Lightning = SpriteAnimationLookup.GetAnimation("handOfGod_lightning"),
				ActivateSound = "/Application/assets/audio/TTHGOD.wav",
				BlastSound = "/Application/assets/audio/TTHGOD2.wav",
				SndChannel = TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX)
			};
			// All five animations get fixed frame rates here, overwriting whatever the lookup
			// returned.
			vo.Lightning.FramesPerSecond = 12;
            vo.HandIn.FramesPerSecond = 15;
            vo.HandShoot.FramesPerSecond = 15;
            vo.HandOut.FramesPerSecond = 15;
            vo.Blast.FramesPerSecond = 15;
			HandOfGodSprite hog = new HandOfGodSprite(vo, SpriteAtlasManager.GetSpriteAtlasByManifestPath("/Application/assets/sprites/environment_base.xml"),
			                                          Player, cameraController.Camera, onPowerupAppliedToPlayer);
			hog.OnComplete += handleHogOnComplete;
			AddChild(hog.Display, (int)RenderLayer.HandOfGodSprite);
			hog.Start();
		}
		
		/// <summary>
		/// Removes the finished sprite's display with cleanup and then disposes the sprite; the UFO
		/// uses the same pattern.
		/// </summary>
		void handleHogOnComplete (object sender, EventArgs e)
		{
			HandOfGodSprite sprite = (HandOfGodSprite)sender;
			RemoveChild(sprite.Display, true);
			sprite.Dispose();
		}
		
		/// <summary>
		/// Follows the same lifecycle as the hand of god: build, add at the UFO layer, start, and
		/// let handleUfoOnComplete remove and dispose it. The UFO receives the whole camera
		/// controller, not just the camera.
		/// </summary>
		public void ExecuteUfoPowerup(Action<bool> onPowerupAppliedToPlayer) {
			UFOSpriteAnimationVO vo = new UFOSpriteAnimationVO {
				BeamIn = SpriteAnimationLookup.GetAnimation("ufo_beamIn"),
				BeamOut = SpriteAnimationLookup.GetAnimation("ufo_beamOut"),
				ShipLoop = SpriteAnimationLookup.GetAnimation("ufo_ship"),
				SndChannel = TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX),
				BeamLoopSound = "/Application/assets/audio/TTUFOF.wav"
			};
			UfoSprite ufo = new UfoSprite(vo, Player, cameraController, onPowerupAppliedToPlayer);
			ufo.OnComplete += handleUfoOnComplete;
			AddChild(ufo.Display, (int)RenderLayer.UFOSprite);
			ufo.Start();
		}
		
		void handleUfoOnComplete (object sender, EventArgs e)
		{
			UfoSprite sprite = (UfoSprite)sender;
			RemoveChild(sprite.Display, true);
			sprite.Dispose();
		}
		
		/// <summary>
		/// Raises the multiplier and starts a timer that restores it. Cancelling the tagged action
		/// first restarts the countdown instead of stacking timers. For example, a second pickup 3
		/// s into a 10 s window ends the effect 10 s after the second pickup, not after the first.
		/// </summary>
		public void ExecuteJewelMultiplierPowerup() {
            JewelMultiplier = Player.Config.JewelMultiplyMultiplier;
			TikiState.Instance.IsJewelMultiplierEnabled = true;
			
			// Stop countdown if is already counting down
			ActionUtil.CancelAllActionsByTag(this, (int)ActionTag.JewelMultiplierTimer);
			
			Sequence sequence;
			sequence = new Sequence ();
            sequence.Tag = (int)ActionTag.JewelMultiplierTimer;
            sequence.Add (new DelayTime (Player.Config.JewelMultiplyTime));
			sequence.Add (new CallFunc (onJewelMultiplyComplete));
			
			RunAction (sequence);
			
			TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX).PlaySound("/Application/assets/audio/TTJWL.wav");
		}
		
		/// <summary>
		/// Resets the multiplier to 1, then recomputes the flag from it, which gives false.
		/// </summary>
		void onJewelMultiplyComplete ()
		{
			JewelMultiplier = 1.0F;
			TikiState.Instance.IsJewelMultiplierEnabled = JewelMultiplier > 1.0F;
		}
		
		/// <summary>
		/// Flies a copy of a world powerup sprite to the stat panel. The copy starts exactly over
		/// the original, then moves for 1 second while its alpha fades to 0 over the same second;
		/// the two actions run side by side. When the move ends, onComplete runs and the copy is
		/// removed.
		/// </summary>
		public void AnimateWorldPowerupToPanel (SpriteFrame srcVisual, Action onComplete) {
			SpriteFrame sprite = new SpriteFrame (srcVisual.TextureInfo);
            sprite.Origin = srcVisual.Origin;
			sprite.SetSpriteFrame(srcVisual.CurrentFrame);
            sprite.Scale = srcVisual.Scale;
            // LocalToWorld of the origin gives the source's world position, and WorldToLocal
            // brings it into the UI container, which moves with the camera.
            sprite.Position = gameStatTextContainer.WorldToLocal (srcVisual.LocalToWorld (Vector2.Zero));
			gameStatTextContainer.AddChild (sprite);
			
			// Determine the top right hand corner in the UI space by scaling the camera size by 0.5 in y and x
			Vector2 camSize = cameraController.DefaultCamSize;
			Sequence sequence = new Sequence ();
			sequence.Add (new MoveTo (new Vector2 (camSize.X / 2.0F, -camSize.Y / 2.0F), 1.0F));
			sequence.Add (new CallFunc (onComplete));
			sequence.Add (new CallFunc (() => {
				destroyPowerupEarnedSprite (sprite);
			} ));
			
			sprite.RunAction (new TintTo (new Vector4 (1, 1, 1, 0), 1.0F));
			sprite.RunAction (sequence);
		}
		
		/// <summary>
		/// Detaches the copy from its current parent with cleanup.
		/// </summary>
		private void destroyPowerupEarnedSprite(SpriteFrame sprite) {
			sprite.Parent.RemoveChild (sprite, true);
			sprite = null;
		}

        /// <summary>
        /// Starts per-frame Update calls once the scene becomes active, so Init must have run by
        /// then.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            ScheduleUpdate (0);
        }

        public override void OnExit()
        {
            // Stop the scheduler before super to guarantee there isn't another update before transitioned away
            UnscheduleUpdate();

            base.OnExit();
        }

        /// <summary>
        /// Shows the distance and jewel labels, which initGameStatText created hidden.
        /// </summary>
        public void ShowGameSceneUI()
        {
            gameStatTextContainer.Visible = true;
        }

        public void SetDistanceTxt (uint dist)
        {
            distanceTxt.Text = StringUtil.CommaSeparate (dist) + 'm';
        }

        public void SetJewelsTxt (int jewels)
        {
            jewelCountTxt.Text = StringUtil.CommaSeparate (jewels);
        }
		
		/// <summary>
		/// Switches the level to the tutorial. Segments are reset and the tutorial segments
		/// appended, their right edge is recorded as the tutorial end, and the lava is told to wait
		/// indefinitely each time it finishes following.
		/// </summary>
		void prepTutorial() {
            IsTutorialActive = true;

            segmentController.Reset();
            segmentController.AddTutorialSegments();

            // Grab the world end before you add segments that spawn before the player
            tutorialWorldEndX = segmentController.SegmentWorldRight;

			lavaController.OnFollowComplete += HandleLavaControllerOnFollowComplete;
		}
		/// <summary>
		/// Waiting float.MaxValue leaves the lava in its wait state with no practical end, until
		/// handleTutorialBecomingInactive calls StopWaiting.
		/// </summary>
		void HandleLavaControllerOnFollowComplete (object sender, EventArgs e)
		{
			lavaController.Wait (float.MaxValue);
		}

		void handleTutorialBecomingInactive () {
            // Tell the lava to start chasing you
            lavaController.StopWaiting();
		}

		/// <summary>
		/// Runs every frame from Update. The outer check makes the transition fire only once. When
		/// the player's world X reaches tutorialWorldEndX, the flag drops to false, the lava is
		/// released, and later frames skip the test. For example, with the end at 3200, a player at
		/// 3199 is still in the tutorial and a player at 3200 has left it.
		/// </summary>
		void checkIsTutorialActive() {
            if (IsTutorialActive) {
                IsTutorialActive = player.WorldPosition.X < tutorialWorldEndX;

                if (!IsTutorialActive) {
                    handleTutorialBecomingInactive();
                }
            }
		}

        /// <summary>
        /// Only the tutorial needs preparing; with runTutorial false nothing happens.
        /// </summary>
        public void PrepLevel (bool runTutorial)
        {
            if (runTutorial) {
				prepTutorial ();
			}
        }

        public void StartGame (bool isNewGame)
        {
            StartGame (false, isNewGame);
        }

        /// <summary>
        /// Moves from the still setup left by Init into play. The camera follows the player without
        /// snapping, the player and stats become visible, and Update starts stepping the player and
        /// lava. A new game plays the intro, which starts the lava itself; otherwise the lava
        /// starts straight away.
        /// </summary>
        public void StartGame (bool runTutorial, bool isNewGame)
        {
			JewelMultiplier = 1.0F;
            
            SetCameraToPlayer (false);
            player.Display.Visible = true;

            gameStatTextContainer.Visible = true;
			
			updateGameLogic = true;
			
			player.StartRunning(isNewGame);
            if (isNewGame) {
			    runGameIntro();
            } else {
                startGameplay(isNewGame);
            }
        }
		
        /// <summary>
        /// Fires two particle bursts at the camera center, 100 and 200 particles, each from a
        /// different texture.
        /// </summary>
        public void SpawnAchievementParticles()
        {
			spawnParticles("/Application/assets/achievement_particle2.png", 100);
			spawnParticles("/Application/assets/achievement_particle.png", 200);
        }

        /// <summary>
        /// Creates a temporary particle emitter that emits for 2 seconds and then stops emitting.
        /// After LifeSpan + LifeSpanRelVar = 5.25 more seconds, it removes and disposes itself and
        /// releases its texture. The texture is acquired once here and released once in that final
        /// step.
        /// </summary>
        private void spawnParticles(string texturePath, int count)
        {
			Node root = new Node();
			// Seeded from the shared random generator, so each burst differs.
			Particles achievementBurstNode = new Particles(count, RandUtil.Rand.Next(int.MaxValue));
			ParticleSystem achievementBurst = achievementBurstNode.ParticleSystem;
			achievementBurst.TextureInfo = new TextureInfo(TexturePool.AquireTexture(texturePath));
			achievementBurst.Emit.Velocity = new Vector2(0, 30);
			achievementBurst.Emit.VelocityVar = new Vector2(200, 2.5F);
			achievementBurst.Emit.AngleVar = FMath.PI;
			achievementBurst.Emit.LifeSpan = 5.0F;
			achievementBurst.Emit.LifeSpanRelVar = 0.25F;
			achievementBurst.Emit.WaitTime = 0.002F;
			achievementBurst.Emit.ScaleStart = 10.0F;
			achievementBurst.Emit.ScaleEnd = 32.0F;
			achievementBurst.Simulation.Gravity = 200.0F;
			achievementBurst.Simulation.Friction = 0.05F;
            float scale = 1.0F;
			// Every frame the emitter takes the node's current world transform, so the burst
			// follows the root if it moves, and renders with the current scene's world transform.
			achievementBurstNode.Schedule (dt => {
				achievementBurst.Emit.Transform = achievementBurstNode.GetWorldTransform ();
				achievementBurst.Emit.TransformForVelocityEstimate = achievementBurstNode.GetWorldTransform ();
				achievementBurst.RenderTransform = Director.Instance.CurrentScene.GetWorldTransform ();
			}, -1);
			// Draws the emitter's position-variance box in additive pink.
			achievementBurstNode.AdHocDraw += () => {
				Director.Instance.GL.SetBlendMode (Sce.PlayStation.HighLevel.GameEngine2D.Base.BlendMode.Additive);
				Director.Instance.DrawHelpers.SetColor (Colors.Pink * 1.0f);
				Director.Instance.DrawHelpers.DrawBounds2 (Bounds2.QuadMinus1_1.Scale (achievementBurst.Emit.PositionVar, Vector2.Zero));
			};
			
			// The root scale is the camera's pixel size with Y stretched tenfold; scale stays
			// fixed at 1.
			root.Scale = new Vector2(1, 10.0F) * this.Camera.GetPixelSize() * scale;
			root.Position = cameraController.Camera.Center;
			// Added with the largest possible z so the particles draw above every RenderLayer.
			AddChild(root, int.MaxValue);
			
			root.AddChild(achievementBurstNode);
			
			Sequence sequence = new Sequence ();
			sequence.Add (new DelayTime (2.0f));
			sequence.Add (new CallFunc (() => {
				// A huge wait time stops new emissions while the live particles finish their
				// lifespan.
				achievementBurst.Emit.WaitTime = float.MaxValue;
			} ));
			// The delay is computed when the sequence is built: 5 + 0.25 = 5.25 seconds.
			sequence.Add (new DelayTime (achievementBurst.Emit.LifeSpan + achievementBurst.Emit.LifeSpanRelVar));
			sequence.Add (new CallFunc (() => {
				achievementBurstNode.Parent.RemoveChild (achievementBurstNode, true);
				achievementBurstNode.Dispose ();
				TexturePool.ReleaseTexture (texturePath);
			} ));
			achievementBurstNode.RunAction (sequence);
        }

		/// <summary>
		/// Notifies that the level is ready for the player to start controlling the character.
		/// </summary>
		private void runGameIntro() {
			// Lock to a position befor the start of the level
            SetCameraToCurrentPosition (true);
			// The shake also plays the rumble sound through HandleCameraControllerOnShakeStarted.
			cameraController.Shake (1.0F);

			// Move the player exactly as the camera so it looks like the player is still in the same place
			player.StartIntroduction (new Vector2 (-1100, 900), new Vector2 (400, 0), () => {
				// When the player's intro move finishes, the camera goes back to following the
				// player and Follow is called again with the lava's configured start time.
				SetCameraToPlayer (false);
				lavaController.Follow (lavaController.Config.StartFollowTime);
			});
			// The lava starts at once, before the intro finishes, and follows with no practical
			// time limit until the callback above calls Follow again.
			startGameplay(true);
			lavaController.Follow (float.MaxValue);
		}

        /// <summary>
        /// Starts the lava with the new-game flag and -70 as its second argument.
        /// </summary>
        private void startGameplay(bool isNewGame)
        {
			lavaController.StartLava(isNewGame, -70.0F);
        }

		/// <summary>
		/// Per-frame step. dt is capped at MAX_FRAME_TIME, and dtRatio expresses it in target
		/// frames; if the target is 1/60 s, a 1/30 s frame gives 2. The player and lava move first,
		/// collisions then settle the player on terrain, and only after that does the camera
		/// update, so it follows the resolved position. Segments update before the renderers so
		/// they draw the current segment set. Layer heights and the tutorial check come last.
		/// </summary>
		public override void Update (float dt)
		{
            base.Update (dt);


            // Cap dt to sensible value, else a massive dt will cause collision testing problems.
            if (dt > GameConstants.MAX_FRAME_TIME) dt = GameConstants.MAX_FRAME_TIME;

            // Convert deltaTime back to a simuliar value for all Sprite subclasses old application code motion values
            float dtRatio = dt / GameConstants.TARGET_FRAME_TIME;
            // Execute all scene controllers step forward
            if (updateGameLogic) {
			    player.Update(dt, dtRatio);
			    lavaController.Update (dt, dtRatio);
                
                // Apply player to world collisions and lock player to closest terrain
                player.ApplyMovementAndCheckCollisions (dt, dtRatio);
                player.PostCollisionUpdate (dt, dtRatio);
            }
			
            cameraController.Update(dt, dtRatio);
            cloudController.Update (dt, dtRatio);
			
			// Setup new level sections
			segmentController.Update();
			farBgRenderer.Update();
			farBg2Renderer.Update();
			terrainRenderer.Update();
			bgEntityRenderer.Update();
			terrainEntityRenderer.Update ();
			fgEntityRenderer.Update ();
			
			// Maintain parallaxed node positions
            Bounds2 camBounds = cameraController.Camera.GetWorldRenderBounds();
            // The far layer, the background and foreground entity layers and the mist are held at
            // the camera's lower edge each frame.
            maintainBelowCamera(farBgRenderer.Display, camBounds);
            maintainBelowCamera(bgEntityRenderer.Display, camBounds);
            maintainBelowCamera(fgEntityRenderer.Display, camBounds);
            maintainBelowCamera(mist, camBounds);
			updateMistPos(camBounds);

			checkIsTutorialActive();
        }
		
		/// <summary>
		/// Pins a layer's Y to the camera's bottom edge, but never above 0. A camera bottom of 120
		/// gives 0, and one of -50 gives -50. X is left unchanged.
		/// </summary>
		void maintainBelowCamera(Node target, Bounds2 camBounds) {
			Vector2 p = target.Position;
			p.Y = FMath.Min(camBounds.Min.Y, 0);
			target.Position = p;
		}
		
		/// <summary>
		/// Keeps the mist's left edge on the camera's left edge; its Y is set by
		/// maintainBelowCamera.
		/// </summary>
		void updateMistPos(Bounds2 camBounds) {
			Vector2 mistPos = mist.Position;
			mistPos.X = camBounds.Min.X;
			mist.Position = mistPos;
		}


        /// <summary>
        /// Stops the player and lava steps. The camera, clouds and level renderers keep updating,
        /// and the scene stays scheduled.
        /// </summary>
        public void StopGame ()
        {
            updateGameLogic = false;
        }

        /// <summary>
        /// Removes the segments ahead of the player and returns the gap from the player to the
        /// right edge of what remains, measured before a safe segment is appended. For example, a
        /// right edge of 5000 and a player X of 4200 return 800.
        /// </summary>
        public float ClearLevelAheadOfPlayer ()
        {
            segmentController.ClearForwardSegments();
            float emptySpace = segmentController.SegmentWorldRight - player.WorldPosition.X;
            segmentController.AddSafeSegment ();
            return emptySpace;
        }

        /// <summary>
        /// Places the player on ground near its current X. The test box starts at the top of the
        /// level's world bounds plus minOffset and steps right 64 units at a time until the
        /// collision manager reports ground below it; the player is then dropped by the reported
        /// deltaY. For example, with minOffset.X of 0, starting at X 1000 with no ground at 1000 or
        /// 1064 and ground at 1128, the player ends up at 1128.
        /// </summary>
        public void MovePlayerToValidTerrainLoc (Vector2 minOffset)
        {
            Vector2 p = new Vector2 (player.WorldPosition.X, segmentController.GetWorldBounds().Max.Y) + minOffset;
            Bounds2 b = player.LocalCollisionBounds + p;
            float deltaY;
            Vector2 search = new Vector2 (64.0F, 0.0F); // Move the test by 64 each loop to earts quicker.
            while (!collisionManager.GetDeltaYToGround(b, float.MinValue, out deltaY)) {
                b += search;
                p += search;
            }
            p.Y += deltaY;
			player.Display.Position = p;
        }

        /// <summary>
        /// The offset scales with the view: the starting camera size times PLAYER_CAMERA_OFFSET, so
        /// the player keeps the same relative screen position at any view size.
        /// </summary>
        private Vector2 calculatePlayerCameraOffset() 
        {
            return cameraController.Camera.CalcBounds().Size * GameConstants.PLAYER_CAMERA_OFFSET;
        }

        /// <summary>
        /// Freezes the camera at the player's current position by targeting a separate node placed
        /// there, so the player can move away while the camera stays. The node is created once and
        /// reused until SetCameraToPlayer drops it.
        /// </summary>
        public void SetCameraToCurrentPosition(bool snapTo)
        {
            if (cameraLockNode == null) {
                cameraLockNode = new Node();
            }
			cameraLockNode.Position = player.Display.Position;
			AddChild (cameraLockNode);
            cameraController.SetTarget(cameraLockNode, calculatePlayerCameraOffset(), snapTo);
        }

        /// <summary>
        /// Returns the camera to the player. Any lock node is detached with cleanup and dropped, so
        /// the next SetCameraToCurrentPosition creates a new one.
        /// </summary>
        public void SetCameraToPlayer(bool snapTo)
        {
            if (cameraLockNode != null) {
                if (cameraLockNode.Parent != null) {
                    cameraLockNode.Parent.RemoveChild(cameraLockNode, true);
                }
                cameraLockNode = null;
            }
            cameraController.SetTarget(player.Display, calculatePlayerCameraOffset(), snapTo);
        }
        
        /// <summary>
        /// Calls native pause own-update-recursively, stopping all interaction and scheduler calls
        /// </summary>
        public void PauseSchedulerAndActionsRecursive()
        {
            NodeUtil.PauseNodeAndChildrenSchedulerAndActions (this, uint.MaxValue);
        }
        /// <summary>
        /// Reverses PauseSchedulerAndActionsRecursive with the same arguments.
        /// </summary>
        public void ResumeSchedulerAndActionsRecursive()
        {
            NodeUtil.ResumeNodeAndChildrenSchedulerAndActions (this, uint.MaxValue);
        }

		/// <summary>
		/// Z-order values for AddChild. Children with a higher value draw over lower ones, so the
		/// sky is at the back and the stat text at the front; only the achievement particles, added
		/// at int.MaxValue, sit above GameText.
		/// </summary>
		enum RenderLayer {
            Sky = 0,
			Volcano = 1,
            Clouds = 2,
            FarBackground = 3,
            FarBackground2 = 4,
            TerrainBackground = 5,
            JungleMist = 6,
            Terrain = 7,
            TerrainEntities = 8,
            HandOfGodSprite = 9,
            PlayerBody = 10,
            PlayerFace = 11,
            UFOSprite = 12,
            LavaMonster = 13,
            TerrainForeground = 14,
            GameText = 15,
		}

        /// <summary>
        /// Tag for the jewel multiplier timer, so a new powerup can find and cancel the running
        /// timer.
        /// </summary>
        enum ActionTag {
            JewelMultiplierTimer = 0,
        }

        #region IDisposable implementation
        /// <summary>
        /// Disposes the managed members through Dispose(true) and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Tears down in this order: font maps, player, lava, volcano, camera and clouds, then the
        /// renderers, and finally the segment controller they were built on. After that it gives
        /// back textures and sounds and detaches the labels. Each entry in releaseTextureOnDispose
        /// is released once, matching one acquire in Init or initGameStatText.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if( disposing ) {
                Common.DisposeAndNullify (ref distanceFontMap);
                Common.DisposeAndNullify (ref jewelCountFontMap);

                Common.DisposeAndNullify (ref player);
                Common.DisposeAndNullify (ref lavaController);
                Common.DisposeAndNullify (ref volcano);
                Common.DisposeAndNullify (ref cameraController);
                Common.DisposeAndNullify (ref cloudController);
				Common.DisposeAndNullify (ref farBgRenderer);
				Common.DisposeAndNullify (ref farBg2Renderer);
				Common.DisposeAndNullify (ref terrainRenderer);
				Common.DisposeAndNullify (ref bgEntityRenderer);
				Common.DisposeAndNullify (ref terrainEntityRenderer);
				Common.DisposeAndNullify (ref fgEntityRenderer);
				Common.DisposeAndNullify (ref segmentController);
                foreach (string texturePath in releaseTextureOnDispose) {
                    TexturePool.ReleaseTexture(texturePath);
                }
                
                // The dependency textures from preFetchTextures are released separately and only
                // if texturesFetched is set.
                releaseTextures();
				
				// Unregisters the sounds that addSound registered on the shared SFX channel.
				removeSound ();

                LevelData = null;
                PlayerData = null;

                // The labels are detached from their parent with cleanup.
                if (distanceTxt.Parent != null) {
                    distanceTxt.Parent.RemoveChild (distanceTxt, true);
                }

                if (jewelCountTxt.Parent != null) {
                    jewelCountTxt.Parent.RemoveChild (jewelCountTxt, true);
                }
            }
        }
        #endregion
    }
}
