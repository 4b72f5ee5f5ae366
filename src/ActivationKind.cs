internal enum ActivationKind
{
    Award,
    Activation,
    SelfFusion,
    KillBonus
}
