/*
 * Snaps this object onto target's position in LateUpdate, after every Update has run.
 */
using UnityEngine;

public class MatchPosition : MonoBehaviour
{
    public Transform target; 
    Transform _transform;

    void Awake()
    {
        _transform = transform;
    }

    void LateUpdate()
    {
        _transform.position = target.position;
    }
}
