internal abstract class aza
{
}
