// Stand-in for HOTween's TweenParms: the properties a tween drives to which end values, and its ease.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        private readonly List<KeyValuePair<string, object>> _properties = new List<KeyValuePair<string, object>>();
        private EaseType _ease = EaseType.EaseOutQuad;

        internal IList<KeyValuePair<string, object>> Properties
        {
            get { return _properties; }
        }

        internal EaseType EaseType
        {
            get { return _ease; }
        }

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            _properties.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            _ease = p_easeType;
            return this;
        }
    }
}
