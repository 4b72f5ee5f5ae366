/*
 * Answers with a profile snapshot built from the client cache's ready and loading flags, then
 * clears the loading flag.
 */
using Svelto.ServiceLayer;

sealed class StateServiceRequest : IServiceRequest,IAnswerOnComplete<ProfileData>, IExecutable
{

    IServiceAnswer<ProfileData> _answer;

    public void Execute()
    {
        // Flags are read before isLoading is cleared, so the answer carries the earlier value.
        ProfileData profileData = new ProfileData(ClientCache.isReady, ClientCache.isLoading);
        
        ClientCache.isLoading = false;

        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(profileData);
        }
        
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ProfileData> answer)
    {
        _answer = answer;
                    return this;
    }

}
