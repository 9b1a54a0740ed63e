/*
 * Plain data for one parsed level entity: its position, angle and type.
 */
using Sce.PlayStation.Core;

namespace TikiTerror.Level.Entity
{
	public class LevelEntityVO
	{
		public Vector2 Position;
		public float Angle;
		public LevelEntityType Type;
	}
}
