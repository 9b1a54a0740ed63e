/*
 * Tuning numbers the lava controller reads for speed, timings and distance thresholds.
 */
namespace TikiTerror.Lava
{
    public class LavaConfigVO
    {		
        public float StartVelocityX;
        public float AccelX;
        public float StartFollowTime;
        public float RespawnStartDelay;
        public float OpenMouthDistance;
        public float WarnDistance;
    }
}
