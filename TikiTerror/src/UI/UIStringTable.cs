using System.Collections.Generic;

namespace TikiTerror.UI
{
    /// <summary>
    /// The UI string table: each UIStringID's text in the current language, English only.
    /// </summary>
    public static class UIStringTable
    {
        private static readonly Dictionary<UIStringID, string> strings = new Dictionary<UIStringID, string>
        {
            { UIStringID.gamescene_distanceTxt, "{distance}m" },
            { UIStringID.gamescene_scoreTxt, "{score}" },
        };

        public static string Get(UIStringID id)
        {
            return strings[id];
        }
    }
}
