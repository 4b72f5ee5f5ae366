using UnityEngine;

/// <summary>
/// Calculates hover blade physics and is the main hover blade object. The <seealso cref="CubeHoverBladeGFX"/> script handles the visuals.
/// </summary>
public sealed class CubeHoverBlade : MonoBehaviour, IHoverBladeOwner, IHoverBladeListener, IDisableOffScreen, IRemoteMultiplayer
{
    /// <summary>
    /// Gravity scale for hover blade.
    /// </summary>
    private const float GRAVITY_MULTIPLIER = 2f;

    /// <summary>
    /// Used for threshold in calculating lateral movement physics.
    /// </summary>
    private const float MAX_SPEED_THRESHOLD = 0.25f;

    /// <summary>
    /// Force scalar for adjusting starting position.
    /// </summary>
    private const float HILL_SIDE_THRESHOLD = 0.75f;

    /// <summary>
    /// Threshold for determining if user is trying to move on axis.
    /// </summary>
    private const float NO_INPUT_THRESHOLD = 0.1f;

    /// <summary>
    /// wait time after blades are spawned before any physics are calculated
    /// </summary>
    private const float HOVER_DELAY_TIME = 0.1f;

    /// <summary>
    /// Damping multiplier for different hover states (stop changing height, start changing, etc.)
    /// </summary>
    private const float HOVER_DAMPING_MULTIPLIER = 2f;

    /// <summary>
    /// Low cap for sharp turns by drivers at lowered speeds.
    /// </summary>
    private const float MASS_RATIO_LOWER_CAP = 0.6f;

    /// <summary>
    /// Base lowest CoM for ship as part of hover height calculations.
    /// </summary>
    private const float DEFAULT_LOWEST_COM = -1.5f;

    /// <summary>
    /// Damping ratio lower cap.
    /// </summary>
    private const float MIN_DAMPING_RATIO = 0.1f;

	/// <summary>
	/// threshold for determining if ship is moving forward or backward. the ship has 5 degrees before switching to backward or forward movement
	/// </summary>
    private const float ROTATION_THRESHOLD = 5f;

	/// <summary>
	/// The angular speed at which the apply different turning logic
	/// </summary>
    private const float FULL_SPEED_ROTATION_THRESHOLD = 20f;

	/// <summary>
	/// This the speed is uder this value ship rotation are precise.
	/// </summary>
    private const float STOPPED_SPEED_THRESHOLD = 0.01f;

    /// <summary>
    /// The input system (keyboard, controller, pc, or mobile)
    /// </summary>
    public CubeInput cubeInput { get; private set; }

    /// <summary>
    /// The layer that defines the mask for raycasting
    /// </summary>
    public int raycastLayer { get; private set; }

    /// <summary>
    /// The number of hover blades sharing the Rigidbody
    /// </summary>
    public int numHoverBlades { get; set; }

    /// <summary>
    /// The level of the hover blade
    /// </summary>
    public int level = 1;

    /// <summary>
    /// The mass that a single hover blade can carry
    /// </summary>
    public float bladeCarryMass = 50f;

    /// <summary>
    /// The max height that the hover blade can raise to
    /// </summary>
    public float maxHoverHeight = 4;

    /// <summary>
    /// The speed at which the blade can adjust its height
    /// </summary>
    public float heightChangeSpeed = 1f;

    /// <summary>
    /// The tolerance on the height to adjust
    /// </summary>
    public float heightThreshold = 0.25f;

    /// <summary>
    /// The damping applied when no height change is being applied
    /// </summary>
    public float hoverDamping = 1f;

    /// <summary>
    /// The damping applied when the height is being adjusted
    /// </summary>
    public float heightChangeHoverDamping = 0.5f;

    /// <summary>
    /// The max upward velocity that can result from the hover blade
    /// </summary>
    public float maxVerticalVelocity = 0.2f;

    /// <summary>
    /// The max velocity across the ship
    /// </summary>
    public float maxLateralVelocity = 2f;

    /// <summary>
    /// The acceleration applied in the direction of the input
    /// </summary>
    public float acceleration = 5f;

    /// <summary>
    /// How much drag is applied if the lateral velocity is surpassed
    /// </summary>
    public float exceedMaxVelocityBrake = 10f;

    /// <summary>
    /// How much to resist moving across the lateral axes
    /// </summary>
    public float lateralDamping = 2f;

    /// <summary>
    /// How much torque is applied per input direction
    /// </summary>
    public float turnTorque = 2f;

    /// <summary>
    /// The max angular velocity that can be reached
    /// </summary>
    public float maxAngularVelocity = 1f;

    /// <summary>
    /// The resistance to angular acceleration past the max angular velocity
    /// </summary>
    public float angularDamping = 1f;

    /// <summary>
    /// The hill-side force applied to simulate slipping down hill sides
    /// </summary>
    public float hillSideForce = 5f;

    /// <summary>
    /// offset amount that is added to the RB_T.up to simulate more center of mass is attached to highest hover blade point, which has the most thrust
    /// </summary>
    public float offsetForBetterBalance = 0.5f;

    /// <summary>
    /// how strong the turning is damped when the ship is stopped
    /// </summary>
    public float stoppingTurnDampingScale = 0.09f;

    /// <summary>
    /// how strong the turning is damped when the ship is turning, but slowing down (letting go of buttons)
    /// </summary>
    public float slowingTurnDampingScale = 0.05f;

    /// <summary>
    /// increses turning rotation by this relative scale for small angles (< 5 degrees)
    /// </summary>
    public float smallAngleTurningVelocityScale = 0.02f;

    /// <summary>
    /// decreases turning rotation by this relative scale for very minor angles (<small angles)
    /// </summary>
    public float minorSteeringCorrectionScale = 0.1f;

    /// <summary>
    /// The transform where the thrust (hover height raycast) is applied. This is to simulate the effect of the shape changing the local center of mass for the hover blade
    /// </summary>
    public Transform thrustTransform;

    /// <summary>
    /// The scalar that reduces the effect of each hover blade as more hover blades are added
    /// </summary>
    public DiminishingReturnsScalar diminishingReturns;

    /// <summary>
    /// Initial time that the system spawned. Used to count down until the hover blade physics calculations are applied.
    /// </summary>
    private float _startTime;

    /// <summary>
    /// The cache of transform in the local GameObject
    /// </summary>
    private Transform _T;

    /// <summary>
    /// The initial max lateral velocity for the hover blade. This is used if the hover blade system is using upgrades to re-calculate the max lateral velocity from the initial value
    /// </summary>
    private float _initialMaxLateralVelocity;

    /// <summary>
    /// The hover height that the hover blade is trying to obtain
    /// </summary>
    private float _desiredHoverHeight;

    /// <summary>
    /// The height offset between the thrust transform and the Rigidbody center of mass
    /// </summary>
    private float _COMOffset;

    /// <summary>
    /// The Rigidbody parent object. This is what the hover blade affects.
    /// </summary>
    public Rigidbody RB { get; private set; }

    private Transform _RB_T;

    /// <summary>
    /// The raycast data collected from the hover blade height detection
    /// </summary>
    private RaycastHit _raycastHit;

    /// <summary>
    /// The data that contains all of the movement inputs for the player
    /// </summary>
    private Vector3 _inputVector;

    /// <summary>
    /// Scale for the ratio between the hover blade and the desired height
    /// </summary>
    private float _distanceRatio;

    /// <summary>
    /// The damping ratio calculated through the hover height
    /// </summary>
    private float _hoverDampRatio;

    /// <summary>
    /// The calculated mass ratio for the hover blade
    /// </summary>
    private float _massRatio;

    /// <summary>
    /// The ratio calculated to divy up the computations amongst the different blade counts
    /// </summary>
    private float _numHoverBladeRatio;

    /// <summary>
    /// Returns the <see cref="RaycastHit"/> data of the hover blade
    /// </summary>
    public RaycastHit GetHit()
    {
        return _raycastHit;
    }

    /// <summary>
    /// Returns the <see cref="Transform"/> for the Rigidbody parent
    /// </summary>
    public Transform GetRB_T()
    {
        return _RB_T;
    }

    /// <summary>
    /// Returns the hover height that the hover blade is trying to obtain via the raycast
    /// </summary>
    public float GetDesiredHoverHeight()
    {
        return _desiredHoverHeight;
    }

    /// <summary>
    /// Returns the input for the hover blade. This is used to calculate between input and turning other GameObjects like the gfx for the hover blade.
    /// </summary>
    public Vector3 GetInput()
    {
        return _inputVector;
    }

    /// <summary>
    /// this returns the direction that the shop is rotating in, when it is rotating
    /// </summary>
    public float GetRotationDirection()
    {
        if (Mathf.Abs(_angleToStraight) > ROTATION_THRESHOLD)
        {
            return Mathf.Sign(_angleToStraight);
        }
        return 0;
    }

	/// <summary>
	/// The overclocker manager for the level
	/// </summary>
    internal HoverBladeManager manager { get; set; }

    /// <summary>
    /// returns whether old controls should be used, legacy controls simulates direct control over thrust
    /// </summary>
    internal bool legacyControls { get; set; }

    private bool _functionalEnabled = true;

    /// <param name="enabled"></param>
    public void SetFunctionalsEnabled(bool enabled)
    {
        _functionalEnabled = enabled;
    }

    private float _validGroundScalar = 1f;

    /// <summary>
    /// a directional vector of the direction the ship is trying to move in the forward direction
    /// </summary>
    private Vector3 _forwardMovementDirection = Vector3.zero;
    /// <summary>
    /// a directional vector of the direction the ship is trying to move in the right direction
    /// </summary>
    private Vector3 _rightMovementDirection = Vector3.zero;
    /// <summary>
    /// the angle to drive staright from the current direction (where 0 is straight)
    /// </summary>
    private float _angleToStraight;
    /// <summary>
    /// the angle to the previous camera angle (for keeping track of changes in camera direction) 
    /// </summary>
    private float _angleToPreviousCamPos;
    /// <summary>
    /// whether the ship is rotating and accelerations or decellerations should be applied 
    /// </summary>
    private bool _isRotating = false;

    /// <param name="inputVec"></param>
    /// <param name="directorVec"></param>
    public void SetMovementDirectionParams(Vector3 inputVec, Vector3 directorVec, float angleToStraight, float angleToPrevCamPos, bool isRotating)
    {
        _forwardMovementDirection = inputVec;
        _rightMovementDirection = directorVec;
        _angleToStraight = angleToStraight;
        _angleToPreviousCamPos = angleToPrevCamPos;
        _isRotating = isRotating;
    }

    /// <summary>
    /// Level up hover blade system by overclockers
    /// </summary>
    /// <param name="levelData"></param>
    public void LevelUp(OverclockerLevelData levelData)
    {
        maxLateralVelocity = _initialMaxLateralVelocity * levelData.hoverbladeTopSpeed;
    }

    private void Awake()
    {
        cubeInput = gameObject.AddComponent<CubeInput>();

        _T = gameObject.transform;
        _desiredHoverHeight = maxHoverHeight / 2f;

        raycastLayer = 1 << LayerMasks.LayerIndex14 | 1 << LayerMasks.LayerIndex12;

        _startTime = Time.time;

        _initialMaxLateralVelocity = maxLateralVelocity;
    }

    private void OnEnable()
    {
        if (manager != null)
        {
            _desiredHoverHeight = manager.GetHoverHeight(this);
        }

        _justRespawned = true;
    }

    private void Start()
    {
        RB = GameObjectResolver.AssignOrDefaultRigidbody(_T);
        _RB_T = RB.transform;

        _COMOffset = thrustTransform.position.y - RB.worldCenterOfMass.y;


        if (manager != null)
        {
            manager.SetCubeHoverBladeCOM(_COMOffset);
        }

    }

    /// <summary>
    /// Capture the user input from the controller
    /// </summary>
    private void ProcessInput()
    {
        if (cubeInput.Right)
        {
            _inputVector.x = 1;
        }
        else if (cubeInput.Left)
        {
            _inputVector.x = -1;
        }
        else
        {
            _inputVector.x = 0;
        }

        if (cubeInput.Up)
        {
            _inputVector.y = 1;
        }
        else if (cubeInput.Down)
        {
            _inputVector.y = -1;
        }
        else
        {
            _inputVector.y = 0;
        }

        if (cubeInput.Forward)
        {
            _inputVector.z = 1;
        }
        else if (cubeInput.Back)
        {
            _inputVector.z = -1;
        }
        else
        {
            _inputVector.z = 0;
        }
    }

    /// <summary>
    /// Adjust the height that the hover blade is trying to be based on user input and time
    /// </summary>
    private void CalculateHoverHeight()
    {
        _desiredHoverHeight += (_inputVector.y * heightChangeSpeed) * Time.deltaTime;
        _desiredHoverHeight = Mathf.Clamp(_desiredHoverHeight, 0, (maxHoverHeight * _massRatio));
    }

    /// <summary>
    /// fetches the highest center of mass for the hover blades to divy up the raycasting functionality
    /// </summary>
    private float LowestCOMOffset()
    {
        if (manager != null)
        {
            return manager.GetCubeHoverBladeLowestCenter();
        }
        return DEFAULT_LOWEST_COM;
    }

    /// <summary>
    /// calculates the diminishing returnst value based on number of hover blades
    /// </summary>
    private void CalculateDiminishingReturns()
    {
        diminishingReturns.CalculateDiminishingReturnsScale(numHoverBlades);
    }

    /// <summary>
    /// Recalculate the different scales based on hover height and hover blade count
    /// </summary>
    private void CalculateRatios()
    {
        //Number of blade ratio to split calculations amongst different hover blades
        _numHoverBladeRatio = 1f / numHoverBlades;

        _massRatio = Mathf.Clamp01((1f / (RB.mass * _numHoverBladeRatio) * bladeCarryMass));

        //The hover height scale based on a raycast
        float hoverDistance = 0;
        
        if (Physics.Raycast(thrustTransform.position + Vector3.down * (_COMOffset - LowestCOMOffset()), Vector3.down, out _raycastHit, 50f, raycastLayer))
        {
            hoverDistance = _raycastHit.distance;
        }
        else
        {
            hoverDistance = float.MaxValue;
        }

        if (hoverDistance < (_desiredHoverHeight - heightThreshold))
        {
            _distanceRatio = 2 - hoverDistance / (_desiredHoverHeight - heightThreshold);
        }
        else if (hoverDistance > (_desiredHoverHeight + heightThreshold))
        {
            _distanceRatio = 0;
        }
        else
        {
            _distanceRatio = ((_desiredHoverHeight + heightThreshold) - hoverDistance) /
                             (heightThreshold * 2);
        }


        float validGroundThreshold = maxHoverHeight * _massRatio + heightThreshold;

        if (hoverDistance < validGroundThreshold)
        {
            _validGroundScalar = 1f;
        }
        else
        {
            if (hoverDistance < validGroundThreshold * 2)
            {
                _validGroundScalar = Mathf.Clamp01((2f * validGroundThreshold - hoverDistance) / validGroundThreshold);
            }
            else
            {
                _validGroundScalar = 0f;
            }
        }
        
        if (hoverDistance < (maxHoverHeight * _massRatio))
        {
            _hoverDampRatio = 1;
        }
        else if (hoverDistance > (maxHoverHeight * _massRatio * 2))
        {
            _hoverDampRatio = MIN_DAMPING_RATIO;
        }
        else
        {
            float absToHover = hoverDistance - (maxHoverHeight * _massRatio);
            float hoverBoundsDistance = (maxHoverHeight * _massRatio * 2) - (maxHoverHeight * _massRatio);
            _hoverDampRatio = Mathf.Max(1 - (absToHover / (hoverBoundsDistance)), 0.1f);
        }
    }

    /// <summary>
    /// Apply the force from the hover blade based on the scales and Rigidbody data
    /// </summary>
    private void Hover()
    {
        Vector3 hoverforce = -GRAVITY_MULTIPLIER * RB.mass * _distanceRatio * _numHoverBladeRatio * diminishingReturns.diminishingReturnsValue * Physics.gravity;
        RB.AddForceAtPosition(hoverforce, thrustTransform.position + _RB_T.up * offsetForBetterBalance);
    }

    /// <summary>
    /// Used to initalize different values for when the hover blade is disabled/enabled by a new level
    /// </summary>
    private bool _justRespawned;

    /// <summary>
    /// Calculate the resistance for the initial gravity force based on height and extrapolated Rigidbody data
    /// </summary>
    private void HoverDamping()
    {
        //Initalize with the first frame
        if (_justRespawned)
        {
            _justRespawned = false;
            _lastPos = _T.position;
        }

        //simulate velocity...again ¯\_(ツ)_/¯
        float differenceInTransformPosition = _T.position.y - _lastPos.y;
        _lastPos = _T.position;

        float damp = differenceInTransformPosition / maxVerticalVelocity;
        
        //go faster down than up...I thought it was funny ¯\_(ツ)_/¯
        if (damp < 0)
            damp *= 2;

        float _hoverDamping = hoverDamping;

        if (Mathf.Abs(_inputVector.y) > NO_INPUT_THRESHOLD)
            _hoverDamping = heightChangeHoverDamping;

        //The damping value to apply on the hover blade 
        Vector3 hoverDamp =
            _hoverDamping *
            damp * RB.mass * Physics.gravity * _numHoverBladeRatio * _hoverDampRatio * diminishingReturns.diminishingReturnsValue;
        RB.AddForceAtPosition(hoverDamp, thrustTransform.position + _RB_T.up * offsetForBetterBalance);
    }

    private Vector3 _lastPos;


    /// <summary>
    /// Use the input and other scales to calculate the ammount of movement across the x and z axes (lateral movement)
    /// </summary>
    private void LateralMovement()
    {
        if (legacyControls)
        {
            ApplyLegacyLateralMovement();
        }
        else
        {
            ApplyNewLateralMovement();
        }
    }

    /// <summary>
    /// this does forward lateral movement using the old controls, after they were modified to work with the turning control system
    /// </summary>
    private void ApplyLegacyLateralMovement()
    {
        //if the player is trying to drive forward or back
        if (Mathf.Abs(_inputVector.z) > NO_INPUT_THRESHOLD)
        {
            float scaledMaxLateralVelocity = maxLateralVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);

            //dot product with velocity between the last position of the transform and 
            float velocity = RB.velocity.magnitude *
                             Vector3.Dot(RB.velocity.normalized, _RB_T.forward);

            float modifier;
            //this block throttles the movement if the ship is doing too high of a speed. This can't be overcome through efforts
            if (Mathf.Abs(velocity) < scaledMaxLateralVelocity ||
                Mathf.Sign(velocity) != Mathf.Sign(_inputVector.z))
            {
                modifier = 1f;
            }
            else
            {
                modifier = 1f -
                           Mathf.Clamp01(1f / (scaledMaxLateralVelocity * MAX_SPEED_THRESHOLD) *
                                      (Mathf.Abs(velocity) - scaledMaxLateralVelocity));
            }

            //Get the forward direction of the ship and move in that direction with the scalars and acceleration
            Vector3 vel = modifier * RB.mass * _inputVector.z * _RB_T.forward * acceleration *
                          _numHoverBladeRatio * diminishingReturns.diminishingReturnsValue;
            RB.AddForce(vel);
        }
    }

    private void ApplyNewLateralMovement()
        {

		//if the player is trying to drive forward or back
            if (Mathf.Abs(_inputVector.z) > NO_INPUT_THRESHOLD)
            {
                //calculate the max distance moved per second
                float scaledMaxLateralVelocity = maxLateralVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);
                float velocity = RB.velocity.magnitude *
                             Vector3.Dot(RB.velocity.normalized, _forwardMovementDirection);
                float modifier;

			//this block throttles the movement if the ship is doing too high of a speed. This can't be overcome through efforts
                if (Mathf.Abs(velocity) < scaledMaxLateralVelocity ||
                    Mathf.Sign(velocity) != Mathf.Sign(_inputVector.z))
                {
                    modifier = 1f;
                }
                else
                {
                    modifier = 1f -
                           Mathf.Clamp01(1f / (scaledMaxLateralVelocity * MAX_SPEED_THRESHOLD) *
                                (Mathf.Abs(velocity) - scaledMaxLateralVelocity));
            }

			//Get the current direction of the ship and move in that direction with the scalars and acceleration
                Vector3 vel = modifier * RB.mass * _inputVector.z * _forwardMovementDirection * acceleration *
                          _numHoverBladeRatio * diminishingReturns.diminishingReturnsValue;
                Debug.DrawRay(base.transform.position, vel, Color.magenta);
                RB.AddForce(vel);
            }

            //if the player is trying to drive right or left
            if (Mathf.Abs(_inputVector.x) > NO_INPUT_THRESHOLD)
            {
                //calculate the max distance moved per second
                float scaledMaxLateralVelocity = maxLateralVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);
                float velocity = RB.velocity.magnitude *
                             Vector3.Dot(RB.velocity.normalized, _rightMovementDirection);
                float modifier;

			//this block throttles the movement if the ship is doing too high of a speed. This can't be overcome through efforts
                if (Mathf.Abs(velocity) < scaledMaxLateralVelocity ||
                    Mathf.Sign(velocity) != Mathf.Sign(_inputVector.x))
                {
                    modifier = 1f;
                }
                else
                {
                    modifier = 1f -
                           Mathf.Clamp01(1f / (scaledMaxLateralVelocity * MAX_SPEED_THRESHOLD) *
                                (Mathf.Abs(velocity) - scaledMaxLateralVelocity));
            }

			//Get the current direction of the ship and move in that direction with the scalars and acceleration
                Vector3 vel = modifier * RB.mass * _inputVector.x * _rightMovementDirection * acceleration *
                          _numHoverBladeRatio * diminishingReturns.diminishingReturnsValue;
                Debug.DrawRay(base.transform.position, vel, Color.magenta);
                RB.AddForce(vel);
            }
    }

    /// <summary>
    /// This applies a break anytime the ship is exceeding the maximum velocity
    /// </summary>
    private void ApplyMaxVelocityBrake()
    {
        if (legacyControls)
        {
            ApplyLegacyMaxVelocityBrake();
        }
        else
        {
            ApplyNewMaxVelocityBrake();
        }
    }

    /// <summary>
    /// this applies a brake when the ship is driving forward (legacy controls)
    /// </summary>
    private void ApplyLegacyMaxVelocityBrake()
    {
        //Calculate the maximum velocity
        Vector3 velocity2D = new Vector3(RB.velocity.x, 0f, RB.velocity.z);
        float scaledMaxLateralVelocity = maxLateralVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);

        //If we are going over the max velocity then stop
        if (velocity2D.magnitude > scaledMaxLateralVelocity)
        {
            float distanceMod = 
                (velocity2D.magnitude - scaledMaxLateralVelocity) *
                exceedMaxVelocityBrake * RB.mass *
                _numHoverBladeRatio;
            Vector3 vel = -velocity2D.normalized * distanceMod;
            Debug.DrawRay(base.transform.position, vel, Color.yellow);
            RB.AddForce(vel);
        }
    }

    /// <summary>
    /// this applies a brake when the ship is driving forward (new controls)
    /// </summary>
    private void ApplyNewMaxVelocityBrake()
    {
        //Calculate the maximum velocity
        Vector3 velocity2D = new Vector3(RB.velocity.x, 0f, RB.velocity.z);
        float scaledMaxLateralVelocity = maxLateralVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);

        //If we are going over the max velocity and are accelerating in that direction then stop
        if (velocity2D.magnitude > scaledMaxLateralVelocity)
        {
            Vector3 vel = Vector3.zero;
            float distanceMod =
                (velocity2D.magnitude - scaledMaxLateralVelocity) *
                exceedMaxVelocityBrake * RB.mass *
                _numHoverBladeRatio;
            if (Mathf.Abs(_inputVector.z) > NO_INPUT_THRESHOLD)
                vel += -velocity2D.normalized * distanceMod;
            if (Mathf.Abs(_inputVector.x) > NO_INPUT_THRESHOLD)
                vel += -velocity2D.normalized * distanceMod;
            Debug.DrawRay(base.transform.position, vel, Color.yellow);
            RB.AddForce(vel);
        }
    }

    /// <summary>
    /// Applies a force across the x and z axes that prohibit lateral movement. This will
    /// only apply if the user in not trying to move across the y axis
    /// </summary>
    private void LateralDamping()
    {
        if (legacyControls)
        {
            ApplyLegacyLateralDamping();
        }
        else
        {
            ApplyNewLateralDamping();
        }
    }

    private void ApplyLegacyLateralDamping()
    {
        Vector3 velocity2D = new Vector3(RB.velocity.x, 0f, RB.velocity.z);
        float forwardVelocity = Vector3.Dot(_RB_T.forward, velocity2D) * velocity2D.magnitude;
        float leftVelocity = Vector3.Dot(_RB_T.right, velocity2D) * velocity2D.magnitude;


        //Throttle back the velocity if not pressing input (this simulates air resistance / friction)
        Vector3 damping = -_RB_T.forward * forwardVelocity * lateralDamping * RB.mass * _numHoverBladeRatio * diminishingReturns.diminishingReturnsValue;
        if (Mathf.Abs(_inputVector.z) < NO_INPUT_THRESHOLD)
        {
            RB.AddForce(damping);
        }
        Debug.DrawRay(base.transform.position, damping, Color.blue);

        damping = -_RB_T.right * leftVelocity * lateralDamping * RB.mass * _numHoverBladeRatio * diminishingReturns.diminishingReturnsValue;
        Debug.DrawRay(base.transform.position, damping, Color.blue);
        RB.AddForce(damping);
    }

    private void ApplyNewLateralDamping()
    {
        Vector3 velocity2D = new Vector3(RB.velocity.x, 0f, RB.velocity.z);
        float forwardVelocity = Vector3.Dot(_forwardMovementDirection, velocity2D) * velocity2D.magnitude;
        float rightVelocity = Vector3.Dot(_rightMovementDirection, velocity2D) * velocity2D.magnitude;

		//Throttle back the velocity if not pressing input (this simulates air resistance / friction)
        Vector3 damping;
        if (Mathf.Abs(_inputVector.z) < NO_INPUT_THRESHOLD)
            {
            damping = -_forwardMovementDirection * forwardVelocity * lateralDamping * RB.mass * _numHoverBladeRatio * diminishingReturns.diminishingReturnsValue;
                RB.AddForce(damping);
            Debug.DrawRay(base.transform.position, damping, Color.blue);
            }
        

        if (Mathf.Abs(_inputVector.x) < NO_INPUT_THRESHOLD)
        {
            damping = -_rightMovementDirection * rightVelocity * lateralDamping * RB.mass * _numHoverBladeRatio * diminishingReturns.diminishingReturnsValue;
            RB.AddForce(damping);
            Debug.DrawRay(base.transform.position, damping, Color.blue);
        }
    }

    /// <summary>
    /// Turning the ship by applying torque from a/d keys or left/right arrow keys (legacy controls) <br/>
    /// turning the ship left/right by applying torque from (steering) new controls
    /// </summary>
    private void Turning()
    {
        if (legacyControls)
        {
            ApplyLegacyTurning();
        }
        else
        {
            ApplyNewTurning();
        }
    }

    private void ApplyLegacyTurning()
    {
        if (Mathf.Abs(_inputVector.x) > NO_INPUT_THRESHOLD)
        {
            //The max angular velocity is generally divied up 
            float scaledMaxAngularVelocity = maxAngularVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);
            float inputDirection = _inputVector.x;
            float modifier;
            if (Mathf.Abs(RB.angularVelocity.y) < scaledMaxAngularVelocity ||
                Mathf.Sign(RB.angularVelocity.y) != Mathf.Sign(inputDirection))
            {
                modifier = 1f;
            }
            else
            {
                modifier = 1f -
                          Mathf.Clamp01((1f / (scaledMaxAngularVelocity * MAX_SPEED_THRESHOLD)) *
                                     (Mathf.Abs(RB.angularVelocity.y) - scaledMaxAngularVelocity));
            }

            RB.AddTorque(_RB_T.up * modifier * _validGroundScalar * RB.mass * inputDirection * turnTorque *
                         _numHoverBladeRatio);
        }
    }

    private void ApplyNewTurning()
    {
        Vector3 steeringTorque = Vector3.zero;
        float angleToStraight = Mathf.Abs(_angleToStraight);
        
        float scaledMaxAngularVelocity = maxAngularVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);
        float inputDirection = -_angleToStraight;
        float modifier;
        if (Mathf.Abs(RB.angularVelocity.y) < scaledMaxAngularVelocity ||
            Mathf.Sign(RB.angularVelocity.y) != Mathf.Sign(inputDirection))
        {
            modifier = 1f;
        }
        else
        {
            modifier = 1f -
                      Mathf.Clamp01((1f / (scaledMaxAngularVelocity * MAX_SPEED_THRESHOLD)) *
                                 (Mathf.Abs(RB.angularVelocity.y) - scaledMaxAngularVelocity));
        }
        //apply full turning torque if the angle is more than 20 degrees
        if (angleToStraight > FULL_SPEED_ROTATION_THRESHOLD)
        {
            steeringTorque = _RB_T.up * modifier * _validGroundScalar * RB.mass * inputDirection * turnTorque *
                         _numHoverBladeRatio;
        }

        else if (angleToStraight > ROTATION_THRESHOLD)
        {
            steeringTorque = _RB_T.up * modifier * _validGroundScalar * RB.mass * inputDirection * turnTorque *
                         _numHoverBladeRatio * smallAngleTurningVelocityScale;
        }
        else if (angleToStraight < ROTATION_THRESHOLD && angleToStraight > (ROTATION_THRESHOLD * minorSteeringCorrectionScale))
        {
            steeringTorque = _RB_T.up * modifier * _validGroundScalar * RB.mass * inputDirection * turnTorque *
                         _numHoverBladeRatio * minorSteeringCorrectionScale;
        }

        Debug.DrawRay(base.transform.position, steeringTorque, Color.cyan);
        RB.AddTorque(steeringTorque);

    }

    /// <summary>
    /// Apply a resistance to the angular movement - this simulates no air resistance and no traction physics between the
    /// ground and the hover blade
    /// </summary>
    private void AngularDamping()
    {
        if (legacyControls)
        {
            ApplyLegacyAngularDamping();
        }
        else
        {
            ApplyNewTurningTorqueDamping();
        }
    }

    private void ApplyLegacyAngularDamping()
    {
        float scaledMaxAngularVelocity = maxAngularVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);

        float input = _inputVector.x;
        float damp;
        if (Mathf.Abs(input) > NO_INPUT_THRESHOLD)
        {
            if (Mathf.Sign(input) == Mathf.Sign(RB.angularVelocity.y))
            {
                float velocity = (Mathf.Sign(input) * RB.angularVelocity.y) - scaledMaxAngularVelocity;
                damp = (1f / scaledMaxAngularVelocity) * Mathf.Max(velocity, 0f) * Mathf.Sign(input);
            }
            else
            {
                damp = (1f / scaledMaxAngularVelocity) * RB.angularVelocity.y;
            }
        }
        else
        {
            damp = (1f / scaledMaxAngularVelocity) * RB.angularVelocity.y;
        }

        Vector3 dampingTorque = _RB_T.up * Mathf.Sign(Vector3.Dot(_RB_T.up, Vector3.up)) * -damp * angularDamping * RB.mass *
                                _numHoverBladeRatio;
        RB.AddTorque(dampingTorque);
    }

    private void ApplyNewMaxTurningRateDamping()
    {
        float scaledMaxAngularVelocity = maxAngularVelocity * Mathf.Clamp(_massRatio, MASS_RATIO_LOWER_CAP, _massRatio);

        float damp;
        if (Mathf.Abs(_angleToStraight) > ROTATION_THRESHOLD)
        {
            if (Mathf.Sign(_angleToStraight) != Mathf.Sign(RB.angularVelocity.y))
            {
                float velocity = (Mathf.Sign(-_angleToStraight) * RB.angularVelocity.y) - scaledMaxAngularVelocity;
                damp = (1f / scaledMaxAngularVelocity) * Mathf.Max(velocity, 0f) * Mathf.Sign(-_angleToStraight);
            }
            else
            {
                damp = (1f / scaledMaxAngularVelocity) * RB.angularVelocity.y;
            }
        }
        else
        {
            damp = (1f / scaledMaxAngularVelocity) * RB.angularVelocity.y;
        }

        Vector3 dampingTorque = _RB_T.up * Mathf.Sign(Vector3.Dot(_RB_T.up, Vector3.up)) * -damp * angularDamping * RB.mass *
                                _numHoverBladeRatio;
        RB.AddTorque(dampingTorque);
    }

    /// <summary>
    /// this applies a large brake when the ship isn't being steered and is still rotating (new controls)
    /// </summary>
    private void ApplyNewStoppingTorque()
    {
        float rotationToStop = Vector3.Dot(RB.angularVelocity, RB.transform.up);
        if (Mathf.Abs(rotationToStop) > STOPPED_SPEED_THRESHOLD)
        {
            float angleToStraight = Mathf.Abs(_angleToStraight);
            float angleToPreviousCamPos = Mathf.Abs(_angleToPreviousCamPos);
            Vector3 antiTorque = Vector3.zero;
            if (angleToStraight < ROTATION_THRESHOLD && angleToPreviousCamPos <= ROTATION_THRESHOLD * 0.4f)
            {
                antiTorque = RB.transform.up * rotationToStop * -stoppingTurnDampingScale * _numHoverBladeRatio;
            }
            else if (angleToStraight < ROTATION_THRESHOLD * 2 && angleToPreviousCamPos <= ROTATION_THRESHOLD * 0.4f)
            {
                antiTorque = RB.transform.up * rotationToStop * -slowingTurnDampingScale * _numHoverBladeRatio;
            }

            RB.AddTorque(antiTorque, ForceMode.VelocityChange);
        }
    }

    private void ApplyNewTurningTorqueDamping()
    {
        ApplyNewMaxTurningRateDamping();
        ApplyNewStoppingTorque();
    }

    /// <summary>
    /// Apply lateral force based on hillSide angle throttled by a normalization between the limits to stop running in place on
    /// non-flat surfaces
    /// </summary>
    private void HillSideForce()
    {
        float normalUp = Vector3.Dot(_raycastHit.normal, Vector3.up);
        float throttler = Mathf.Clamp01(MAX_SPEED_THRESHOLD + normalUp);

        Vector3 hillSideDirection = Vector3.Cross(Vector3.Cross(_raycastHit.normal, Vector3.up), _raycastHit.normal);

        RB.AddForce(-hillSideDirection * hillSideForce * throttler * RB.mass * _numHoverBladeRatio);
    }

    private void Update()
    {
        ProcessInput();
    }

    private void FixedUpdate()
    {
        //Count down before applying physics to wait for the hover blade GFX to instantiate and the Rigidbody to stabilize
        if (Time.time < _startTime + HOVER_DELAY_TIME)
        {
            return;
        }

        if (RB != null)
        {
            if (!isRemotePlayer)
            {
                if (RB.isKinematic == false && _functionalEnabled && numHoverBlades > 0)
                {
                    CalculateDiminishingReturns();
                    CalculateRatios();
                    CalculateHoverHeight();
                    Hover();
                    HoverDamping();
                    LateralMovement();
                    ApplyMaxVelocityBrake();
                    LateralDamping();
                    Turning();
                    AngularDamping();
                    HillSideForce();
                }
            }
            _lastPos = _T.position;
        }
    }

    public bool isRemotePlayer { private get; set; }
}
