/*
 * Holds one history frame of rigidbody states plus metadata. The states are either a given number
 * of blank entries or snapshots read, in list order, from each stripper's primary rigidbody.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class RigidbodyHistoryFrame : PlayerHistoryFrame
{
    public List<RigidbodyState> RigidbodyStates;
    public HistoryMetadata Metadata;

    public RigidbodyHistoryFrame()
    {
    }

    public RigidbodyHistoryFrame(int count, HistoryMetadata metadata)
    {
        // With count zero or less, RigidbodyStates stays null rather than empty, so readers must
        // handle a null list.
        if (count > 0)
        {
            RigidbodyStates = new List<RigidbodyState>(count);
            for (int i = 0; i < count; i++)
            {
                RigidbodyStates.Add(new RigidbodyState());
            }
        }
        Metadata = metadata;
    }

    public RigidbodyHistoryFrame(List<RigidbodyStripper> strippers, HistoryMetadata metadata)
    {
        // Capacity matches the stripper count, and state i corresponds to strippers[i].
        RigidbodyStates = new List<RigidbodyState>(strippers.Count);
        for (int i = 0; i < strippers.Count; i++)
        {
            RigidbodyStates.Add(new RigidbodyState(strippers[i].primaryRigidbody));
        }
        Metadata = metadata;
    }

    public sealed class RigidbodyState
    {
        public Vector3 Position;
        public Vector3 WorldCenterOfMass;
        public Quaternion Rotation;
        public Vector3 CenterOfMass;
        public Vector3 AngularVelocity;

        public RigidbodyState()
        {
        }

        /// <summary>
        /// Copies the pose, the centre of mass in local and world space, and the angular velocity.
        /// Vector3 and Quaternion are structs, so later motion of the body does not change this
        /// snapshot.
        /// </summary>
        public RigidbodyState(Rigidbody rigidbody)
        {
            Position = rigidbody.position;
            Rotation = rigidbody.rotation;
            CenterOfMass = rigidbody.centerOfMass;
            WorldCenterOfMass = rigidbody.worldCenterOfMass;
            AngularVelocity = rigidbody.angularVelocity;
        }
    }
}
