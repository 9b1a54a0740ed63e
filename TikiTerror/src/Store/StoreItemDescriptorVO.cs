namespace TikiTerror.Store
{
	/// <summary>
	/// Contains resource descriptors for items in the store
	/// </summary>
	public class StoreItemDescriptorVO
	{
		public uint ID;
		/// <summary>
		/// Image file path of the item's thumbnail in the store GUI
		/// </summary>
		public string StoreImgPath;
		/// <summary>
		/// Tiki Terror resource path of the item's in-game model 
		/// </summary>
		public string InGameAssetPath;

		public StoreItemDescriptorVO ()
		{
		}
	}
}
