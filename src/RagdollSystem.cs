internal sealed class RagdollSystem
{
}
