using Svelto.ES.Legacy;

public interface IInputComponent : IComponent
{
}
