using Svelto.ServiceLayer;

internal interface IInjectableRobotRequest : IServiceRequest, IAnswerOnComplete<RobotDragData>
{
}
