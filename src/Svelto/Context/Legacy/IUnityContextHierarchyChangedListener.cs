/*
 * Receives notice when a MonoBehaviour is added to or removed from a Unity context hierarchy.
 */
using UnityEngine;

namespace Svelto.Context.Legacy
{
    public interface IUnityContextHierarchyChangedListener
    {
        void OnMonobehaviourAdded(MonoBehaviour component);
        void OnMonobehaviourRemoved(MonoBehaviour component);
    }
}
