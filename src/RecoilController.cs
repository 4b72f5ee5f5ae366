internal sealed class RecoilController
{
}
