using System;

namespace elsavex.View
{
	/// <summary>
	/// The host frees an ImageAsset's image when the asset is collected, so a full collection once a
	/// view or dialog is disposed releases the images that no widget shows any more.
	/// </summary>
	public static class ImageAssetTracker
	{
		public static void CullUnusedImages()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}
}
