/*
 * Tags each kind of level entity that ILevelEntity.Type can report: seven spawn kinds, a branch,
 * six powerups, two triggers, volcano rocks, cup tokens, jewels, three pit kinds and a vine trap.
 */
namespace TikiTerror.Level.Entity
{
    public enum LevelEntityType
    {
        TreeSpawn,
        StatueSpawn,
        BoulderSpawn,
        FlowerSpawn,
        ShrubSpawn,
        RockSpawn,
        BeastSpawn,
        Branch,
        BoostPowerup,
        DynamitePowerup,
        InvinciblePowerup,
        JewelMultiplierPowerup,
        MysteryPowerup,
        SurfingPowerup,
        VolcanoRocksTrigger,
        TutorialTrigger,
        VolcanoRock,
        TikiCupToken,
        Jewel,
        LavaPit,
        SpikePit,
        WaterPit,
        VineTrap
    }
}
