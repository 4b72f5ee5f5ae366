/*
 * Takes an answer carrying success and failure callbacks, plain or with a typed success parameter,
 * and returns the IServiceRequest.
 */
namespace Svelto.ServiceLayer
{
    public interface IAnswerOnComplete
    {
        IServiceRequest SetAnswer(IServiceAnswer answer);
    }

    public interface IAnswerOnComplete<SuccessParam>
    {
        IServiceRequest SetAnswer(IServiceAnswer<SuccessParam> answer);
    }
}
