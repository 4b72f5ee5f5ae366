internal sealed class ConsoleCommands
{
}
