/*
 * Reads gameplay tuning from the GameplayConfig element of GameConfig.CoreConfig and builds the
 * value objects used by the camera, player, lava, level and touch input code. The static
 * constructor captures that element once, before any method runs. Each Get method then finds its
 * own child section and converts the text of named children with Convert, double.Parse or
 * XMLUtil.ParseVector2. No result is cached: every call builds a new object, and GetLevelConfig
 * also reloads and reparses every segment file from disk. A missing child element returns null
 * from Element, so the following .Value access throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using elsavex.Util;
using TikiTerror.Camera;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;
using elsavex.HighLevel.Input;
using TikiTerror.Level.Entity;
using TikiTerror.Level.Segment;
using TikiTerror.Level;
using TikiTerror.Player;
using TikiTerror.Lava;


namespace TikiTerror.Config {
    public static class GameplayConfigLookup {
        
        private static XElement xml;
        
        /// <summary>
        /// Runs once, before the first member access, so GameConfig.CoreConfig must already hold
        /// its data at that point. If that element is absent, xml stays null and every getter
        /// throws on its first Element call.
        /// </summary>
        static GameplayConfigLookup() {
            xml = GameConfig.CoreConfig.Element("GameplayConfig");
        }
        
        
        /// <summary>
        /// Reads the camera's edge buffer as a vector and four single floats. Convert.ToSingle
        /// parses with the current culture's number format.
        /// </summary>
        public static GameCameraConfigVO GetGameCameraConfig() {
            XElement d = xml.Element("GameCameraConfig");
            GameCameraConfigVO config = new GameCameraConfigVO();
            config.ContentEdgeBuffer        = XMLUtil.ParseVector2(d.Element("ContentEdgeBuffer"));
            config.ZoomEase                 = Convert.ToSingle(d.Element("ZoomEase").Value);
            config.MaxZoomIn                = Convert.ToSingle(d.Element("MaxZoomIn").Value);
            config.MaxZoomOut               = Convert.ToSingle(d.Element("MaxZoomOut").Value);
            config.TranslateEase            = Convert.ToSingle(d.Element("TranslateEase").Value);
            return config;
        }
        
        /// <summary>
        /// Copies each PlayerSpriteConfig child one-to-one into the value object. Scalars use
        /// Convert.ToSingle, and the five velocity, acceleration and distance pairs go through
        /// ParseVector2. No value is range-checked here.
        /// </summary>
        public static PlayerSpriteConfigVO GetPlayerSpriteConfig() {
            XElement d = xml.Element("PlayerSpriteConfig");
            PlayerSpriteConfigVO config = new PlayerSpriteConfigVO();
            config.GravityAccel             = Convert.ToSingle(d.Element("GravityAccel").Value);
            config.RunAccel                 = Convert.ToSingle(d.Element("RunAccel").Value);
            config.MaxVelocity              = XMLUtil.ParseVector2(d.Element("MaxVelocity"));
            config.MaxRunVelocity           = Convert.ToSingle(d.Element("MaxRunVelocity").Value);
            config.StartVelocity            = XMLUtil.ParseVector2(d.Element("StartVelocity"));
            config.MaxSpeedFriction         = Convert.ToSingle(d.Element("MaxSpeedFriction").Value);
            config.MaxRunVelocityAccel      = Convert.ToSingle(d.Element("MaxRunVelocityAccel").Value);
            config.JumpVelocity             = Convert.ToSingle(d.Element("JumpVelocity").Value);
            config.JumpRiseMaxTime          = Convert.ToSingle(d.Element("JumpRiseMaxTime").Value);
            config.JumpHangMaxTime          = Convert.ToSingle(d.Element("JumpHangMaxTime").Value);
            config.GlideFallVelocity        = Convert.ToSingle(d.Element("GlideFallVelocity").Value);
            config.GlideDragFactor          = Convert.ToSingle(d.Element("GlideDragFactor").Value);
            config.MinSlideDistance         = Convert.ToSingle(d.Element("MinSlideDistance").Value);
            config.TripAndFallTime          = Convert.ToSingle(d.Element("TripAndFallTime").Value);
            config.TripAndFallAccel         = Convert.ToSingle(d.Element("TripAndFallAccel").Value);
            config.SpeedBoostTime           = Convert.ToSingle(d.Element("SpeedBoostTime").Value);
            config.SpeedBoostMultiplier     = Convert.ToSingle(d.Element("SpeedBoostMultiplier").Value);
            config.InvincibleTime           = Convert.ToSingle(d.Element("InvincibleTime").Value);
            config.RespawnInvincibleTime    = Convert.ToSingle(d.Element("RespawnInvincibleTime").Value);
            config.SurfPowerupTime          = Convert.ToSingle(d.Element("SurfPowerupTime").Value);
            config.SurfBoostMultiplier      = Convert.ToSingle(d.Element("SurfBoostMultiplier").Value);
            config.SurfHeight               = Convert.ToSingle(d.Element("SurfHeight").Value);
            config.DynamiteLaunchTime       = Convert.ToSingle(d.Element("DynamiteLaunchTime").Value);
            config.DynamiteLaunchAccel      = XMLUtil.ParseVector2(d.Element("DynamiteLaunchAccel"));
            config.HandOfGodLaunchTime      = Convert.ToSingle(d.Element("HandOfGodLaunchTime").Value);
            config.HandOfGodLaunchAccel     = XMLUtil.ParseVector2(d.Element("HandOfGodLaunchAccel"));
            config.UfoCarryTime             = Convert.ToSingle(d.Element("UfoCarryTime").Value);
            config.UfoCarryDistance         = XMLUtil.ParseVector2(d.Element("UfoCarryDistance"));
            config.JewelMultiplyMultiplier  = Convert.ToSingle(d.Element("JewelMultiplyMultiplier").Value);
            config.JewelMultiplyTime        = Convert.ToSingle(d.Element("JewelMultiplyTime").Value);
            return config;
        }
        
        /// <summary>
        /// Six scalar lava settings, each read as a float with no validation.
        /// </summary>
        public static LavaConfigVO GetLavaConfig() {
            XElement d = xml.Element("LavaConfig");
            LavaConfigVO config = new LavaConfigVO();
            config.StartVelocityX           = Convert.ToSingle(d.Element("StartVelocityX").Value);
            config.AccelX                   = Convert.ToSingle(d.Element("AccelX").Value);
            config.StartFollowTime          = Convert.ToSingle(d.Element("StartFollowTime").Value);
            config.RespawnStartDelay        = Convert.ToSingle(d.Element("RespawnStartDelay").Value);
            config.OpenMouthDistance        = Convert.ToSingle(d.Element("OpenMouthDistance").Value);
            config.WarnDistance             = Convert.ToSingle(d.Element("WarnDistance").Value);
            return config;
        }
        
        /// <summary>
        /// Builds the level description from LevelConfig. Regular and tutorial segments are
        /// collected separately, each with its own path attribute. The start and safe segments are
        /// loaded directly from file names held in attributes of LevelPieces. Because they bypass
        /// the segment cache, a file that is also listed as a piece is parsed twice into two
        /// separate objects.
        /// </summary>
        public static LevelVO GetLevelConfig() {
            XElement d  = xml.Element("LevelConfig");
            XElement levelPieces = d.Element("LevelPieces");
            
            LevelVO config      = new LevelVO();
            config.Segments     = collectLevelSegments(levelPieces);
            config.TutorialSegments = collectLevelSegments(d.Element("TutorialPieces"));
            // The asset root, the path attribute and the file name are joined with no separator
            // added. For example, path levels/ and segment start.xml give
            // /Application/assets/levels/start.xml, so the attribute must end in a slash.
            config.StartSegment = loadAndParseSegment("/Application/assets/" + levelPieces.Attribute("path").Value + levelPieces.Attribute("startSegment").Value);
            config.SafeSegment  = loadAndParseSegment("/Application/assets/" + levelPieces.Attribute("path").Value + levelPieces.Attribute("safeSegment").Value);
            
            config.EntitySpawnOdds = collectEntitySpawnOdds(d.Element("EntitySpawnOdds").Elements());
            
            // Only the regular segment list is required to be non-empty. The tutorial list may be
            // empty.
            Common.Assert(config.Segments.Count > 0);
            return config;
        }
        
        /// <summary>
        /// Returns one entry per LevelPiece element, in document order, with repeats kept. A
        /// dictionary keyed on the element text makes each distinct file load once per call. For
        /// pieces A, B, A, the files are read twice and the list is [A, B, A], where both A entries
        /// are the same instance. The cache lives only for this call, so regular and tutorial
        /// pieces never share parsed objects.
        /// </summary>
        private static List<LevelSegmentVO> collectLevelSegments(XElement levelSegmentContainer) {
            String segmentDir   = "/Application/assets/" + levelSegmentContainer.Attribute("path").Value;
            Dictionary<String, LevelSegmentVO> segCache     = new Dictionary<string,LevelSegmentVO>();
            List<LevelSegmentVO> segments                   = new List<LevelSegmentVO>();
            levelSegmentContainer.Elements("LevelPiece").ToList().ForEach(el => {
                if(!segCache.ContainsKey(el.Value)) {
                    segCache.Add(el.Value, loadAndParseSegment(segmentDir + el.Value));
                }
                segments.Add(segCache[el.Value]);
            });
            return segments;
        }
        
        /// <summary>
        /// XDocument.Load reads the file synchronously from disk, and LevelSegmentParser turns it
        /// into a segment.
        /// </summary>
        private static LevelSegmentVO loadAndParseSegment(String path) {
            XDocument doc = XDocument.Load(path);
            return LevelSegmentParser.ParseSegment(doc);
        }
        
        /// <summary>
        /// Each child element's local name must exactly match a LevelEntityType member, because
        /// Enum.Parse is case-sensitive here and throws ArgumentException otherwise. The same type
        /// listed twice throws on Dictionary.Add. Odds are clamped to 0–1, so 1.5 is stored as 1
        /// and -0.2 as 0. Types that are not listed are absent, which LevelVO treats as odds of 1.
        /// </summary>
        private static Dictionary<LevelEntityType, float> collectEntitySpawnOdds(IEnumerable<XElement> oddsXml) {
            Dictionary<LevelEntityType, float> odds = new Dictionary<LevelEntityType, float>();
            Type entityType = typeof(LevelEntityType);
            foreach(var el in oddsXml) {
                odds.Add((LevelEntityType) Enum.Parse(entityType, el.Name.LocalName), 
                         FMath.Clamp(Convert.ToSingle(el.Attribute("odds").Value), 0f, 1f));
            }
            return odds;
        }
        
        public static TouchManagerConfigVO GetTouchManagerConfig() {
            XElement d = xml.Element("TouchManagerConfig");
            float degreesToRadians = (float) System.Math.PI / 180f;
            TouchManagerConfigVO c  = new TouchManagerConfigVO();
            // Distances are stored squared and truncated to int. A distance of 12.5 becomes
            // 156.25, stored as 156.
            c.SwipeVerticalMinimumDistanceSq    = (int) System.Math.Pow(double.Parse(d.Element("SwipeVerticalMinimumDistance").Value), 2);
            c.SwipeHorizontalMinimumDistanceSq  = (int) System.Math.Pow(double.Parse(d.Element("SwipeHorizontalMinimumDistance").Value), 2);
            // Degrees must be whole numbers, since Convert.ToInt32 rejects decimal text. The value
            // is converted to radians and then halved. For example, 60 becomes about 1.047
            // radians, and 0.5236 is stored.
            c.SwipeVerticalAngleThresholdRadians    = (Convert.ToInt32(d.Element("SwipeVerticalAngleThresholdDegrees").Value) * degreesToRadians) * 0.5f;
            c.SwipeHorizontalAngleThresholdRadians  = (Convert.ToInt32(d.Element("SwipeHorizontalAngleThresholdDegrees").Value) * degreesToRadians) * 0.5f;
            c.SwipeInitiateMinimumDistanceSq    = (int) System.Math.Pow(double.Parse(d.Element("SwipeInitiateMinimumDistance").Value), 2);
            c.TapDetectionDelayMilliseconds     = Convert.ToInt32(d.Element("TapDetectionDelayMilliseconds").Value);
            return c;
        }
        
        /// <summary>
        /// A whole number of milliseconds read directly under GameplayConfig, not inside a
        /// subsection.
        /// </summary>
        public static int GetInputThreshold() {
            return Convert.ToInt32(xml.Element("InputThresholdMilliseconds").Value);
        }
    }
}
