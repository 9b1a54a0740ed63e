/*
 * Describes one entity type: its candidate sprites and whether it collides by default.
 */
using elsavex.Util;
using TikiTerror.Level.Entity.Sprite;

namespace TikiTerror.Level.Entity
{
	public class EntityDescriptorVO
	{
		public EntitySpriteVO[] Sprites;

		public bool IsCollidableByDefault;

		public bool HasSprite
		{
			get { return Sprites != null && Sprites.Length > 0; }
		}

		public EntitySpriteVO GetRandomSprite()
		{
			// Needs at least one sprite; with exactly one, index 0 is used without touching the
			// random generator.
			int i = Sprites.Length > 1 ? RandUtil.Rand.Next(Sprites.Length) : 0;
			return Sprites[i];
		}
	}
}
