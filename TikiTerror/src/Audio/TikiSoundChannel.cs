/*
 * Names the sound channels; SFX is the only member.
 */
namespace TikiTerror.Audio
{
    public enum TikiSoundChannel
    {
        SFX
    }
}
