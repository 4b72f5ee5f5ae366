/// <summary>
/// Receives a float progress value together with an integer step.
/// </summary>
internal interface IProgressReceiver
{
    void ReportProgress(float progress, int step);
}
