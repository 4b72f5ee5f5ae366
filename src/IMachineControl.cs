public interface IMachineControl
{
    float horizontalAxis { get; set; }
    float forwardAxis { get; set; }
    bool moveUpwards { get; set; }
    bool moveDown { get; set; }
    bool pulseAR { get; set; }
    bool toggleLight { get; set; }
}
