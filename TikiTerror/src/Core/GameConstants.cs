/*
 * Fixed tuning numbers shared across the game. They cover frame timing, the terrain and collision
 * grid, player movement tolerances, trigger sizes, UI and cinematic timings, and cloud drift. The
 * static constructor checks that the render buffer factor never exceeds the data buffer factor in
 * either axis.
 */
using System.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;

namespace TikiTerror.Core {
    public class GameConstants {
        /// <summary>
        /// About 0.0167 seconds, which is one frame at 60 per second. The 0.125 maximum equals 7.5
        /// of those frames.
        /// </summary>
        public const float TARGET_FRAME_TIME                = 1f / 60f;
        public const float MAX_FRAME_TIME                   = 0.125f;
        
        public const float TERRAIN_TILE_SIZE                = 64;
        public const float COLLISION_CELL_SIZE              = 8;
        /// <summary>
        /// 64 / 8 = 8 collision cells along each axis of a terrain tile, so one tile covers 64
        /// cells. CELLS_IN_TILE repeats this per-axis count.
        /// </summary>
        public const int   COL_CELLS_PER_TERRAIN_TILE_AXIS  = (int) (TERRAIN_TILE_SIZE / COLLISION_CELL_SIZE);
        public const int   TILE_SIZE                        = (int) TERRAIN_TILE_SIZE;
        public const int   CELLS_IN_TILE                    = COL_CELLS_PER_TERRAIN_TILE_AXIS;
        
        public const float MAX_RAMP_SLOPE                   = 1.75f;
        public const float MAX_PLAYER_HEIGHT_JUMP_TOLERANCE = 30f;
        /// <summary>
        /// Tied to the tile size, so it changes whenever TERRAIN_TILE_SIZE changes.
        /// </summary>
        public const float MAX_PLAYER_TUNNEL_HEIGHT_TOLERANCE  = TERRAIN_TILE_SIZE;

        public const float PLAYER_FOOT_STEP_TIME            = 0.25f;
        public const float PLAYER_INVINCIBILITY_ALPHA       = 0.4f;
        public const float MAX_WALL_TRIP_HEIGHT             = 96f;
        public const int SLOPE_CHANGE_BUFFER_FRAMES         = 4;
        public const float PLAYER_CAMERA_OFFSET             = 0.35f;
        public const int VOLCANO_ROCK_COUNT                 = 3;
        
        public const float POST_DEATH_DELAY                 = 2;
        
        public const float POWERUP_COOLDOWN_TIME            = 10;
        public const uint PIXELS_PER_METER                  = 20;
        
        /// <summary>
        /// Both factors are per-axis. The static check below requires each render component to be
        /// no larger than the matching data component.
        /// </summary>
        public static readonly Vector2 RENDER_BUFFER_FACTOR = new Vector2(0, 0);
        public static readonly Vector2 DATA_BUFFER_FACTOR    = new Vector2(2.1f, 0.1f);
        
        /// <summary>
        /// Triggers are MAX_WALL_TRIP_HEIGHT (96) wide and float.MaxValue tall, which leaves them
        /// effectively unbounded vertically.
        /// </summary>
        public static readonly Vector2 TRIGGER_TUTORIAL_SIZE    = new Vector2(MAX_WALL_TRIP_HEIGHT, float.MaxValue);
        public static readonly Vector2 TRIGGER_VOLCANO_ROCKS_SIZE = new Vector2(MAX_WALL_TRIP_HEIGHT, float.MaxValue);
        
        public const float ACHIEVEMENT_PANEL_SHOW_MILLISECONDS = 3000; // 3 seconds
        public const float ACHIEVEMENT_DIALOG_SHOW_MILLISECONDS = 3000; // 3 seconds
        
        public const int CLOUD_COUNT                = 3;
        public static readonly Vector2 CLOUD_VELOCITY_DELTA  = new Vector2(0.2f, 0);
        public static readonly Vector2 CLOUD_VELOCITY        = new Vector2(0.1f, 0);
        
        public const float CINEMATIC_TIME_PER_IMG   = 8000;     // 8 seconds
        
        public const float MUSIC_TRANSITION_TIME    = 1000;     // 1 second
        
        static GameConstants() {
            // Vector2.Max takes the larger value in each component. With (0, 0) and (2.1, 0.1) it
            // returns (2.1, 0.1), so the assert holds. Raising either render component above its
            // data counterpart fails it.
            Common.Assert(RENDER_BUFFER_FACTOR.Max(DATA_BUFFER_FACTOR) == DATA_BUFFER_FACTOR);
        }
        
        public GameConstants() {
            
        }
    }
}
