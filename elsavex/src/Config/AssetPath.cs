/*
 * Resource names for the embedded debug font, the debug grid texture and the sprite shader, kept
 * as string constants.
 */
namespace elsavex.Config {
	public static class AssetPath {
		//Debug assets
		public const string DEBUG_FONT_RESOURCE = "elsavex.assets.debug.DebugFont.png";
		public const string DEBUG_GRID_RESOURCE = "elsavex.assets.debug.grid.png";

		//Shaders
		public const string SHADER_SIMPLE_SPRITE_RESOURCE = "elsavex.shaders.SimpleSprite.cgx";
    }
}
