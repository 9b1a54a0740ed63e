/*
 * Two lava warning states; Hidden is the zero default.
 */
namespace TikiTerror.UI.Control
{
    public enum LavaWarningState
    {
        Hidden,
        Warn
    }
}
