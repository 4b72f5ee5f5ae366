using UnityEngine;

namespace Simulation
{
    internal sealed class WeaponAfterEffectsMonoBehaviour : MonoBehaviour, IRecoilForceComponent, ICameraShakeComponent, IZoomComponent, IRigidBodyComponent, IWeaponFiringAudioComponent, IWeaponNoFireAudioComponent
    {
        public float recoil;
        public CameraShake shake;
        public float shakeDuration;
        public float shakeMagnitude;
        public bool shakeEnabled;
        public float zoomedFieldOfView;
        public bool zoomable;
        public string firingSound;
        public string noFireSound;

        public float recoilForce { get { return recoil; } }

        public CameraShake cameraShake { get { return shake; } }
        public float cameraShakeDuration { get { return shakeDuration; } }
        public float cameraShakeMagnitude { get { return shakeMagnitude; } }
        public bool camShakeEnabled { get { return shakeEnabled; } }

        public float zoomedFov { get { return zoomedFieldOfView; } }
        public bool canZoom { get { return zoomable; } }
        public bool isZoomed { get; set; }

        public Rigidbody rb { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        public string firingAudio { get { return firingSound; } }

        public string noFireAudio { get { return noFireSound; } }
    }
}
