/*
 * Builds a MonoBehaviour of type M through a caller-supplied constructor delegate.
 */
using System;
using UnityEngine;

namespace Svelto.Factories
{
    public interface IMonoBehaviourFactory
    {
        M Build<M>(Func<M> constructor) where M : MonoBehaviour;
    }
}
