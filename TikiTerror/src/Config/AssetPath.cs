/*
 * Fixed locations of the game's packaged assets and local data files, plus animation names. Nearly
 * every path is built by plain string concatenation onto one of two root prefixes, so each prefix
 * must keep its trailing slash. Most members are compile-time constants. A few are static readonly
 * because they hold arrays, tuples or values that are not constant expressions, such as the user
 * state path or texture paths derived with Replace. GAME_TEXTURES derives its texture files from
 * the sprite manifest paths declared above it.
 */
using System;
using Sce.PlayStation.Core.Graphics;

namespace TikiTerror.Config {
    public static class AssetPath {
        /// <summary>
        /// Root for files shipped inside the application package. It ends in a slash, so the
        /// relative parts appended below start without one.
        /// </summary>
        public const String BASE_ASSET_URI           = "/Application/assets/";
        /// <summary>
        /// Root for the local data directory. The cached game config, the promo image cache and the
        /// per-user state file all live under it.
        /// </summary>
        public const String BASE_LOCAL_DATA_URI      = "/Documents/";
        /// <summary>
        /// Folder prefix with a trailing slash, so a file name can be appended to it directly.
        /// </summary>
        public const String CACHED_PROMO_IMG_URI     = BASE_LOCAL_DATA_URI + "imgCache/promo/";
        
        /// <summary>
        /// Full-screen images, each a single png in the asset root.
        /// </summary>
        public const String SPLASH_IMG     = BASE_ASSET_URI + "loading_mercurySplash.png";
        public const String GAME_OVER_BG_IMG = BASE_ASSET_URI + "gameover_bg.png";
        public const String PRELOAD_IMG    = BASE_ASSET_URI + "loading_splash.png";
        
        /// <summary>
        /// Animation manifests for the player's outfit and mask, stored in separate sprite folders.
        /// </summary>
        public const String PLAYER_OUTFIT_ANIMATION_MANIFEST = BASE_ASSET_URI + "sprites/outfits/outfit01.xml";
        public const String PLAYER_MASK_ANIMATION_MANIFEST   = BASE_ASSET_URI + "sprites/masks/mask01.xml";
        
        /// <summary>
        /// The png beside this manifest (same base name) is one of the textures listed in
        /// GAME_TEXTURES.
        /// </summary>
        public const String LAVA_ANIMATION_MANIFEST          = BASE_ASSET_URI + "sprites/lava.xml";
        
        /// <summary>
        /// Environment atlas manifests. Each has a matching png listed in GAME_TEXTURES, and the
        /// hi-res one is the only one loaded at full Rgba depth there.
        /// </summary>
        public const String ENVIRONMENT_HIRES_MANIFEST       = BASE_ASSET_URI + "sprites/environment_hires.xml";
        public const String ENVIRONMENT_BASE_MANIFEST        = BASE_ASSET_URI + "sprites/environment_base.xml";
        public const String ENVIRONMENT_DECAL_MANIFEST_0     = BASE_ASSET_URI + "sprites/environment_decal_0.xml";
        public const String ENVIRONMENT_DECAL_MANIFEST_1     = BASE_ASSET_URI + "sprites/environment_decal_1.xml";
        public const String ENVIRONMENT_BEAST_MANIFEST       = BASE_ASSET_URI + "sprites/environment_beast.xml";

        /// <summary>
        /// Both copies use the file name GameConfig.xml. One sits in the packaged config folder and
        /// the other under the local data root, and they differ only in their prefix.
        /// </summary>
        public const String GAME_CONFIG_PACKAGED      = BASE_ASSET_URI + "config/GameConfig.xml";
        public const String GAME_CONFIG_LOCAL_CACHED  = BASE_LOCAL_DATA_URI + "GameConfig.xml";
        
        /// <summary>
        /// Resolves inside the packaged assets, under the same config folder as the packaged game
        /// config.
        /// </summary>
        public const String GAMEPLAY_CONFIG_PARAMS_LOCAL = BASE_ASSET_URI + "config/GameplayConfig.xml";
        public const String ASSET_MAPPING_CONFIG         = BASE_ASSET_URI + "config/AssetMapping.xml";
        
        /// <summary>
        /// This is the same string as ENVIRONMENT_BASE_MANIFEST, so power-up sprites come from that
        /// same manifest and its Rgba4444 texture.
        /// </summary>
        public const String POWERUP_ATLAS_MANIFEST = BASE_ASSET_URI + "sprites/environment_base.xml";

        /// <summary>
        /// Animation names, not file paths, so none carries a root prefix. Jewel collect,
        /// jewel-multiplier collect and invincibility collect all share one name, so they play the
        /// same animation.
        /// </summary>
        public const String ANIMATION_NAME_JEWEL_COLLECT            = "particle_jewel";
        public const String ANIMATION_NAME_JEWEL_SPIN               = "jewel_spin";
        public const String ANIMATION_NAME_JEWEL_MULTI_COLLECT      = "jewel_multi_collect";
        public const String ANIMATION_NAME_JEWEL_MULTI_SPIN         = "jewel_multi_spin";
        public const String ANIMATION_NAME_JEWEL_MULTIPLIER_COLLECT = "particle_jewel";
        public const String ANIMATION_NAME_JEWEL_MULTIPLIER_SPIN    = "multiplier_spin";
        public const String ANIMATION_NAME_MYSTERY_POWERUP_COLLECT  = "particle_mystery";
        public const String ANIMATION_NAME_MYSTERY_POWERUP_SPIN     = "mystery_spin";
        public const String ANIMATION_NAME_BOOST_COLLECT            = "coconut_collect";
        public const String ANIMATION_NAME_BOOST_SPIN               = "coconut_spin";
        public const String ANIMATION_NAME_INVINCIBILITY_COLLECT    = "particle_jewel";
        public const String ANIMATION_NAME_INVINCIBILITY_SPIN       = "alien_spin";
        public const String ANIMATION_NAME_SURFBOARD_SPIN           = "surf_spin";
        public const String ANIMATION_NAME_SURFBOARD_COLLECT        = "surf_collect";
        public const String ANIMATION_NAME_TIKICUP_SPIN             = "cup_spin";
        public const String ANIMATION_NAME_TIKICUP_COLLECT          = "particle_cupToken";
        public const String ANIMATION_NAME_DYNAMITE_SPIN            = "dynamite_spin";
        public const String ANIMATION_NAME_DYNAMITE_COLLECT         = "dynamite_collect";
        
        /// <summary>
        /// Six slide image paths, numbered 1 to 6 in array order. The array is readonly, but its
        /// elements can still be reassigned.
        /// </summary>
        public static readonly String[] CINEMATIC_SLIDES = new String[] {
            BASE_ASSET_URI + @"/UI/Cinematic/slide_1.png",
            BASE_ASSET_URI + @"/UI/Cinematic/slide_2.png",
            BASE_ASSET_URI + @"/UI/Cinematic/slide_3.png",
            BASE_ASSET_URI + @"/UI/Cinematic/slide_4.png",
            BASE_ASSET_URI + @"/UI/Cinematic/slide_5.png",
            BASE_ASSET_URI + @"/UI/Cinematic/slide_6.png"
        };
        
        /// <summary>
        /// Font file loaded from the asset root.
        /// </summary>
        public const String FONT_WALIBI_HOLLAND = BASE_ASSET_URI + "font/walibi-holland.ttf";
        
        /// <summary>
        /// Private version number that is built into the user state file name.
        /// </summary>
        private const UInt32 LOCAL_USER_STATE_VERSION = 3;
        /// <summary>
        /// This is static readonly, not const, because it concatenates a uint and
        /// AppManager.USER_ID, which is not a constant expression. It is evaluated once, when
        /// AssetPath's static fields are first initialized. For a USER_ID of u it yields
        /// /Documents/userState_v3_u.xml. Changing the version therefore points at a different
        /// file, and state saved under another version is not read through this path.
        /// </summary>
        public static readonly String LOCAL_USER_STATE = BASE_LOCAL_DATA_URI + "userState_v" + 
                LOCAL_USER_STATE_VERSION + "_" + AppManager.USER_ID + ".xml";
        
        
        
        /// <summary>
        /// The three music tracks are mp3 files; all sound effects below are wav files in the same
        /// audio folder.
        /// </summary>
        public const String MUSIC_UI             = BASE_ASSET_URI + @"audio/TTMUSUI.mp3";
        public const String MUSIC_GAME           = BASE_ASSET_URI + @"audio/TTMUSBG.mp3";
        public const String MUSIC_TIKI_CUPS      = BASE_ASSET_URI + @"audio/TTMUSCUP.mp3";
        
        /// <summary>
        /// Button sounds. The first two are also grouped in SFX_GLOBAL.
        /// </summary>
        public const String SFX_GENERAL_BTN         = BASE_ASSET_URI + @"audio/TTBTN1.wav";
        public const String SFX_GENERAL_SPECIAL_BTN = BASE_ASSET_URI + @"audio/TTBTN2.wav";
        public const String SFX_SETTINGS_BTN        = BASE_ASSET_URI + @"audio/TTBTN3.wav";
        
        /// <summary>
        /// Purchase sounds, one per kind of item bought.
        /// </summary>
        public const String SFX_JEWEL_PURCHASE      = BASE_ASSET_URI + @"audio/TTBTN4.wav";
        public const String SFX_MASK_PURCHASE       = BASE_ASSET_URI + @"audio/TTBTN5.wav";
        public const String SFX_OUTFIT_PURCHASE     = BASE_ASSET_URI + @"audio/TTBTN6.wav";
        
        /// <summary>
        /// Three reward outcomes for the cups screen, from big reward to no reward.
        /// </summary>
        public const String SFX_TIKICUPS_BIG_REWARD   = BASE_ASSET_URI + @"audio/TTCUP1.wav";
        public const String SFX_TIKICUPS_SMALL_REWARD = BASE_ASSET_URI + @"audio/TTCUP2.wav";
        public const String SFX_TIKICUPS_NO_REWARD    = BASE_ASSET_URI + @"audio/TTCUP3.wav";
        
        public const String SFX_REWARD_DAILY   = BASE_ASSET_URI + @"audio/TTDAILY.wav";
        public const String SFX_REWARD_WEEKLY  = BASE_ASSET_URI + @"audio/TTWEEK.wav";
        public const String SFX_ACHIEVEMENT_EARNED = BASE_ASSET_URI + @"audio/TTACHV.wav";
        
        /// <summary>
        /// Activation and effect sounds for the two event types.
        /// </summary>
        public const String SFX_GAME_HOG_ACTIVATE   = BASE_ASSET_URI + @"audio/TTHGOD.wav";
        public const String SFX_GAME_HOG_BLAST      = BASE_ASSET_URI + @"audio/TTHGOD2.wav";
        public const String SFX_GAME_UFO_ACTIVATE   = BASE_ASSET_URI + @"audio/TTUFO.wav";
        public const String SFX_GAME_UFO_BEAM       = BASE_ASSET_URI + @"audio/TTUFOF.wav";
        
        /// <summary>
        /// Player sounds during a run: the fall, three ground-impact strengths, power-up
        /// activations, and the screen-shake rumble.
        /// </summary>
        public const String SFX_GAME_PLAYER_FALL                = BASE_ASSET_URI + @"audio/TTFALL.wav";
        public const String SFX_GAME_PLAYER_HIT_GROUND_LIGHT    = BASE_ASSET_URI + @"audio/TTGRND1.wav";
        public const String SFX_GAME_PLAYER_HIT_GROUND_MEDIUM   = BASE_ASSET_URI + @"audio/TTGRND2.wav";
        public const String SFX_GAME_PLAYER_HIT_GROUND_HEAVY    = BASE_ASSET_URI + @"audio/TTGRND3.wav";
        public const String SFX_GAME_PLAYER_DYNAMITE_ACTIVATE   = BASE_ASSET_URI + @"audio/TTDYNA.wav";
        public const String SFX_GAME_PLAYER_SURFBOARD_ACTIVE    = BASE_ASSET_URI + @"audio/TTSURF.wav";
        public const String SFX_GAME_PLAYER_INVINCIBILITY_ACTIVE    = BASE_ASSET_URI + @"audio/TTINVIS.wav";
        public const String SFX_GAME_PLAYER_SPEED_BOOST_ACTIVATE    = BASE_ASSET_URI + @"audio/TTSPEED.wav";
        public const String SFX_GAME_JEWEL_MULTIPLIER_ACTIVE        = BASE_ASSET_URI + @"audio/TTJWL.wav";
        public const String SFX_GAME_EXTRA_LIVES_ACTIVATE           = BASE_ASSET_URI + @"audio/TTLIFE.wav";
        public const String SFX_GAME_SCREEN_SHAKE_RUMBLE            = BASE_ASSET_URI + @"audio/TTRUMBLE.wav";
        
        public const String SFX_GAME_TIKI_CUP_TOKEN_COLLECT = BASE_ASSET_URI + @"audio/TTPWRUP.wav";
        
        public const String SFX_GAME_HI_SCORE = BASE_ASSET_URI + @"audio/TTHISCORE.wav";
        
        public const String SFX_GAME_PLAYER_START_SCREAM = BASE_ASSET_URI + @"audio/TTSCRM1.wav";
        /// <summary>
        /// Two looping lava sounds for two proximity levels, plus the sound for being eaten.
        /// </summary>
        public const String SFX_GAME_LAVA_CLOSE_LOOP     = BASE_ASSET_URI + @"audio/TTFIRE1.wav";
        public const String SFX_GAME_LAVA_VERY_CLOSE_LOOP = BASE_ASSET_URI + @"audio/TTFIRE2.wav";
        public const String SFX_GAME_LAVA_EAT            = BASE_ASSET_URI + @"audio/TTFIRE3.wav";
        
        /// <summary>
        /// Two scream variants held in one array rather than as separate constants.
        /// </summary>
        public static readonly String[] SFX_GAME_PLAYER_LAVA_CLOSE_SCREAMS = new String[] {
            BASE_ASSET_URI + @"audio/TTSCRM2.wav",
            BASE_ASSET_URI + @"audio/TTSCRM3.wav"
        };
        
        /// <summary>
        /// Five jewel-collect variants, numbered 1 to 5 in array order.
        /// </summary>
        public static readonly String[] SFX_GAME_JEWEL_COLLECT = new String[] {
            BASE_ASSET_URI + @"audio/TTGEM1.wav",
            BASE_ASSET_URI + @"audio/TTGEM2.wav",
            BASE_ASSET_URI + @"audio/TTGEM3.wav",
            BASE_ASSET_URI + @"audio/TTGEM4.wav",
            BASE_ASSET_URI + @"audio/TTGEM5.wav"
        };
        
        public const String SFX_GAME_PLAYER_SLIDE_ACTIVE = BASE_ASSET_URI + @"audio/TTSLIDE.wav";
        public const String SFX_GAME_PLAYER_GLIDE_ACTIVE = BASE_ASSET_URI + @"audio/TTGLIDE.wav";
        
        /// <summary>
        /// Two footstep variants. GameConstants.PLAYER_FOOT_STEP_TIME is a separate 0.25 value
        /// defined alongside these.
        /// </summary>
        public static readonly String[] SFX_GAME_PLAYER_STEPS = new String[] {
            BASE_ASSET_URI + @"audio/TTRUN1.wav",
            BASE_ASSET_URI + @"audio/TTRUN2.wav"
        };
        
        /// <summary>
        /// One-shot player and beast sounds, one file each.
        /// </summary>
        public const String SFX_GAME_PLAYER_FACE_PLANT  = BASE_ASSET_URI + @"audio/TTFACE.wav";
        public const String SFX_GAME_PLAYER_CLOTHES_LINE= BASE_ASSET_URI + @"audio/TTCLINE.wav";
        public const String SFX_GAME_PLAYER_TUMBLE      = BASE_ASSET_URI + @"audio/TTTMBL.wav";
        public const String SFX_GAME_PLAYER_BURN_BUTT   = BASE_ASSET_URI + @"audio/TTBUTT.wav";
        public const String SFX_GAME_PLAYER_BURN        = BASE_ASSET_URI + @"audio/TTBURN.wav";
        public const String SFX_GAME_PLAYER_DEATH       = BASE_ASSET_URI + @"audio/TTPIT.wav";
        public const String SFX_GAME_PLAYER_SPEAR       = BASE_ASSET_URI + @"audio/TTSPEAR.wav";
        public const String SFX_GAME_PLAYER_SPIKE       = BASE_ASSET_URI + @"audio/TTSPIKE.wav";
        public const String SFX_GAME_BEAST_BOAR         = BASE_ASSET_URI + @"audio/TTBOAR.wav";
        public const String SFX_GAME_BEAST_PLANT        = BASE_ASSET_URI + @"audio/TTPLANT.wav";
        public const String SFX_GAME_BEAST_PANTHER      = BASE_ASSET_URI + @"audio/TTPANTHR.wav";
        public const String SFX_GAME_BEAST_SNAKE        = BASE_ASSET_URI + @"audio/TTSNAKE.wav";

        /// <summary>
        /// Texture files derived from the manifests by replacing ".xml" with ".png". For example,
        /// sprites/lava.xml becomes sprites/lava.png, so each atlas image must sit beside its
        /// manifest under the same base name. The hi-res atlas keeps full 32-bit Rgba. The others
        /// use Rgba4444, with 4 bits per channel, which takes half the memory but has coarser
        /// colour.
        /// </summary>
        public static readonly Tuple<String, PixelFormat>[] GAME_TEXTURES = new Tuple<string,PixelFormat>[] {
            new Tuple<String, PixelFormat>(ENVIRONMENT_HIRES_MANIFEST.Replace(".xml", ".png"),   PixelFormat.Rgba),
            new Tuple<String, PixelFormat>(ENVIRONMENT_BASE_MANIFEST.Replace(".xml", ".png"),    PixelFormat.Rgba4444),
            new Tuple<String, PixelFormat>(ENVIRONMENT_DECAL_MANIFEST_0.Replace(".xml", ".png"), PixelFormat.Rgba4444),
            new Tuple<String, PixelFormat>(ENVIRONMENT_DECAL_MANIFEST_1.Replace(".xml", ".png"), PixelFormat.Rgba4444),
            new Tuple<String, PixelFormat>(LAVA_ANIMATION_MANIFEST.Replace(".xml", ".png"),      PixelFormat.Rgba4444),
            new Tuple<String, PixelFormat>(ENVIRONMENT_BEAST_MANIFEST.Replace(".xml", ".png"),   PixelFormat.Rgba4444),
        };
        
        /// <summary>
        /// Only the general and special button sounds are grouped here.
        /// </summary>
        public static readonly String[] SFX_GLOBAL = {
            SFX_GENERAL_BTN, SFX_GENERAL_SPECIAL_BTN
        };
    }
}
