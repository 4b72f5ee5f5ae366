/*
 * Drives the beam's visuals. StartBeam and UpdateBeam stretch the object along z to range times
 * beamScaleFactor and rescale the material's texture to match, and UpdateBeam also aims the beam
 * at the hit point. Update scrolls the texture every frame. StartBeam and StopBeam toggle the game
 * object, so scrolling runs only between them.
 */
using UnityEngine;

namespace Simulation
{
    public class NanoBeamGfx : MonoBehaviour
    {
        public Transform beam;
        public float beamPeriod = 3.0f;
        public float beamScaleFactor = 2.5f;

        public bool IsActive { get { return _isActive; } }

        public float MaxRange { get; set; }

        float _beamTimer = 0.0f;
        Material _beamMaterial;
        Vector3 _hitPosition;
        Transform _cameraTransform;
        float _initialBeamTexScale = 0f;

        bool _isActive;

        void Awake()
        {
            _cameraTransform = Camera.main.transform;
            // Awake needs a main camera and a MeshRenderer under beam. Reading materials gives
            // this renderer its own material copy, so texture edits leave the shared material
            // unchanged.
            _beamMaterial = beam.GetComponentInChildren<MeshRenderer>().materials[0];
            _initialBeamTexScale = _beamMaterial.mainTextureScale.y;
        }

        public void StartBeam(float range)
        {
            _beamTimer = 0;
            gameObject.SetActive(true);
            _isActive = true;
            var t = transform;
            var scale = t.localScale;
            // For example, a range of 10 with the default factor of 2.5 gives a z scale of 25.
            scale.z = range * beamScaleFactor;
            t.localScale = scale;
            UpdateScale();
        }

        public void StopBeam()
        {
            _isActive = false;
            gameObject.SetActive(false);
        }

        public void UpdateBeam(Vector3 hitPosition, float range)
        {
            var t = transform;
            _hitPosition = hitPosition;
            
            float z = range * beamScaleFactor;
            var scale = t.localScale;
            scale.z = z;
            t.localScale = scale;

            UpdateScale();
            UpdateFaceCamera();
        }

        void Update()
        {
            _beamTimer += Time.deltaTime;
            float absBeamPeriod = Mathf.Abs(beamPeriod);

            // Wraps the timer into one period, so with beamPeriod 3 a timer of 3.2 becomes 0.2.
            // beamPeriod must be non-zero, because the texture step divides by it.
            if (_beamTimer > absBeamPeriod) _beamTimer -= absBeamPeriod;
            
            UpdateBeamTexture();
        }

        void UpdateBeamTexture()
        {
            // A positive period gives offsets rising from 0 to 1, for example 1.5 / 3 = 0.5. A
            // negative period scrolls the texture the other way.
            float currentBeamPos = _beamTimer / beamPeriod;
            _beamMaterial.mainTextureOffset = new Vector2(0, currentBeamPos);
        }

        void UpdateFaceCamera()
        {
            var dir = _cameraTransform.position - beam.position;
            // The up vector points toward the camera, so the beam turns its face to the viewer
            // while pointing at the hit.
            beam.LookAt(_hitPosition, dir);
        }

        void UpdateScale()
        {
            var scaleZ = transform.localScale.z;
            var texScale = _beamMaterial.mainTextureScale;
            // Tiles the texture in proportion to length. A z scale of 25 with an initial y scale
            // of 0.1 gives 2.5, which keeps texel density steady as the beam stretches.
            texScale.y = scaleZ * _initialBeamTexScale;

            _beamMaterial.mainTextureScale = texScale;
            _beamMaterial.SetTextureScale(StringResolver.ResolveString(1518507090), texScale);
            _beamMaterial.SetTextureScale(StringResolver.ResolveString(1518507086), texScale);
        }

        void OnDisable()
        {
        }
    }
}
