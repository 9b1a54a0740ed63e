namespace TikiTerror.Store
{
	/// <summary>
	/// Describes an individual product line item available in the store
	/// </summary>
	public class StoreItemVO
	{
		public uint ID, JewelValue, Quantity;
		public string Name, Description;

		public uint ActualPrice {
			// The discount is cast to uint, which truncates the amount taken off. For example, 150
			// at 0.2 gives 150 - 30 = 120, and 99 at 0.25 gives 99 - 24 = 75.
			get { return JewelValue - (uint)(JewelValue * Discount); }
		}

		public bool IsOnSale {
			// Any discount other than zero counts as a sale and shows the badge.
			get { return Discount != 0; }
		}

		/// <summary>
		/// Discount as a percentage from 0-1
		/// </summary>
		public float Discount;

		public StoreItemVO ()
		{
			// Quantity defaults to one unit per purchase.
			Quantity = 1;
		}
	}
}
