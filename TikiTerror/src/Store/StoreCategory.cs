/*
 * Store sections; None, the zero default, means that no category is selected.
 */
namespace TikiTerror.Store
{
    public enum StoreCategory
    {
        None,
        Masks,
        Outfits,
        Powerups
    }
}
