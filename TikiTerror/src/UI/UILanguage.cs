/*
 * Supported UI languages; English is the only member and the default.
 */
namespace TikiTerror.UI
{
    public enum UILanguage
    {
        English
    }
}
