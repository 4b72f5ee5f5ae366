// Stand-in for NGUI's EventDelegate: a callback kept in a widget's event list (onClick, onChange, onSubmit), and running such a list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    internal bool Execute()
    {
        if (_callback == null)
        {
            return false;
        }
        _callback();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        EventDelegate[] snapshot = list.ToArray();
        foreach (EventDelegate del in snapshot)
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
