using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IRequestMarker : IAnswerOnComplete<Svelto.DataStructures.FasterList<PurchaseRequestData>>, IServiceRequest, ITask
{
}
