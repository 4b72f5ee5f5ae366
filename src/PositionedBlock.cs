/*
 * Block record with a start and end position. SetPositions passes every other argument unchanged
 * to SetBaseValues, then sets the two positions.
 */
using Svelto.Command.Dispatcher;
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;


internal sealed class PositionedBlock : PositionedBlockBase
{
	public Vector3 startPosition;

	public Vector3 endPosition;

	public void SetPositions(Vector3 start, Vector3 end, Byte3 position, int index, bool firstFlag, bool secondFlag, Vector3 vector, int value, Byte3 secondPosition, List<RayHitInfo> hits, List<RayHitInfo> secondHits, float amount)
	{
		this.SetBaseValues(position, index, firstFlag, secondFlag, vector, value, secondPosition, hits, secondHits, amount);
		this.startPosition = start;
		this.endPosition = end;
	}
}
