using Svelto.ServiceLayer;

internal interface IPowerBarRequest : IServiceRequest, IAnswerOnComplete<PowerBarSettingsData>
{
}
