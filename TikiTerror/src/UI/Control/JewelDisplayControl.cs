/*
 * Shows a jewel count through the base rolling-value display under the "jewels" key, with its own
 * font file and touch input turned off.
 */
using elsavex.HighLevel.UI.Control;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI.Control
{
    public class JewelDisplayControl : RollingValueDisplayControl
    {
        private const string KEY_JEWELS = "jewels";

        public JewelDisplayControl(Label label)
            : base(label, KEY_JEWELS)
		{
			label.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
            label.TouchResponse = false;
        }
    }
}
