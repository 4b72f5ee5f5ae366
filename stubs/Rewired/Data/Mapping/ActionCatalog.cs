// Stand-in for Rewired's mapping data: the input categories and the actions, each registered under the next id the first time its name is asked for.
using System.Collections.Generic;

namespace Rewired.Data.Mapping
{
    internal sealed class ActionCatalog
    {
        internal const int DefaultCategoryId = 0;

        private readonly List<InputCategory> _categories = new List<InputCategory>();
        private readonly List<InputAction> _actions = new List<InputAction>();
        private readonly Dictionary<string, InputAction> _byName = new Dictionary<string, InputAction>();

        internal ActionCatalog()
        {
            _categories.Add(new InputCategory(DefaultCategoryId, "Default"));
        }

        internal IList<InputCategory> Categories
        {
            get { return _categories.AsReadOnly(); }
        }

        internal IList<InputAction> Actions
        {
            get { return _actions.AsReadOnly(); }
        }

        internal InputAction GetOrAdd(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            InputAction action;
            if (!_byName.TryGetValue(name, out action))
            {
                action = new InputAction(_actions.Count, name, DefaultCategoryId, InputActionType.Axis);
                _actions.Add(action);
                _byName[name] = action;
            }
            return action;
        }

        internal InputAction Get(int id)
        {
            return id >= 0 && id < _actions.Count ? _actions[id] : null;
        }
    }
}
