public interface IDisableOffScreen
{
}
