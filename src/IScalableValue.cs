/// <summary>
/// Gets and sets a single float scale value.
/// </summary>
internal interface IScalableValue
{
    float GetScale();
    void SetScale(float scale);
}
