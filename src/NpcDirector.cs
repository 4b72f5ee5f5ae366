using System;
using Svelto.IoC;

internal sealed class NpcDirector
{
    [Inject]
    internal TimeScaleController ConnectionSource { private get; set; }

    public event Action<WhisperMessage> OnWhisperSent;

    public void SendWhisperMessage(WhisperMessage whisper)
    {
        ConnectionSource.GetOrCreateConnection().SendPrivateMessage(whisper.GetTarget(), whisper.GetText(), Guid.NewGuid().ToString(), OnSendFailed);
        if (OnWhisperSent != null)
        {
            OnWhisperSent(whisper);
        }
    }

    private void OnSendFailed(Exception exception)
    {
        Utility.Console.LogException(exception);
    }
}
