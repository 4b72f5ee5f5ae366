using System;
using System.Collections.Generic;
using Svelto.DataStructures;

namespace Svelto.ES.Legacy
{
    public sealed class EnginesRoot : IEnginesRoot
    {
        public void AddEngine(IEngine engine)
        {
            if (_acceptedComponentsByEngine.ContainsKey(engine))
            {
                return;
            }

            _engines.Add(engine);
            _acceptedComponentsByEngine.Add(engine, engine.AcceptedComponents() ?? new Type[0]);
        }

        public void RemoveEngine(IEngine engine)
        {
            if (_acceptedComponentsByEngine.Remove(engine))
            {
                _engines.Remove(engine);
            }
        }

        public void AddComponent(IComponent component)
        {
            IEngine[] engines = EnginesAccepting(component);

            for (int i = 0; i < engines.Length; i++)
            {
                engines[i].Add(component);
            }
        }

        public void RemoveComponent(IComponent component)
        {
            IEngine[] engines = EnginesAccepting(component);

            for (int i = 0; i < engines.Length; i++)
            {
                engines[i].Remove(component);
            }
        }

        IEngine[] EnginesAccepting(IComponent component)
        {
            FasterList<IEngine> accepting = new FasterList<IEngine>();

            if (component == null)
            {
                return accepting.ToArray();
            }

            for (int i = 0; i < _engines.Count; i++)
            {
                IEngine engine = _engines[i];
                Type[] acceptedComponents = _acceptedComponentsByEngine[engine];

                for (int j = 0; j < acceptedComponents.Length; j++)
                {
                    if (acceptedComponents[j] != null && acceptedComponents[j].IsInstanceOfType(component))
                    {
                        accepting.Add(engine);
                        break;
                    }
                }
            }

            return accepting.ToArray();
        }

        readonly FasterList<IEngine> _engines = new FasterList<IEngine>();
        readonly Dictionary<IEngine, Type[]> _acceptedComponentsByEngine = new Dictionary<IEngine, Type[]>();
    }
}
