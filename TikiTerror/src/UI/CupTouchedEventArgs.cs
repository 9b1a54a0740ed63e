/*
 * Event data carrying one integer cup index, fixed at construction.
 */
using System;

namespace TikiTerror.UI {
	public class CupTouchedEventArgs : EventArgs {
		/// <summary>
		/// The private setter leaves the constructor as the only writer.
		/// </summary>
		public int CupIndex { get; private set; }

		public CupTouchedEventArgs (int cupIndex) {
			CupIndex = cupIndex;
		}
	}
}
