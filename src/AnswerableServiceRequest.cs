/*
 * Subclasses parse the reply in ProcessResponse, and HandleResponse then fires the attached
 * answer's success callback; a parsing exception instead marks the disconnect reason as corrupted
 * data and offers a quit option.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using UnityEngine;

internal abstract class AnswerableServiceRequest : ServiceRequestBase2, IAnswerOnComplete
{
    public AnswerableServiceRequest(string a, string b, int g)
        : base(a, b, g)
    {
    }

    public IServiceAnswer GetAnswer()
    {
        // The as-cast yields null when the stored value is not an IServiceAnswer.
        return (object)GetStoredAnswer() as IServiceAnswer;
    }

    public IServiceRequest SetAnswer(IServiceAnswer a)
    {
        SetStoredAnswer(a);
        // Returning this lets the call be chained.
        return this;
    }

    /// <summary>
    /// Without an override, parsing never throws, so the success callback always runs.
    /// </summary>
    protected virtual void ProcessResponse(OperationResponse a)
    {
    }

    protected override void HandleResponse(OperationResponse a)
    {
        try
        {
            ProcessResponse(a);
        }
        catch (Exception b)
        {
            serviceBehaviour.reasonID = DisconnectReason.STR_REASON_CODE_DATA_CORRUPTED;
            serviceBehaviour.SetAlternativeBehaviour(() => Application.Quit(), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518573296)));
            OnRequestFailed(b);
            // Returning here keeps a failed parse from reporting success.
            return;
        }
        // With no answer or no callback, nothing runs.
        if (GetAnswer() != null)
        {
            if (GetAnswer().succeed != null)
            {
                GetAnswer().succeed();
            }
        }
    }
}
