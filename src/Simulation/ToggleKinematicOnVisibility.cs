/*
 * Switches a projectile's Rigidbody between simulated and kinematic depending on whether it is
 * near the camera or inside a viewport widened by zoom. Thresholds come from
 * InitialiseKinematicOnVisibilitySettings. Start sets the initial physics state, and Update
 * re-tests IsVisible every frame, changing the body only when visibility changes.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public sealed class ToggleKinematicOnVisibility : MonoBehaviour
    {
        [Inject]
        internal ZoomProvider zoom { private get; set; }

        /// <summary>
        /// True while the body is held kinematic; it also chooses which tolerance and distance
        /// IsVisible applies, so becoming active and becoming inactive use separate thresholds.
        /// </summary>
        public bool isPaused { get; private set; }
        /// <summary>
        /// When false, isPaused is still tracked but the Rigidbody is never touched; Awake resets
        /// this to true.
        /// </summary>
        public bool toggleRB { private get; set; }

        private float _cameraLowerInactivityDistance;
        private float _cameraUpperInactivityDistance;
        private float _maxCameraActivityDistance;
        private float _sqrMaxCameraActivityDistance;
        private float _findViewportTolerance = 0.2f;
        private float _loseViewportTolerance = 0.1f;

        private Rigidbody _rb;
        private Camera mainCam;
        private Transform mainCamTransform;

        private void Awake()
        {
            toggleRB = true;
            isPaused = false;
            _rb = GetComponent<Rigidbody>();
            mainCam = Camera.main;
            mainCamTransform = mainCam.transform;
        }

        private void Start()
        {
            if (toggleRB)
            {
                var visible = IsVisible();
                _rb.isKinematic = !(visible);
                _rb.useGravity = visible;
            }
        }

        public void InitialiseKinematicOnVisibilitySettings(KinematicOnVisibilitySettings kos)
        {
            _findViewportTolerance = kos.findViewportTolerance;
            _loseViewportTolerance = kos.loseViewportTolerance;
            _cameraLowerInactivityDistance = kos.cameraLowerInactivityDistance;
            _cameraUpperInactivityDistance = kos.cameraUpperInactivityDistance;
            _maxCameraActivityDistance = kos.maxCameraActivityDistance;
            // Until this runs every distance is zero, so the maximum-distance test fails anywhere
            // away from the camera position and the body stays kinematic.
            _sqrMaxCameraActivityDistance = _maxCameraActivityDistance * _maxCameraActivityDistance;
        }

        private void Update()
        {
            if (mainCam == null) { return; }
            var newIsPaused = IsVisible();
            // isPaused should be the inverse of visibility, so equal values mean it is stale: for
            // example, being visible while paused clears isPaused and restores gravity and
            // simulation.
            if (isPaused == newIsPaused)
            {
                isPaused = !newIsPaused;
                if (toggleRB)
                {
                    _rb.isKinematic = !(newIsPaused);
                    _rb.useGravity = newIsPaused;
                }
            }
        }

        private bool IsVisible()
        {
            var zoomLevel = zoom.level;
            // A zero zoom is treated as 1 so the tolerance and distance limit below don't collapse
            // to zero.
            if (zoomLevel == 0f) { zoomLevel = 1f; }
            var viewPortPos = mainCam.WorldToViewportPoint(_rb.worldCenterOfMass);
            var tolerance = (isPaused ? _findViewportTolerance : _loseViewportTolerance) * zoomLevel;
            // With a tolerance of 0.2 at zoom 2, viewport x and y may run from -0.4 to 1.4, and z
            // >= 0 requires the point to be in front of the camera.
            bool isActive = viewPortPos.y >= -tolerance && viewPortPos.y <= 1 + tolerance && viewPortPos.x >= -tolerance && viewPortPos.x <= 1 + tolerance &&
                viewPortPos.z >= 0;
            var sqrDistanceFromCamera = (_rb.worldCenterOfMass - mainCamTransform.position).sqrMagnitude;
            if (isPaused)
            {
                isActive |= sqrDistanceFromCamera <= _cameraLowerInactivityDistance * _cameraLowerInactivityDistance;
            }
            else
            {
                isActive |= sqrDistanceFromCamera <= _cameraUpperInactivityDistance * _cameraUpperInactivityDistance;
            }

            // Being close to the camera still can't pass this cap; the squared limit is scaled by
            // zoom, so a maximum of 100 at zoom 4 allows a distance of 200.
            var result = isActive && sqrDistanceFromCamera <= _sqrMaxCameraActivityDistance * zoomLevel;

            return result;
        }
    }
}
