/*
 * Where a promotion was shown from: the launch popup or the pause menu.
 */
namespace TikiTerror.Tracking
{
    public enum PromoOrigin
    {
        LaunchPopup,
        PauseMenu
    }
}
