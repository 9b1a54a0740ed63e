/*
 * Names each player sprite animation; jump has In and Out phases, while glide, slide, surf and UFO
 * each have In, Loop and Out; None is the zero default.
 */
namespace TikiTerror.Player
{
    public enum PlayerSpriteAnimations
    {
        None,
        JumpIn,
        JumpOut,
        Run,
        BoostRun,
        ClotheslineFall,
        ClothesLineLoop,
        ClutchButtFall,
        FaceplantFall,
        FaceplantFallLoop,
        TumbleFall,
        Trip,
        GlideIn,
        GlideLoop,
        GlideOut,
        FreeFall,
        GetUp,
        SlideIn,
        SlideLoop,
        SlideOut,
        Wait,
        Dead,
        DeadHold,
        SurfIn,
        SurfLoop,
        SurfOut,
        Blast,
        UfoIn,
        UfoLoop,
        UfoOut
    }
}
