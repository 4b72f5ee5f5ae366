using UnityEngine;

internal interface ot
{
    Dispatcher<ot, int> FadeInRequested();
    Dispatcher<ot, int> ProgressRequested();
    Dispatcher<ot, int> FadeOutRequested();
    Renderer GetFadeRenderer();
    Renderer GetPulseRenderer();
    float GetFadeInElapsed();
    void SetFadeInElapsed(float value);
    float GetFadeInDuration();
    float GetPulseElapsed();
    void SetPulseElapsed(float value);
    float GetPulseDuration();
    float GetPulseRiseElapsed();
    void SetPulseRiseElapsed(float value);
    float GetPulseRiseDuration();
    float GetProgressElapsed();
    void SetProgressElapsed(float value);
    float GetProgressTimeOffset();
    float GetFadeOutElapsed();
    void SetFadeOutElapsed(float value);
    float GetFadeOutDuration();
}
