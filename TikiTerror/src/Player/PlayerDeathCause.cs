/*
 * Records why the player died; None, the zero default, means no death.
 */
namespace TikiTerror.Player
{
    public enum PlayerDeathCause
    {
        None,
        LavaMonster,
        WallSplat,
        PitFall,
        SpikePitFall,
        LavaPitFall
    }
}
