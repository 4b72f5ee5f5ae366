/*
 * Spins the object after all Update calls at rotationVector times speed degrees per second; for
 * example, (0,1,0) with speed 90 turns a quarter circle each second.
 */
using UnityEngine;

public class LateUpdateRotateObject : MonoBehaviour 
{
	public Vector3 rotationVector;
	public float speed;

	private Transform _transform;

	void Awake()
	{
		_transform = transform;
	}

	void LateUpdate () 
	{
		var multiplier = Time.deltaTime * this.speed;

		_transform.Rotate (rotationVector.x * multiplier, rotationVector.y *multiplier, rotationVector.z *multiplier);
	}
}
