public interface IPauseMenuWidget
{
}
