namespace Simulation.SinglePlayer
{
    internal sealed class AIMachineControl : IMachineControl
    {
        public float horizontalAxis { get; set; }
        public float forwardAxis { get; set; }
        public bool moveUpwards { get; set; }
        public bool moveDown { get; set; }
        public bool pulseAR { get; set; }
        public bool toggleLight { get; set; }
    }
}
