/*
 * Answers lookups for tileset, entity, store-item and jewel-pack descriptors by reading one
 * asset-mapping XML document, loaded once when the class is first used. Each public Get method
 * first checks a static dictionary and, on a miss, calls its private parse method. That method
 * takes the first matching element via First(), builds a value object and prefixes relative paths
 * with the assets root. A lookup with no matching element throws from First() and caches nothing.
 * Jewel packs are parsed on every call and never cached. ClearDescriptorCache empties the three
 * caches but keeps the loaded document, so later calls re-parse from it.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.Util;
using elsavex.HighLevel.GameEngine2D.Util;

using TikiTerror.Level.Tile;
using TikiTerror.Level.Entity;
using TikiTerror.Level.Entity.Sprite;
using TikiTerror.Level.Entity.Tutorial;
using TikiTerror.Store;

namespace TikiTerror.Config
{
	public class AssetMappingLookup
	{
		/// <summary>
		/// Loaded in the static initializer, so a missing or malformed file makes the first use of
		/// any member of this class fail.
		/// </summary>
		private static XDocument xml = XDocument.Load ("/Application/assets/config/AssetMapping.xml");
		private static Dictionary<string, TilesetDescriptorVO> tilesetDescriptorCache = new Dictionary<string, TilesetDescriptorVO> ();
		private static Dictionary<LevelEntityType, EntityDescriptorVO> entityDescriptorCache = new Dictionary<LevelEntityType, EntityDescriptorVO> ();
		/// <summary>
		/// Two-level cache: the outer key is the store category and the inner key is the item id
		/// within that category, because ids are only looked up inside a category.
		/// </summary>
		private static Dictionary<StoreCategory, Dictionary<uint, StoreItemDescriptorVO>> storeItemDescriptorCache = new Dictionary<StoreCategory, Dictionary<uint, StoreItemDescriptorVO>> ();
		
		public static TilesetDescriptorVO GetTilesetDescriptorByName(string name)
		{
			if (tilesetDescriptorCache.ContainsKey (name))
			{
				return tilesetDescriptorCache [name];
			}
			TilesetDescriptorVO descriptor = parseTilesetDescriptorByName(name);
			// Add runs only after a successful parse, so a lookup that threw is simply retried on
			// the next call.
			tilesetDescriptorCache.Add (name, descriptor);
			return descriptor;
		}
		
		private static TilesetDescriptorVO parseTilesetDescriptorByName(string name)
		{
			// Matches on the TilesetName attribute; if several TilesetMap elements share a name,
			// only the first one is used.
			XElement descriptorXml = xml.Root.Element ("LevelSegmentTilesets")
										.Elements("TilesetMap")
											.Where (el => (string)el.Attribute ("TilesetName") == name)
												.First ();
			return new TilesetDescriptorVO () {
				TileSize = descriptorXml.Element ("TileSize").ParseVector2 (),
				TileCount = descriptorXml.Element ("TileCount").ParseVector2 ().ToVector2i (),
				TileSheetPath = "/Application/assets/" + descriptorXml.Attribute ("TilesetPath").Value,
				TileDataPath = "/Application/assets/" + descriptorXml.Element ("TileData").Attribute ("Path").Value,
			};
		}
		
		public static EntityDescriptorVO GetEntityDescriptorByType(LevelEntityType type)
		{
			if (entityDescriptorCache.ContainsKey (type))
			{
				return entityDescriptorCache [type];
			}
			EntityDescriptorVO entityDescriptorVO = parseEntityDescriptorByType(type);
			entityDescriptorCache.Add (type, entityDescriptorVO);
			return entityDescriptorVO;
		}
		
		private static EntityDescriptorVO parseEntityDescriptorByType(LevelEntityType type)
		{
			// The enum member name must equal the EntityType attribute exactly, since the
			// comparison is an ordinal string match.
			string typeString = type.ToString();
			XElement entityDescriptorElement = xml.Root.Element("LevelSegmentEntities")
										.Elements ("EntityMap")
											.Where (el => el.Attribute ("EntityType").Value == typeString)
												.First ();
			EntityDescriptorVO vo = new EntityDescriptorVO ();
			// Boolean.Parse throws unless the attribute reads true or false (case ignored), so
			// every EntityMap needs an IsCollidable attribute.
			vo.IsCollidableByDefault = Boolean.Parse (entityDescriptorElement.Attribute ("IsCollidable").Value);
			// One EntitySpriteVO per Sprite child, with 0 passed as the default offset; with no
			// Sprite children the array is empty and HasSprite reports false.
			vo.Sprites = entityDescriptorElement.Elements("Sprite").Select (el =>
				new EntitySpriteVO() {
					SpriteName = el.Value,
					Offset = new Vector2(el.getAttributeOrDefault<float>("offsetX", 0), el.getAttributeOrDefault<float>("offsetY", 0)),
				}).ToArray ();

			return vo;
		}
		
		public static StoreItemDescriptorVO GetStoreItemDescriptorById(StoreCategory category, uint id)
		{
			Dictionary<uint, StoreItemDescriptorVO> descriptorCache;
			// A category's inner dictionary is created on its first request and is kept even if
			// the parse below then throws.
			if (storeItemDescriptorCache.ContainsKey (category))
			{
				descriptorCache = storeItemDescriptorCache [category];
			}
			else
			{
				descriptorCache = new Dictionary<uint, StoreItemDescriptorVO> ();
				storeItemDescriptorCache.Add (category, descriptorCache);
			}
				
			StoreItemDescriptorVO descriptor;
			if (descriptorCache.ContainsKey (id))
			{
				descriptor = descriptorCache [id];
			}
			else
			{
				descriptor = parseStoreItemDescriptorById(category, id);
				descriptorCache.Add (id, descriptor);
			}
			
			return descriptor;
		}
		
		private static StoreItemDescriptorVO parseStoreItemDescriptorById(StoreCategory category, uint id)
		{
			string idString = id.ToString ();
			// The category's enum name selects the child element under StoreItems; if that element
			// is missing, Element returns null and the chained Elements call throws.
			string categoryString = Enum.GetName(typeof(StoreCategory), category);
			XElement storeItemDescriptorElement = xml.Root.Element("StoreItems")
										.Element (categoryString)
											.Elements ("StoreItemMap")
												.Where (el => el.Attribute ("id").Value == idString)
													.First ();
			StoreItemDescriptorVO vo = new StoreItemDescriptorVO ();
			vo.ID = id;
			vo.StoreImgPath = "/Application/assets/" + storeItemDescriptorElement.Element ("StoreImgPath").Value;
			// InGameAssetPath is optional; when it is absent the field keeps its default value.
			if (storeItemDescriptorElement.Element ("InGameAssetPath") != null)
			{
				vo.InGameAssetPath = "/Application/assets/" + storeItemDescriptorElement.Element ("InGameAssetPath").Value;
			}
			return vo;
		}
		
		public static JewelPackDescriptorVO GetJewelPackDescriptorById(uint id)
		{
			string idString = id.ToString ();

			XElement jewelPackDescriptorElement = xml.Root.Element("JewelStoreItems")
										.Element ("JewelPacks")
											.Elements ("JewelPackItemMap")
												.Where (el => el.Attribute ("id").Value == idString)
													.First ();
					
			JewelPackDescriptorVO vo = new JewelPackDescriptorVO ();
			vo.ID = id;
			vo.StoreImgPath = "/Application/assets/" + jewelPackDescriptorElement.Element ("StoreImgPath").Value;

			return vo;
		}
		
		public static void ClearDescriptorCache()
		{
			tilesetDescriptorCache.Clear ();
			entityDescriptorCache.Clear ();
			storeItemDescriptorCache.Clear ();
		}
	}
}
