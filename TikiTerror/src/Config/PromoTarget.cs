/*
 * Destinations a promotion can point to: the jewel store or a TikiHut section; None is the zero
 * default.
 */
namespace TikiTerror.Config
{
    public enum PromoTarget
    {
        None,
        JewelStore,
        TikiHut_Masks,
        TikiHut_Outfits,
        TikiHut_Powerups
    }
}
