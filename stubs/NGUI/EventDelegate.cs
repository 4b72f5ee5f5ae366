// Stand-in.
public class EventDelegate
{
}
