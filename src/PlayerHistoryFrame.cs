internal abstract class PlayerHistoryFrame
{
}
