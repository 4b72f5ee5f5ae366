/*
 * Defines a snapshot frame, a timestamp paired with a map from entity id to pose, and a pose made
 * of a Unity position and rotation; the store keeps a list of such frames.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class EntitySnapshotStore
{
	public EntitySnapshotStore()
	{
	}

	public void ApplySnapshot(Dictionary<int, EntitySnapshotStore.EntityPose> entityPoses, float timestamp)
	{
	}

	public EntitySnapshotStore.EntityPose SampleEntityPose(float time, int entityId)
	{
		return default(EntitySnapshotStore.EntityPose);
	}

	private List<EntitySnapshotStore.SnapshotFrame> frames;

	public struct SnapshotFrame
	{
		public float timestamp;

		public Dictionary<int, EntitySnapshotStore.EntityPose> entityPoses;
	}

	public struct EntityPose
	{
		public Vector3 position;

		public Quaternion rotation;
	}
}
