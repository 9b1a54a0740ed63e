using System.Xml.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Sce.PlayStation.Core;
using System;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{
	/// <summary>
	/// Groups atlas frames named "name_N" into animations. N is 1-based, and frames without a
	/// numeric suffix are ignored.
	/// </summary>
	public static class SpriteAnimationParser
	{
		public static Dictionary<string, SpriteAnimationVO> ParseAtlas(XDocument xml, string baseAssetPath)
		{
			return ParseAtlas(SpriteAtlasParser.ParseAtlas(xml, baseAssetPath));
		}
		
		public static Dictionary<string, SpriteAnimationVO> ParseAtlas(SpriteAtlasVO atlas)
		{
			Dictionary<string, SpriteAnimationVO> animLookup = new Dictionary<string, SpriteAnimationVO>();

			string animName;
			uint animFrame;
			SpriteAnimationVO anim;
			foreach (KeyValuePair<string, SpriteFrameVO> pair in atlas.SpriteLookup)
			{
				if (getAnimationNameAndFrameNumber(pair.Key, out animName, out animFrame))	// get the animation name and frame number for each frame in the atlas...
				{	// if this is a valid frame, which it really should be, check if the animation exists in the lookup...
					if (!animLookup.ContainsKey(animName))	// if this is the first time we have run across this animation build an animation VO for it in the lookup...
					{
						// The frame count is taken from the number of keys whose animation name
						// matches exactly, so the array is sized once.
						anim = createNewAnimation(animName, atlas.AtlasPath, countAnimationFrames(atlas.SpriteLookup.Keys, animName), pair.Value.OriginalSize);
						animLookup.Add(animName, anim);
					}
					else	// if not, proceed to add the frame to the animation in the lookup...
					{
						anim = animLookup[animName];
					}

					// Frame numbers map to 1-based slots. For example, "walk_3" goes to Frames[2].
					// Frames arrive in dictionary order, not number order.
					anim.Frames[animFrame - 1] = pair.Value;	// proceed to put the frame in the animation at the correct spot in the array...
				}
			}

			return animLookup;
		}
		
		static bool getAnimationNameAndFrameNumber(string rawName, out string animName, out uint frameNumber)
		{
			string[] frameNameElements = rawName.Split('_');
			if(uint.TryParse(frameNameElements.Last(), out frameNumber))	// try and get the frame number from the name and see if it is valid
			{
				// The suffix and the underscore before it are cut off. For example, "run_left_12"
				// gives "run_left".
				animName = rawName.Remove(rawName.LastIndexOf(frameNameElements.Last()) - 1);	// remove "_xxx" from the frame name, where "xxx" = frameNumber
				return true;	// animation name and frame number were obtained
			}

			animName = String.Empty;	// animation name was not obtained so return an empty string for animation name
			return false;	// animation name and frame number were not obtained
		}
		
		static int countAnimationFrames(IEnumerable<string> rawFrameNames, string animName)
		{
			return rawFrameNames.Count(frameName => { string name; uint frame; return getAnimationNameAndFrameNumber(frameName, out name, out frame) && name == animName; });	// count the number of thise frame names that are in the list of frame names
		}

		static SpriteAnimationVO createNewAnimation(string animName, string atlasPath, int frameCount, Vector2 origFrameSize)
		{
			SpriteAnimationVO anim = new SpriteAnimationVO();	// create a new animation vo
			anim.Name = animName;	// assign the animation name used in the spritelookup
			anim.AtlasPath = atlasPath;	// assign the atlas the sprites will use
			anim.Frames = new SpriteFrameVO[frameCount];	// allocate a frame array of the correct size for it...
			// Every parsed animation starts at 24 fps. Callers set FramesPerSecond or
			// SecondsPerFrame afterward to change it.
			anim.FramesPerSecond = 24;	// assume 24 frames per second for now (could make this configurable if needed)
			anim.AnimationBounds = origFrameSize;	// assume frame size at 0th frame is the animation bounds
			return anim;	// return the newly made animation vo
		}
	}
}
