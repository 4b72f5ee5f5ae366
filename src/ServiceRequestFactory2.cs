using System.Collections.Generic;
using Svelto.ServiceLayer;

internal class ServiceRequestFactory2 : ServiceRequestFactory
{
    public ServiceRequestFactory2()
    {
        AddRelation<AchievementRequest, FetchMachineRequest, AchievementQuery>();
        AddRelation<BattleStatsRequest, SetFlagRequest, bool>();
        AddRelation<ConfirmRequest, ServerFlagRequest>();
        AddRelation<CrateListRequest, LootCrateRequest, LootCrateRequestData>();
        AddRelation<CubeRarityRequest2, CubeTypesRequest>();
        AddRelation<IColorPaletteRequest, ColorPaletteRequest>();
        AddRelation<ILoadRoundDataRequest, LoadRoundDataRequest>();
        AddRelation<CubeStatusRequest, PlayerProgressRequest>();
        AddRelation<EarningsRequest, LongValueRequest, bool>();
        AddRelation<GetSessionRequest, DefaultSuccessRequest>();
        AddRelation<IDictionaryRequest, BalanceRequest, Dictionary<uint, uint>>();
        AddRelation<azx, SyncBalanceRequest, Dictionary<uint, uint>>();
        AddRelation<IExecutable, StateServiceRequest>();
        AddRelation<INameRequest, CrateConsumeRequest, PlayerNameInfo>();
        AddRelation<IPowerBarRequest, GetPowerBarSettingsRequest>();
        AddRelation<IProgressTask, CooldownRequest>();
        AddRelation<IRequestInjectable, ControlTypeRequest, ControlParameters>();
        AddRelation<IRequestInjectable2, SyncPurchasesRequest, SyncRequestData>();
        AddRelation<IRequestMarker, PurchaseHistoryRequest>();
        AddRelation<IRequestMarker2, AccountInfoRequest>();
        AddRelation<IRobotSelectionRequest, RobotSelectOperation, AimState>();
        AddRelation<ISyncableRequest, SyncPlayerLoadoutRequest, RobotSummary>();
        AddRelation<IUintRequest, ExchangeValueRequest, uint>();
        AddRelation<LevelUpRequest, PremiumStatusRequest>();
        AddRelation<LoadHintFlagsRequest, LocalLoadHintFlagsRequest>();
        AddRelation<MachineDataRequest, LocalMachineDataRequest>();
        AddRelation<PurchaseRequest, RobotShopTransactionRequest, PurchaseRequestData2>();
        AddRelation<RepairDataRequest, FetchDictionaryRequest>();
        AddRelation<SaveHintFlagsRequest, LocalSaveHintFlagsRequest, byte[]>();
        AddRelation<SaveThumbnailCommand, SaveScreenshotRequest, SaveThumbnailData>();
        AddRelation<ServerRequest, SaveDataRequest, RequestData>();
        AddRelation<ServiceRequest, RedeemCodeRequest, string>();
        AddRelation<UserNameRequest, StringResponseRequest>();
        AddRelation<ServerTimeRequest, ServerTimeQueryRequest>();
        AddRelation<WeaponStatsRequest, LoadWeaponStatsRequest>();
        AddRelation<WorldDataRequest, PlayerChatRightsRequest>();
        AddRelation<PlayerLevelRequest, LoadPlayerLevelRequest>();
        AddRelation<ILevelUpDataRequest, LevelUpDataRequest>();
        AddRelation<CubeRarityRequest, CubeRarityListRequest>();
        AddRelation<IRewardSource2, RewardTableRequest>();
        AddRelation<IGarageSlotsRequest, GarageSlotsRequest>();
        AddRelation<GarageSlotRequest, AddNewGarageSlotRequest>();
        AddRelation<ISetSelectedRobotRequest, SetSelectedRobotRequest, st>();
        AddRelation<IFetchMaxGarageSlotCountRequest, FetchCounterRequest>();
        AddRelation<ILoadCurrentMachineRequest, LoadCurrentMachineRequest>();
        AddRelation<IRobotColorDataRequest, RobotColorDataRequest, NameIdPair>();
        AddRelation<AvatarSelectionRequest, AvatarInfoRequest>();
        AddRelation<RetrieveBoosterStatsFromServer, LoadBoosterStatsRequest>();
        AddRelation<GetServerInfoRequest, GetGameClientSettingsRequest>();
        AddRelation<ILootService, LootService>();
        AddRelation<IGameModeRequest, GameModeRequest>();
    }
}
