/*
 * Lists the states a player can be in; Waiting comes first and so is the default, and a jump is
 * split into rising, hanging and falling.
 */
namespace TikiTerror.Player
{
    public enum PlayerState
    {
        Waiting,
        Introducing,
        Running,
        Gliding,
        TrippingOverObject,
        Sliding,
        Surfing,
        JumpRising,
        JumpHanging,
        JumpFalling,
        DynamiteLaunching,
        HandOfGodLaunching,
        HandOfGodFalling,
        UfoCarrying,
        Dead
    }
}
