/*
 * Animates a vehicle wheel's visuals on every physics step: steering angle, spin, suspension
 * height and suspension arms. Start finds the vehicle's rigidbody through the injected registries
 * and adds look-at and stretch helpers to the arm transforms. SetWheelColliderInfo supplies the
 * radius and suspension travel. It has to run before Start, because Start derives the inverse
 * circumference from the radius only once. FixedUpdate then calls UpdateSpeed, UpdateRotation and
 * UpdateWheelGFX in that order, since the later two read the speed and reversing flag the first
 * one sets.
 */
using UnityEngine;
using Svelto.IoC;
using System.Linq;

namespace Simulation
{
    public sealed class IndependentWheelGraphics : MonoBehaviour, IDisableOffScreen, IWheelColliderInfo
    {
        /// <summary>
        /// Per-step factor for an airborne wheel's spin when no throttle is held; a speed of 1.0
        /// falls to 0.97, then to about 0.941.
        /// </summary>
        private const float WHEEL_SLOW_DOWN_RATE = 0.97f;
        /// <summary>
        /// Per-step growth of an airborne wheel's spin while throttle is held; a speed of 1.0
        /// becomes 1.04.
        /// </summary>
        private const float WHEEL_SPEED_UP_RATE = 1.04f;

        public Transform wheelToRotate;
        public Transform wheelVerticalPosition;
        public Transform lowerSuspensionArmLook;
        public Transform lowerSuspensionStretchTarget;
        public Transform upperSuspensionArmLook;
        public Transform upperSuspensionArmWheelSide;
        public Transform steeringNode;
        public Transform baseRotation;
        public Vector3   rotationAxis = Vector3.forward;

        private Transform T;
        private float _distanceToGround;
        private int _raycastLayer;
        private float _radius;
        /// <summary>
        /// Starts at 1 and stays there if the radius is not positive, so the spin calculation never
        /// divides by zero.
        /// </summary>
        private float _invCircumfrence = 1.0f;
        private float _rpm;
        private WheelHit _wheelHit;
        private RaycastHit _raycastHit;
        /// <summary>
        /// Starts at the world origin, so the first step measures its speed from there.
        /// </summary>
        private Vector3 _prevPos;
        private float _speed;
        private float _prevSpeed;
        private Quaternion _prevRotation;
        /// <summary>
        /// Used as the ground distance when the raycast misses and as the upper clamp on that
        /// distance. SetWheelColliderInfo replaces this default.
        /// </summary>
        private float _fullSuspensionDistance = 0.32f; //radius included
        private float _steerAngle;
        private float _maxSteeringAngle;
        private float _maxRPM;
        private float _wheelForwardOffset;
        /// <summary>
        /// Multiplies the per-step yaw change of wheels that infer their steering. One degree of
        /// body yaw in a step becomes ten degrees of steer before clamping.
        /// </summary>
        private float _steerScale = 10.0f;

        private CubeWheel _cubeWheel;
        private Transform _rbTransform;
        private Rigidbody _rigidBody;
        private IMachineControl _inputWrapper;

        private int _owner;
        private bool _destroyed = false;

        private bool _oppositeDrivingSeat;
        private bool _reversing;

        [Inject]
        internal TargetRigidbodyRegistry rigidbodyContainer { private get; set; }

        [Inject]
        internal GameObjectMap machineRootContainer { private get; set; }

        /// <summary>
        /// Converts the collider's radius and suspension travel into world units using the wheel
        /// object's x scale. For example, radius 0.5, suspension 0.2 and scale 2 give _radius 1 and
        /// _fullSuspensionDistance 1.4. _wheelForwardOffset is the wheel's height above the cube
        /// root along the root's up axis; UpdateWheelGFX adds it back along this transform's up.
        /// </summary>
        void IWheelColliderInfo.SetWheelColliderInfo(WheelColliderData wheelColliderData)
        {
            float scale, suspensionDistanceWithScale;

            scale = wheelColliderData.wheelObj.lossyScale.x;
            suspensionDistanceWithScale = (wheelColliderData.suspensionDistance) * scale;

            _radius = wheelColliderData.radius * scale;
            _fullSuspensionDistance = _radius + suspensionDistanceWithScale;

            _wheelForwardOffset = Vector3.Dot(wheelVerticalPosition.position - wheelColliderData.cubeRoot.position, wheelColliderData.cubeRoot.up);
        }

        void IWheelColliderInfo.WheelColliderActivated()
        {
        }

        void Awake()
        {
            T = transform;
        }

        void Start()
        {
            GameObject gob;
            int instanceId;

            // Resolves the vehicle's rigidbody from the machine root through the two injected
            // registries. Its transform supplies the forward, up and right axes for every later
            // step, and it also carries the input component.
            gob = GameObjectResolver.GetMachineRootGameObject(transform);
            instanceId = machineRootContainer.GetId(TargetType.Player, gob);
            _rigidBody = rigidbodyContainer.GetRigidbody(TargetType.Player, instanceId);
            _rbTransform = _rigidBody.transform;
            _inputWrapper = _rbTransform.GetComponent<IMachineControl>();
            _cubeWheel = GetComponent<CubeWheel>();

            _maxSteeringAngle = _cubeWheel.maxSteeringAngle;
            _maxRPM = _cubeWheel.maxRPM;

            // Because the suspension is on the left side for the Valk while we have to rotate the wheel and steering node.
            // We have to properly adjust the steering and reversing direction.
            _oppositeDrivingSeat = Vector3.Dot(transform.up, _rbTransform.right) < 0;

            _raycastLayer = LayerMasks.LayerMask03;

            // An arm gets a look-at helper only when both of the transforms it needs are assigned.
            // The lower arm always gets a stretch helper as well, and its look-at is the only one
            // initialised with true.
            SuspensionLookAt lookAt = null;

            if (upperSuspensionArmWheelSide != null && upperSuspensionArmLook != null)
            {
                lookAt = upperSuspensionArmWheelSide.gameObject.AddComponent<SuspensionLookAt>();
                lookAt.InitialiseLook(upperSuspensionArmLook, baseRotation, false);
            }

            if (upperSuspensionArmLook != null && wheelVerticalPosition != null)
            {
                lookAt = upperSuspensionArmLook.gameObject.AddComponent<SuspensionLookAt>();
                lookAt.InitialiseLook(wheelVerticalPosition, baseRotation, false);
            }

            if (lowerSuspensionArmLook != null)
            {
                if (wheelVerticalPosition != null)
                {
                    lookAt = lowerSuspensionArmLook.gameObject.AddComponent<SuspensionLookAt>();
                    lookAt.InitialiseLook(wheelVerticalPosition, baseRotation, true);
                }

                SuspensionStretch stretch = lowerSuspensionArmLook.gameObject.AddComponent<SuspensionStretch>();
                stretch.InitialiseStretch(lowerSuspensionStretchTarget);
            }

            // For example, radius 0.5 gives 1 / (2π × 0.5) ≈ 0.318 revolutions per unit travelled.
            if(_radius > 0)
            {
                _invCircumfrence = 1.0f / (2 * Mathf.PI * _radius);
            }
        }

        void FixedUpdate()
        {
            // Skipped until Start has found the rigidbody transform.
            if (_destroyed || _rbTransform == null)
                return;

            UpdateSpeed();
            UpdateRotation();
            UpdateWheelGFX();
        }

        private void UpdateRotation()
        {
            // Local wheels copy the steer angle from CubeWheel. Remote players' wheels, and wheels
            // without a CubeWheel, infer it from how far the body turned.
            if (_cubeWheel == null || _cubeWheel.isRemotePlayer)
            {
                UpdateVelocityBasedRotation();
            }
            else
            {
                UpdateWheelBasedRotation();
            }
        }

        private void UpdateWheelBasedRotation()
        {
            _steerAngle = Mathf.Clamp(_cubeWheel.steerAngle, -_maxSteeringAngle, _maxSteeringAngle);
        }

        private void UpdateVelocityBasedRotation()
        {
            Quaternion currentRotation = _rbTransform.rotation;
            // Measures the rotation since the last step. Its yaw, folded from 0–360 into −180–180,
            // is this step's turn. For example, a yaw of 358 becomes −2, which is scaled to −20
            // and then clamped to the maximum steer angle.
            Quaternion deltaRotation = currentRotation * Quaternion.Inverse(_prevRotation);

            _steerAngle = deltaRotation.eulerAngles.y;

            if (_steerAngle > 180.0f)
                _steerAngle -= 360.0f;

            // Wheels ahead of the centre of mass steer the opposite way to rear wheels, and
            // reversing flips the sign again.
            bool frontWheel = transform.localPosition.z < _rigidBody.centerOfMass.z;

            if (frontWheel)
                _steerAngle = -_steerAngle;

            if (_reversing)
                _steerAngle = -_steerAngle;

            _steerAngle = Mathf.Clamp(_steerAngle * _steerScale, -_maxSteeringAngle, _maxSteeringAngle);
            _prevRotation = currentRotation;
        }

        private void UpdateSpeed()
        {
            // Speed is the distance moved this step projected onto the vehicle's forward axis, so
            // it is per step, not per second. The reversing flag is taken before the opposite-seat
            // flip, so it follows the vehicle's true direction.
            Vector3 tpos = T.position;
            Vector3 dir = tpos - _prevPos;

            _speed = Vector3.Dot(dir, _rbTransform.forward);
            _reversing = _speed < 0;

            if (_oppositeDrivingSeat)
                _speed = -_speed;

            _prevPos = tpos;
        }

        private void UpdateWheelGFX()
        {
            // The ray reaches one radius past full suspension, but the result is clamped to full
            // suspension, so a miss and a far hit give the same height.
            bool isGrounded = Physics.Raycast(T.position, Vector3.down, out _raycastHit, _fullSuspensionDistance + _radius, _raycastLayer);

            if (isGrounded)
            {
                _distanceToGround = _raycastHit.distance;
            }
            else
            {
                _distanceToGround = _fullSuspensionDistance;
            }

            float localDistance = Mathf.Clamp(_distanceToGround, 0, _fullSuspensionDistance);

            if (wheelVerticalPosition != null)
            {
                // Places the wheel centre (localDistance − radius) below this transform along the
                // body's up, plus the forward offset along this transform's up. For example, a hit
                // at 0.9 with radius 0.5 lowers the wheel by 0.4.
                Vector3 pos = T.position + T.up * _wheelForwardOffset - (localDistance - _radius) * _rbTransform.up;
                wheelVerticalPosition.position = pos;
            }

            //rotate the wheel straight, not adjusted for ground normal
            if (steeringNode != null)
            {
                steeringNode.localRotation = Quaternion.AngleAxis(_steerAngle, Vector3.up);
            }

            if (wheelToRotate != null)
            {
                //rotate wheel
                //damp the inverse speed rotation
                if (!isGrounded)
                {
                    // In the air, holding throttle grows the spin 4% per step from at least 0.01.
                    // The direction comes from the throttle sign and which side the wheel faces.
                    // Once the spin reaches _maxRPM × radius, the measured speed is kept instead.
                    // With no throttle, the spin decays 3% per step, taking whichever of that and
                    // the measured speed is smaller.
                    if (_inputWrapper.forwardAxis != 0f)
                    {
                        //increase wheel rotation speed
                        float speed = Mathf.Max(Mathf.Abs(_prevSpeed) * WHEEL_SPEED_UP_RATE, 0.01f);

                        //don't let the wheel exceed it's realistic max speed
                        float maxWheelSpeed = _maxRPM * _radius;
                        if (speed < maxWheelSpeed)
                        {
                            float s = Mathf.Sign(Vector3.Dot(T.right, _rbTransform.forward) * _inputWrapper.forwardAxis);
                            _speed = speed * s;
                        }
                    }
                    else
                    {
                        float slowDownSpeed = _prevSpeed * WHEEL_SLOW_DOWN_RATE;
                        if (Mathf.Abs(slowDownSpeed) < Mathf.Abs(_speed))
                        {
                            _speed = slowDownSpeed;
                        }
                    }
                }

                // _rpm is revolutions this step, not per minute, and ×360 turns it into degrees.
                // For example, 0.1 units at radius 0.5 gives ≈0.0318 turns, about 11.5°.
                // _prevSpeed is updated only when wheelToRotate is assigned.
                _rpm = _speed * _invCircumfrence;
                _prevSpeed = _speed;

                wheelToRotate.Rotate(rotationAxis, _rpm * 360f, Space.Self);
            }
        }
    }
}
