/*
 * Turns a level segment XML document into a LevelSegmentVO: the size in tiles from the pixel size
 * and the tileset's tile size, a terrain map from cell to tileset tile, and three entity layers.
 * Tile and entity y values are flipped from the file's order. A duplicate terrain cell, or an
 * unknown entity or lesson name, throws.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

using elsavex.HighLevel.GameEngine2D.Util;
using elsavex.Util;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using TikiTerror.Config;
using TikiTerror.Level.Tile;
using TikiTerror.Level.Entity;
using TikiTerror.Level.Entity.Tutorial;

namespace TikiTerror.Level.Segment {

	public static class LevelSegmentParser {
		
		public static LevelSegmentVO ParseSegment(XDocument xml) {
			XElement levelElement = xml.Element("level");
			
			//terrain
			string tilesetName = levelElement.Element("Terrain").Attribute ("tileset").Value;
			TilesetDescriptorVO tilesetDescriptor = AssetMappingLookup.GetTilesetDescriptorByName (tilesetName);
			Vector2 pixelSize = new Vector2(float.Parse(levelElement.Attribute("width").Value),
				float.Parse(levelElement.Attribute ("height").Value));

			// Size is in tiles, e.g. 640×480 pixels with 32×32 tiles gives 20×15.
			LevelSegmentVO vo = new LevelSegmentVO {
				Size = pixelSize / tilesetDescriptor.TileSize,
				TerrainTileLookup = new Dictionary<Vector2i, Vector2i>(),
				TilesetName = tilesetName
			};
			
			// collect terrain
			levelElement.Element("Terrain").Elements("tile").ToList().ForEach(el => {
				// Cell y becomes Size.Y - 1 - y and tile ty becomes TileCount.Y - 1 - ty; with
				// Size.Y 15, y 0 maps to row 14. A repeated cell makes Add throw.
				vo.TerrainTileLookup.Add(
					new Vector2i((int)el.Attribute("x"), 
						(int)vo.Size.Y - 1 - (int)el.Attribute("y")),
					new Vector2i((int)el.Attribute("tx"),
						tilesetDescriptor.TileCount.Y - 1 - (int)el.Attribute("ty"))
				);
			});
			
			// collect entities
			vo.ForegroundEntities = collectEntities(levelElement.Element ("FgEntities"), pixelSize).ToList ();
			// ToList forces the lazy Select in collectEntities, so entity parse errors surface
			// during ParseSegment.
			vo.TerrainEntities = collectEntities(levelElement.Element ("TerrainEntities"), pixelSize).ToList ();
			vo.BackgroundEntities = collectEntities(levelElement.Element ("BgEntities"), pixelSize).ToList ();
			
			return vo;
		}
		
		private static IEnumerable<LevelEntityVO> collectEntities(XElement entityLayerXml, Vector2 pixelSize)
		{
			// A missing or empty layer element yields an empty list.
			if (entityLayerXml == null || !entityLayerXml.HasElements)
			{
				return Enumerable.Empty<LevelEntityVO> ();
			}
			
			return entityLayerXml.Elements ().Select (entity =>
				parseEntity(entity, pixelSize));
		}
		
		//note: entities are baked with their y-indices flipped, we have to unflip them for game-code
		private static LevelEntityVO parseEntity(XElement entityXml, Vector2 pixelSize)
		{
			LevelEntityVO vo;
			
			// The element's own name names the entity type.
			LevelEntityType type = (LevelEntityType)Enum.Parse(typeof(LevelEntityType), entityXml.Name.ToString());
			
			switch (type)
			{
				case LevelEntityType.TutorialTrigger:
					vo = new TutorialTriggerLevelEntityVO () {
							Lesson = (TutorialLesson)Enum.Parse(typeof(TutorialLesson), entityXml.Attribute("TargetLesson").Value)
					};
					break;
				
				default:
					vo = new LevelEntityVO();
					break;
			}
			
			vo.Type = type;
			vo.Angle = entityXml.getAttributeOrDefault<float>("angle", 0);
			// Entity y is flipped against the pixel height rather than the tile count, e.g. height
			// 480 and y 100 give 380.
			vo.Position = new Vector2 (float.Parse (entityXml.Attribute ("x").Value), pixelSize.Y - float.Parse (entityXml.Attribute ("y").Value));
			return vo;	
		}
	}
}
