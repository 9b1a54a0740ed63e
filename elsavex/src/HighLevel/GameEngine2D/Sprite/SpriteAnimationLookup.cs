/*
 * Keeps a process-wide registry of sprite animations keyed by each animation's own Name. The
 * registry can be filled from a single animation or from a dictionary's values; the dictionary
 * keys are ignored. Adding asserts that the name is new unless overwriting is allowed, and reading
 * asserts that the name exists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using elsavex.Util;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{
	public static class SpriteAnimationLookup
	{
		/// <summary>
		/// ConcurrentDictionary lets different threads read and add entries without corrupting the
		/// map.
		/// </summary>
		static ConcurrentDictionary<string, SpriteAnimationVO> lookup;

		static SpriteAnimationLookup()
		{
			lookup = new ConcurrentDictionary<string, SpriteAnimationVO>();
		}

		public static void AddAnimation(Dictionary<string, SpriteAnimationVO> animations)
		{
			AddAnimation(animations, false);
		}
		
		public static void AddAnimation(Dictionary<string, SpriteAnimationVO> animations, bool allowOverwrite)
		{
			foreach (SpriteAnimationVO vo in animations.Values)
				AddAnimation(vo, allowOverwrite);
		}
		
		public static void AddAnimation(SpriteAnimationVO animation)
		{
			AddAnimation(animation, false);
		}
		
		public static void AddAnimation(SpriteAnimationVO animation, bool allowOverwrite)
		{
			bool hasAnim = HasAnimation(animation.Name);
			Common.Assert(allowOverwrite || !hasAnim);

			// The update delegate ignores the old entry and stores the new animation, so an
			// allowed overwrite replaces it outright.
			lookup.AddOrUpdate(animation.Name, animation, (string key, SpriteAnimationVO oldAnim) => { return animation; });
		}

		public static bool HasAnimation(string name)
		{
			return lookup.ContainsKey(name);
		}

		public static SpriteAnimationVO GetAnimation(String name)
		{
			Common.Assert(HasAnimation(name), "Animation does not exist: " + name);
			// The dictionary indexer throws KeyNotFoundException for a name that is not
			// registered.
			return lookup[name];
		}
	}
        
}
