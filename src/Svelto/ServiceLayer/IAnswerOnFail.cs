/*
 * Takes an answer carrying only a failure callback and returns the IServiceRequest.
 */
namespace Svelto.ServiceLayer
{
    public interface IAnswerOnFail
    {
        IServiceRequest SetAnswer(IServiceFailedAnswer answer);
    }
}
