/*
 * Holds the player's chosen outfit and mask IDs, and the default ID (zero) for each.
 */
namespace TikiTerror.Player {
    public class PlayerVO {
        public const uint DEFAULT_OUTFIT_ID = 0;
        public const uint DEFAULT_MASK_ID = 0;

        public uint OutfitID;
        public uint MaskID;
    }
}
