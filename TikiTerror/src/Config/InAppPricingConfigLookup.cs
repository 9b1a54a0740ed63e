using System;
using System.Linq;
using System.Xml.Linq;

namespace TikiTerror.Config
{
	//reads from current coreConfig document
	//do not use before game config has been initialized, ie before loading main menu
	public static class JewelConfigLookup
	{
		/// <summary>
		/// Read once in the static constructor, so this must not be touched before GameConfig.Init
		/// or the type initializer fails for good.
		/// </summary>
		private static XElement xml;

		static JewelConfigLookup()
		{
			xml = GameConfig.CoreConfig.Element ("InAppPurchaseConfig");
		}
		
		public static JewelPackConfigVO GetJewelPackConfig(string label)
		{
			// First throws if no pack has this label; with duplicates the first one in document
			// order is used.
			XElement xmlIAP = xml.Element("Products").Elements ("JewelProduct").Where (el => el.Element ("Label").Value == label).First();
			return new JewelPackConfigVO
			{
				Label = xmlIAP.Element("Label").Value,
				ID = uint.Parse(xmlIAP.Attribute("id").Value),
				JewelValue = int.Parse(xmlIAP.Element("JewelValue").Value),
				Bonus = Convert.ToSingle(xmlIAP.Element("Bonus").Value),
				BestValue = bool.Parse(xmlIAP.Element("BestValue").Value),
			};
		}
	}
	
	public class JewelPackConfigVO
	{
		public string Label;
		public uint ID;
		public int JewelValue;
		public float Bonus;
		//true if this jewel pack represents the "best value" for currency exchange ratio
		public bool BestValue;

		/// <summary>
		/// The bonus is a fraction added on and truncated, e.g. 100 jewels with Bonus 0.25 gives
		/// 125, and 0.333 gives 133.
		/// </summary>
		public int ActualJewelValue { get { return JewelValue + (int)(JewelValue * Bonus); } }
	}
}
