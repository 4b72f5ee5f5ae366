using System.Collections;
using UnityEngine;

namespace Svelto.Ticker
{
    internal sealed class TickBehaviour : MonoBehaviour
    {
        internal void Attach(FrameTicker ticker)
        {
            _ticker = ticker;
        }

        void Start()
        {
            StartCoroutine(EndOfFrameLoop());
        }

        void Update()
        {
            if (_ticker != null)
            {
                _ticker.Tick(Time.deltaTime);
            }
        }

        void LateUpdate()
        {
            if (_ticker != null)
            {
                _ticker.LateTick(Time.deltaTime);
            }
        }

        void FixedUpdate()
        {
            if (_ticker != null)
            {
                _ticker.PhysicsTick(Time.fixedDeltaTime);
            }
        }

        IEnumerator EndOfFrameLoop()
        {
            WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();

            while (true)
            {
                yield return endOfFrame;

                if (_ticker != null)
                {
                    _ticker.EndOfFrameTick(Time.deltaTime);
                }
            }
        }

        FrameTicker _ticker;
    }
}
