/*
 * Destroys every Rigidbody found on each given transform and its active children, and stores the
 * root object. Object.Destroy removes the components at the end of the current frame rather than
 * at once.
 */
using Svelto.DataStructures;
using UnityEngine;

internal sealed class RigidbodyStripper
{
    public Rigidbody primaryRigidbody;
    public GameObject rootObject;

    public RigidbodyStripper(FasterList<Transform> transforms, GameObject root)
    {
        rootObject = root;
        for (int i = 0; i < transforms.Count; i++)
        {
            Rigidbody[] bodies = transforms[i].GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                Object.Destroy(body);
            }
        }
    }
}
