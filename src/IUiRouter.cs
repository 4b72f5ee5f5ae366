internal interface IUiRouter
{
    bool IsRoboShopVisible();
    ScreenOpenResult ShowRoboShop();
    bool HideRoboShop();
    void SetRoboshopActive(bool active);
}
