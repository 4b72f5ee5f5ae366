// Stand-in for HOTween's SequenceParms: the settings of a sequence (the callback run when it completes).
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class SequenceParms
    {
        internal TweenDelegate.TweenCallback Completed { get; private set; }

        public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            Completed = p_function;
            return this;
        }
    }
}
