using System.Collections;
using UnityEngine;

namespace Svelto.Context
{
    public abstract class UnityContext : MonoBehaviour
    {
    }

    public class UnityContext<T> : UnityContext where T : class, ICompositionRoot, new()
    {
        T _applicationRoot;

        void Awake()
        {
            _applicationRoot = new T();
            _applicationRoot.OnContextCreated(this);
        }

        IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            _applicationRoot.OnContextInitialized();
        }

        void OnDestroy()
        {
            if (_applicationRoot != null)
            {
                _applicationRoot.OnContextDestroyed();
            }
        }
    }
}
