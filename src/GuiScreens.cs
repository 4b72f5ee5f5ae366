/// <summary>
/// Identifies GUI screens with implicit ordinals, from CubeSelector at 0 to
/// PlayerHUD at 41. NotUsed and the NOLONGERUSED_ members keep their slots, so
/// removing one would shift every later screen. Undefined sits at 12, not at 0, so a default value
/// means CubeSelector.
/// </summary>
public enum GuiScreens
{
    CubeSelector,
    CubeDepot,
    NotUsed,
    PauseMenu,
    SettingsScreen,
    Garage,
    GenericPopUp,
    ControlsScreen,
    NOLONGERUSED_BuyPremium,
    TopBar,
    EnterPlanetDialogue,
    BattleCountdown,
    Undefined,
    NOLONGERUSED_BuyCrates,
    DailyPlayBonus,
    LevelRewards,
    NOLONGERUSED_PracticeMode,
    Social,
    Chat,
    Info,
    RobotShop,
    LastBattleScore,
    EnterCodeScreen,
    TutorialScreen,
    BattleStatsScreen,
    WelcomeScreen,
    LevelUpScreen,
    BuildMode,
    TestMode,
    NOLONGERUSED_PlayerStatsScreen,
    LeagueScreen,
    LeagueRewardsScreen,
    DebugScreen,
    LeagueBadgeRewardsScreen,
    PaintColorSelector,
    ManageLoadoutScreen,
    BundleAwardDialog,
    OpenSalvageCrateScreen,
    ForgeScreen,
    RecyclerScreen,
    PromoCodeItemsAwardedScreen,
    PlayerHUD
}
