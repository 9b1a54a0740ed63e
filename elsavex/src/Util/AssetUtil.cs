using System.IO;
using System.Reflection;
using Sce.PlayStation.Core.Graphics;

namespace elsavex.Util
{
    public static class AssetUtil
    {
        /// <summary>
        /// Reads the embedded file.
        /// </summary>
        /// <returns>The embedded file.</returns>
        /// <param name="embeddedFileName">Embedded file name, the file path is relative to the namespace of the assemlby containing the file.</param>
        public static byte[] ReadEmbeddedFile(string embeddedFileName)
        {
            // Only resources embedded in the assembly running this code are found. The name must
            // be the full manifest name, such as "elsavex.assets.debug.grid.png".
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Checking first means a missing name raises FileNotFoundException instead of giving
            // back a null stream.
            if (assembly.GetManifestResourceInfo(embeddedFileName) == null)
            {
                throw new FileNotFoundException("File not found.", embeddedFileName);
            }

            Stream stream = assembly.GetManifestResourceStream(embeddedFileName);
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, data.Length);

            return data;
        }

		/// <summary>
		/// Creates the texture 2D from an embedded file.
		/// </summary>
		/// <returns>The texture from embedded file.</returns>
		/// <param name="resourceName">Resource name.</param>
		/// <param name="format">Format.</param>
		public static Texture2D CreateTextureFromEmbeddedFile(string resourceName, PixelFormat format)
		{
			byte[] data = ReadEmbeddedFile(resourceName);
			// The bytes are an encoded image file, not raw pixels, and false turns off mipmaps.
			return new Texture2D(data, false, format);
		}
    }
}
