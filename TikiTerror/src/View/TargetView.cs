/*
 * Two target views, the game view and the main menu; GameView is the default.
 */
namespace TikiTerror.View
{
    public enum TargetView
    {
        GameView,
        MainMenu
    }
}
