// Stand-in for the PSM host's GameEngine2D.Base.Colors (named RGBA colours).
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public static class Colors
	{
		public static readonly Vector4 LightCyan = new Vector4(224.0f / 255.0f, 1.0f, 1.0f, 1.0f);
		public static readonly Vector4 Pink = new Vector4(1.0f, 192.0f / 255.0f, 203.0f / 255.0f, 1.0f);
		public static readonly Vector4 Yellow = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);
	}
}
