// Stand-in for Bolt's AddCallback: lets a shutdown listener register an action to run when the shutdown is done.
using System;

namespace Bolt
{
    public delegate void AddCallback(Action callback);
}
