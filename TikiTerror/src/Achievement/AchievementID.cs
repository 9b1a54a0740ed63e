/*
 * Declares the achievement identifiers as an enum; members without an explicit value are numbered
 * from zero in declaration order, so inserting or reordering members above a given one changes its
 * numeric value.
 */
namespace TikiTerror.Achievement
{
    public enum AchievementID
    {
        TotalDistance_1,
        TotalDistance_2,
        TotalDistance_3,
        PurchaseAllMasks,
        PurchaseAllOutfits,
        PurchaseAllAccessories,
        TotalJewelCount_1,
        TotalJewelCount_2,
        TotalJewelCount_3,
        UseFirstPowerup,
        UseAllPowerups,
        UseAllPowerups_SingleGame,
        TotalSlideDistance_1,
        TotalSlideDistance_2,
        TotalGlideDistance_1,
        TotalGlideDistance_2,
        LavaCloseBoost,
        InvincibleCollisions,
        LavaEscapes_SingleGame_1,
        LavaEscapes_SingleGame_2,
        LavaCloseDynamite,
        TotalMaskedJewels,
        TotalBurnCount,
        TotalImpaleCount,
        TotalJewelSpendCount,
        TotalConsecutiveTikiCupWins,
        TotalTikiCupTokens_SingeGame,
        TotalGamesInWeekend,
        TotalConsecutiveDays,
        NoJewels_SingleGame,
        TotalStoreOpenCount,
        PlayGameLateNight,
        PlayGameNewYears,
        PlayGameInFirstOutfit,
        PlayGameInEachOutfit,
        PlayGameInEachMask,
        BoostTunnelSlide,
        TotalSpikePitCount,
        /// <summary>
        /// Given an explicit value of 39; the members before it take 0 through 37 in order, so no
        /// member has the value 38.
        /// </summary>
        TotalLavaPitCount = 39,
    }
}
