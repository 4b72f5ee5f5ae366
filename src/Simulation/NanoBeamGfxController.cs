using Fabric;
using UnityEngine;

namespace Simulation
{
    public class NanoBeamGfxController : MonoBehaviour
    {
        public float MaxRange { get; set; }

        public GameObject HitSelfEffect { get; set; }
        public GameObject DustImpactEffect { get; set; }
        public GameObject MuzzleFlashAttack { get; set; }

        public string LaserStart { get; set; }
        public string LaserEnd { get; set; }
        public string LaserLoop { get; set; }
        public string DisruptorStart { get; set; }
        public string DisruptorEnd { get; set; }
        public string DisruptorLoop { get; set; }
        public string AudioHitGround { get; set; }

        public void InitialiseBeamEffects()
        {
            _beam = GetComponentInChildren<NanoBeamGfx>();
            if (_beam != null)
            {
                _beam.MaxRange = MaxRange;
            }
            SetEffect(HitSelfEffect, false, Vector3.zero, Vector3.zero);
            SetEffect(DustImpactEffect, false, Vector3.zero, Vector3.zero);
            SetEffect(MuzzleFlashAttack, false, Vector3.zero, Vector3.zero);
            _isFiring = false;
            _isDisrupting = false;
            _isHittingGround = false;
        }

        internal void StartBeam(Vector3 endPosition, float beamDist, ref BeamState beamState, Vector3 normal)
        {
            _isFiring = true;
            float range = ClampRange(beamDist);
            if (_beam != null)
            {
                _beam.StartBeam(range);
            }
            if (MuzzleFlashAttack != null)
            {
                MuzzleFlashAttack.SetActive(true);
            }
            PlaySound(LaserStart);
            PlaySound(LaserLoop);
            UpdateBeam(endPosition, beamDist, ref beamState, normal);
        }

        internal void UpdateBeam(Vector3 endPosition, float beamDist, ref BeamState beamState, Vector3 normal)
        {
            if (!_isFiring)
            {
                return;
            }
            if (_beam != null)
            {
                _beam.UpdateBeam(endPosition, ClampRange(beamDist));
            }

            bool hitSelf = beamState.isValidHit && beamState.isSelfShot;
            SetEffect(HitSelfEffect, hitSelf, endPosition, normal);

            bool hitGround = beamState.isValidHit && beamState.targetType == TargetType.Environment;
            SetEffect(DustImpactEffect, hitGround, endPosition, normal);
            if (hitGround && !_isHittingGround)
            {
                PlaySound(AudioHitGround);
            }
            _isHittingGround = hitGround;

            bool disrupting = beamState.isEnemyShot && !beamState.isSelfShot && !beamState.isMiss;
            if (disrupting && !_isDisrupting)
            {
                PlaySound(DisruptorStart);
                PlaySound(DisruptorLoop);
            }
            else if (!disrupting && _isDisrupting)
            {
                StopSound(DisruptorLoop);
                PlaySound(DisruptorEnd);
            }
            _isDisrupting = disrupting;
        }

        public void StopBeam()
        {
            if (_beam != null && _beam.IsActive)
            {
                _beam.StopBeam();
            }
            SetEffect(HitSelfEffect, false, Vector3.zero, Vector3.zero);
            SetEffect(DustImpactEffect, false, Vector3.zero, Vector3.zero);
            SetEffect(MuzzleFlashAttack, false, Vector3.zero, Vector3.zero);
            if (_isDisrupting)
            {
                StopSound(DisruptorLoop);
                PlaySound(DisruptorEnd);
            }
            if (_isFiring)
            {
                StopSound(LaserLoop);
                PlaySound(LaserEnd);
            }
            _isFiring = false;
            _isDisrupting = false;
            _isHittingGround = false;
        }

        float ClampRange(float beamDist)
        {
            if (MaxRange > 0f && beamDist > MaxRange)
            {
                return MaxRange;
            }
            return beamDist;
        }

        void SetEffect(GameObject effect, bool active, Vector3 position, Vector3 normal)
        {
            if (effect == null)
            {
                return;
            }
            if (active)
            {
                effect.transform.position = position;
                if (normal != Vector3.zero)
                {
                    effect.transform.rotation = Quaternion.LookRotation(normal);
                }
            }
            if (effect.activeSelf != active)
            {
                effect.SetActive(active);
            }
        }

        void PlaySound(string soundEvent)
        {
            if (!string.IsNullOrEmpty(soundEvent) && EventManager.Instance != null)
            {
                EventManager.Instance.PostEvent(soundEvent, EventAction.PlaySound, null, gameObject);
            }
        }

        void StopSound(string soundEvent)
        {
            if (!string.IsNullOrEmpty(soundEvent) && EventManager.Instance != null)
            {
                EventManager.Instance.PostEvent(soundEvent, EventAction.StopSound, null, gameObject);
            }
        }

        NanoBeamGfx _beam;
        bool _isFiring;
        bool _isDisrupting;
        bool _isHittingGround;
    }
}
