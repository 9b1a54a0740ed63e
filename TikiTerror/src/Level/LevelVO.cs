/*
 * Holds one parsed level set: the start and safe segments, regular and tutorial segment lists, and
 * per-entity spawn odds. An entity type without listed odds always spawns.
 */
using System.Collections.Generic;
using TikiTerror.Level.Segment;
using TikiTerror.Level.Entity;

namespace TikiTerror.Level {
    public class LevelVO {
        
        public LevelSegmentVO StartSegment;
        public LevelSegmentVO SafeSegment;
        public List<LevelSegmentVO> Segments;
        public List<LevelSegmentVO> TutorialSegments;
        
        public Dictionary<LevelEntityType, float> EntitySpawnOdds;
        
        /// <summary>
        /// Every field stays null until it is filled. Calling spawn lookups before EntitySpawnOdds
        /// is set throws.
        /// </summary>
        public LevelVO() {
            
        }
        
        public float GetEntitySpawnOdds(LevelEntityType type) {
            return EntitySpawnOdds.ContainsKey(type) ? EntitySpawnOdds[type] : 1;
        }
        
        public bool ShouldSpawnEntity(LevelEntityType type) {
            float odds = GetEntitySpawnOdds(type);
            // Odds of exactly 1 return true without drawing a random number. Otherwise NextDouble,
            // which lies in [0, 1), is compared with the odds. So 0 never spawns, and 0.25 spawns
            // on roughly a quarter of calls.
            return odds == 1 || (float) elsavex.Util.RandUtil.Rand.NextDouble() < odds;
        }
    }
}
