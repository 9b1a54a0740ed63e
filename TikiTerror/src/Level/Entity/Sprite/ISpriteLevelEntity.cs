/*
 * A level entity drawn by a sprite, reporting whether it can be batched and its atlas path.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace TikiTerror.Level.Entity.Sprite
{
	public interface ISpriteLevelEntity : ILevelEntity
	{
		SpriteBase Sprite { get; }

		bool IsBatchable { get; }

		string AtlasPath { get; }

	}
}
