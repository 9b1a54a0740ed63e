/*
 * Links a jewel pack ID to the image shown for it in the store.
 */
using elsavex.Serialization;

namespace TikiTerror.Store
{
    public class JewelPackDescriptorVO
    {
        public uint ID;

        public string StoreImgPath;
    }
}
