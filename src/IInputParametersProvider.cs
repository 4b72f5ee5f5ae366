/// <summary>
/// Returns input parameters of a type T chosen by the caller, with no constraint on T.
/// </summary>
internal interface IInputParametersProvider
{
    T GetInputParameters<T>();
}
