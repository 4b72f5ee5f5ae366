/// <summary>
/// Gets and sets a single float amount.
/// </summary>
internal interface IFloatValueHolder
{
    float GetAmount();
    void SetAmount(float amount);
}
