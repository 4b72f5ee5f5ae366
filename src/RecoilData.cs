/// <summary>
/// Holds a single recoil force value as a public field.
/// </summary>
sealed class RecoilData
{
    public float RecoilForce;
}
