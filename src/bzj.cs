using Svelto.ServiceLayer;

internal interface bzj : IServiceRequest, IAnswerOnComplete<MachineBuildData>
{
}
