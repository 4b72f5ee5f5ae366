using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

internal sealed class BattleCameraController : MonoBehaviour, CameraController, IDependencyInjectable
{
    bool _jumping;
    bool _crouching;
    bool _sprinting;
    float _turnSpeed;
    Vector3 _moveDirection;
    bool _cameraControlEnabled = true;
    bool _cloakActive;
    float _cloakDuration;

    [Inject]
    internal IEntityFactory EntityFactory { private get; set; }

    [Inject]
    internal ITargetRegistry PlayerRegistry { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        PlayerRegistry.WhenReady(() => EntityFactory.BuildEntity(PlayerRegistry.GetLocalPlayerId(), new UnitDescriptor(this)));
    }

    void Update()
    {
        if (_cloakActive)
        {
            _cloakDuration -= Time.deltaTime;
            _cloakActive = _cloakDuration > 0f;
        }
    }

    public bool IsJumping()
    {
        return _jumping;
    }

    public void SetJumping(bool jumping)
    {
        _jumping = jumping;
    }

    public bool IsCrouching()
    {
        return _crouching;
    }

    public void SetCrouching(bool crouching)
    {
        _crouching = crouching;
    }

    public bool IsSprinting()
    {
        return _sprinting;
    }

    public void SetSprinting(bool sprinting)
    {
        _sprinting = sprinting;
    }

    public float GetTurnSpeed()
    {
        return _turnSpeed;
    }

    public void SetTurnSpeed(float turnSpeed)
    {
        _turnSpeed = turnSpeed;
    }

    public Vector3 GetMoveDirection()
    {
        return _moveDirection;
    }

    public void SetMoveDirection(Vector3 moveDirection)
    {
        _moveDirection = moveDirection;
    }

    public void SetCameraControlEnabled(bool enabled)
    {
        _cameraControlEnabled = enabled;
    }

    public void ActivateCloakField(bool active)
    {
        _cloakActive = active;
    }

    public bool IsCloakActive()
    {
        return _cloakActive;
    }

    public void SetCloakDuration(float duration)
    {
        _cloakDuration = duration;
    }

    public Vector3 GetCloakPosition()
    {
        return transform.position;
    }

    public void SetCloakPosition(Vector3 position)
    {
        transform.position = position;
    }
}
