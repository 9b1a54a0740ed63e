/*
 * Plain data holder that pairs a sprite name with a 2D offset.
 */
using Sce.PlayStation.Core;

namespace TikiTerror.Level.Entity.Sprite
{
	public class EntitySpriteVO
	{
		public string SpriteName;
		public Vector2 Offset;
		public EntitySpriteVO ()
		{
		}
	}
}
