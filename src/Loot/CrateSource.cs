/*
 * Sources a loot crate can come from, numbered 0 to 7.
 */
namespace Loot
{
    public enum CrateSource
    {
        BattleVictory,
        BattleDefeat,
        BattleDestroyed,
        Singleplayer,
        DailyLogin,
        Shop,
        Promo,
        Rebate
    }
}
