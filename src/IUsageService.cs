internal interface IUsageService
{
    void ClearUsage(int targetId);
}
