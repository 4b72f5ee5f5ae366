/*
 * Older engine contract that declares the component Types it accepts and receives added or removed
 * components.
 */
using System;

namespace Svelto.ES.Legacy
{
    public interface IEngine
    {
        Type[] AcceptedComponents();
        void Add(IComponent component);
        void Remove(IComponent component);
    }
}
