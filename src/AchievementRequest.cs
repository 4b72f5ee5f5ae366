using Svelto.ServiceLayer;

internal interface AchievementRequest : IServiceRequest<AchievementQuery>, IAnswerOnComplete<MachineBuildData>
{
}
