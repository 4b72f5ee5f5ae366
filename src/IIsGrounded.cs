/// <summary>
/// Gets or sets whether the implementer is grounded.
/// </summary>
public interface IIsGrounded
{
    bool isGrounded { get; set; }
}
