/*
 * Names three powerup kinds; HandOfGod, being first, is the default value.
 */
namespace TikiTerror.Powerup
{
    public enum PowerupType
    {
        HandOfGod,
        UFO,
        ExtraLives
    }
}
