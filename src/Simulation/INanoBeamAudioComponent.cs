namespace Simulation
{
    public interface INanoBeamAudioComponent
    {
        string laserStartAudio { get; }
        string laserEndAudio { get; }
        string laserLoopAudio { get; }
        string disruptorStartAudio { get; }
        string disruptorEndAudio { get; }
        string disruptorLoopAudio { get; }
        string hitGroundAudio { get; }
    }
}
