/*
 * Derives size, wheelbase and speed limits for a wheeled vehicle from its rigidbody, wheel
 * transforms and CubeWheel parts. The constructor computes everything once. The getters then
 * return the stored values or ratios built from the rigidbody's current velocity.
 */
using UnityEngine;
using Svelto.DataStructures;

sealed class VehicleDynamics
{
    internal VehicleDynamics(GameObject goRoot, FasterList<Transform> wheels, float minSpeed, float maxAngle)
    {
        rigidBody = goRoot.GetComponentInChildren<Rigidbody>();

        CubeWheel[] cubeWheels = goRoot.GetComponentsInChildren<CubeWheel>();

        // At least two positions are needed, since index 0 and index 1 are read below.
        Vector3[] wheelsL0 = ShotKeyFactory.GetPositions(wheels);
        
        for (int i = 0; i < 3; i++)
        {
            // Each axis extent is the second position minus the first. For example, z of -1 and 2
            // gives an extent of 3.
            Extents[i] = wheelsL0[1][i] - wheelsL0[0][i];

            if (Extents[i] <= 0)
                Extents[i] = 1;
        }

        Vector3 cm = rigidBody.worldCenterOfMass;

        SetWheelbase(wheelsL0[1].z - cm.z);
        // With a center-of-mass height of 0.5 and a y extent of 2, this gives 0.5.
        cogToGround = cm.y * 2 / Extents.y;

        this.minSpeed = minSpeed; 

        this.maxAngle = maxAngle * Mathf.Deg2Rad;
        if (this.maxAngle == 0)
            this.maxAngle = 360;

        maxWheelSpeed = 0f;
        foreach (CubeWheel wheel in cubeWheels)
            maxWheelSpeed = Mathf.Max(wheel.maxRPM, maxWheelSpeed);

        // With no CubeWheels or zero RPM, the divisor falls back to minSpeed, or to 100000 when
        // that is also zero.
        if (maxWheelSpeed == 0)
        {
            if (this.minSpeed == 0)
                maxWheelSpeed = 100000;
            else
                maxWheelSpeed = this.minSpeed;
        }
    }

    public Vector3 Extents;
    
    public float GetCenterOffset()
    {
        return _wheelbase;
    }

    void SetWheelbase(float value)
    {
        _wheelbase = value;
    }

    public float GetForwardSpeed()
    {
        Vector3 localVelocity = Quaternion.Inverse(rigidBody.transform.rotation) * rigidBody.velocity;
        return localVelocity.z;
    }
    
    public float GetNormalizedSpeed()
    {
        Vector3 localVelocity = Quaternion.Inverse(rigidBody.transform.rotation) * rigidBody.velocity;
        // Example: with minSpeed 2 and maxWheelSpeed 50, a forward speed of 10 gives 0.2, while
        // 1.5 or reversing gives 0.
        return localVelocity.z < minSpeed ? 0 : localVelocity.z / maxWheelSpeed;
    }
    
    public float GetAngularRatio()
    {
        return Mathf.Abs(rigidBody.angularVelocity.y) / maxAngle;
    }

    public float GetHeightFactor()
    {
        return cogToGround;
    }

    private Rigidbody rigidBody;
    private float _wheelbase;
    private float cogToGround = 1f;
    private float minSpeed;
    private float maxAngle = 1f;
    private float maxWheelSpeed = 1f;
}
