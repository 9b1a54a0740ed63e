/*
 * Kinds of TikiCup reward: jewels or one of three powerups.
 */
namespace TikiTerror.Config
{
    public enum TikiCupRewardType
    {
        Jewels,
        Powerup_ExtraLives,
        Powerup_UFO,
        Powerup_HandOfGod
    }
}
