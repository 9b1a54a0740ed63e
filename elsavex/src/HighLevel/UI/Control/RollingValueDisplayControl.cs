/*
 * Shows an integer in a label by putting its comma-separated form in place of parseKey in the
 * label's original text.
 */
using Sce.PlayStation.HighLevel.UI;
using elsavex.Util;
using System.Collections.Generic;

namespace elsavex.HighLevel.UI.Control
{
	public class RollingValueDisplayControl
	{
		Label label;
		string parseKey;
		int currentValue;

		StringParser parser;
		string originalCopy;

		public RollingValueDisplayControl (Label label, string parseKey)
		{
			this.label = label;
			this.parseKey = parseKey;

			initParser();
			
			// The template is captured before SetValue overwrites the label text, so each later
			// call parses this copy and not the previous result.
			originalCopy = label.Text;
			currentValue = 0;
			SetValue(0, true);
		}

		void initParser() {
			Dictionary<string, string> lookup = new Dictionary<string, string> {
				{parseKey, "0"}
			};
			
			parser = new StringParser(lookup);
		}

		public void SetValue(int val, bool snapTo) {
			parser.Lookup[parseKey] = StringUtil.CommaSeparate( val );
			label.Text = parser.Parse(originalCopy);
			currentValue = val;
		}
	}
}
