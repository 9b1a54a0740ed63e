/*
 * Caches parsed sprite atlases in two process-wide maps: one from manifest path to atlas, and one
 * from each sprite name to the atlas that holds it. AddAtlas with a base asset path loads and
 * parses the manifest XML only the first time that path is seen, and later calls return the cached
 * atlas. The getters use the dictionary indexer, so an unknown path or sprite name throws.
 */
using System.Xml.Linq;
using System.Collections.Concurrent;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{
	public static class SpriteAtlasManager
	{
		static ConcurrentDictionary<string, SpriteAtlasVO> atlasPathToAtlasLookup;
		static ConcurrentDictionary<string, SpriteAtlasVO> spriteNameToAtlasLookup;

		static SpriteAtlasManager()
		{
			atlasPathToAtlasLookup = new ConcurrentDictionary<string, SpriteAtlasVO>();
			spriteNameToAtlasLookup = new ConcurrentDictionary<string, SpriteAtlasVO>();
		}

		public static bool HasAtlas(string manifestPath)
		{
			return atlasPathToAtlasLookup.ContainsKey(manifestPath);
		}

		public static SpriteAtlasVO GetSpriteAtlasByManifestPath(string manifestPath)
		{
			return atlasPathToAtlasLookup[manifestPath];
		}

		public static SpriteAtlasVO AddAtlas(string manifestPath, string baseAssetPath)
		{
			if(atlasPathToAtlasLookup.ContainsKey(manifestPath))
				return atlasPathToAtlasLookup[manifestPath];
			
			XDocument xml = XDocument.Load(manifestPath);
			SpriteAtlasVO spriteAtlas = SpriteAtlasParser.ParseAtlas(xml, baseAssetPath);
			AddAtlas(manifestPath, spriteAtlas);
			return spriteAtlas;
		}
		
		public static void AddAtlas(string manifestPath, SpriteAtlasVO atlas)
		{
			// A repeated manifest path is logged and ignored, so the first atlas stays registered
			// and its sprite names are not remapped.
			if(atlasPathToAtlasLookup.ContainsKey(manifestPath))
			{
				System.Console.WriteLine("WARNING: Manifest already added to SpriteAtlasManager - " + manifestPath);
				return;
			}

			// TryAdd keeps the first atlas registered for a sprite name, so a name that appears in
			// two atlases resolves to the earlier one.
			foreach(string spriteName in atlas.SpriteLookup.Keys)
				spriteNameToAtlasLookup.TryAdd(spriteName, atlas);

			atlasPathToAtlasLookup.TryAdd(manifestPath, atlas);
		}

		public static SpriteAtlasVO GetAtlasBySpriteName(string spriteName)
		{
			return spriteNameToAtlasLookup[spriteName];
		}
	}
}
