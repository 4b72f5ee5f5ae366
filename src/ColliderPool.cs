/*
 * Keeps a set of box colliders that approximate a machine's cubes, using a binary tree of CubeTile
 * bounds. For removed cubes it unmarks each cube and the ancestors left with no marked child; for
 * added cubes it marks the whole ancestor chain. Both paths then recompute volume and weight up
 * the affected chains. Rebuild walks the marked tree and places one collider per tile that is a
 * leaf or whose weight does not exceed the threshold, then returns to the pool any collider from
 * the last pass that was not placed again. Idle colliders sit on LayerIndex18.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class ColliderPool
{
	public ColliderPool(CubeTile boundsTree, Dictionary<int, CubeSlot> cubesDictionary, BuildSettings colliderObjectPool)
	{
		this._cubesDictionary = cubesDictionary;
		this._boundsTree = boundsTree;
		this._colliderObjectPool = colliderObjectPool;
		this._buildColliders = new Func<BoxCollider>(ColliderPool.CreateCollider);
		this._drawnColliders = new Dictionary<CubeTile, BoxCollider>(cubesDictionary.Count);
		this._drawnNodes = new FasterList<ColliderEntry>(cubesDictionary.Count);
		this._encapsulatedIDs = new Dictionary<CubeTile, bool>(cubesDictionary.Count);
	}

	public CubeTile GetRoot()
	{
		return this._boundsTree;
	}

	/// <summary>
	/// Each removed cube is unmarked, and its ancestors are unmarked upward for as long as they
	/// have no marked child; the tile where the climb stops is recorded so that its chain is
	/// reweighted in the second loop.
	/// </summary>
	public void RecalculateWeights(FasterList<InventoryItem> cubesToUpdate)
	{
		this._encapsulatedIDs.Clear();
		for (int i = cubesToUpdate.Count - 1; i >= 0; i--)
		{
			CubeSlot cubeSlot;
			if (!this._cubesDictionary.TryGetValue(cubesToUpdate[i].cubeKey.GetHashCode(), out cubeSlot))
			{
				Utility.Console.LogError(StringResolver.ResolveString(1518509557));
			}
			else
			{
				CubeTile parent = cubeSlot.GetParent();
				cubeSlot.SetMarked(false);
				// For example, if a tile's other child is still marked, the climb stops at that
				// tile and it keeps its mark.
				while (parent != null && parent.IsMarked() && !parent.GetLeft().IsMarked() && !parent.GetRight().IsMarked())
				{
					parent.SetMarked(false);
					parent = parent.GetParent();
				}
				if (parent != null)
				{
					this._encapsulatedIDs[parent] = true;
				}
			}
		}
		foreach (CubeTile tile in this._encapsulatedIDs.Keys)
		{
			int offscreenCount = this._offscreenCount;
			// A tile's visitStamp is compared with the pass counter, so each tile is reweighted at
			// most once per pass, and a chain stops at the first tile already stamped in this
			// pass.
			for (CubeTile node = tile; node != null && node.IsMarked() && node.visitStamp != offscreenCount; node = node.GetParent())
			{
				if (node.GetLeft().IsMarked() || node.GetRight().IsMarked())
				{
					// Volume is rebuilt as the sum of the marked children's volumes; unmarked
					// children add nothing.
					node.SetVolume(0f);
					if (node.GetLeft().IsMarked())
					{
						node.SetVolume(node.GetVolume() + node.GetLeft().GetVolume());
					}
					if (node.GetRight().IsMarked())
					{
						node.SetVolume(node.GetVolume() + node.GetRight().GetVolume());
					}
					if (node.GetLeft().IsFixed() || node.GetRight().IsFixed())
					{
						// float.MaxValue is above any finite threshold below it, so Rebuild keeps
						// descending past a tile that has a fixed child.
						node.SetWeight(float.MaxValue);
					}
					else
					{
						Bounds bounds = node.boundsHolder.Bounds;
						float sqrDiagonal = (bounds.max - bounds.min).sqrMagnitude;
						float boxVolume = bounds.size.x * bounds.size.y * bounds.size.z;
						double fillRatio = (node.totalVolume - node.GetVolume()) / boxVolume;
						if (fillRatio > double.Epsilon)
						{
							fillRatio = MathUtility.Pow(fillRatio, 1.0 / 3.0);
						}
						double shapeRatio = Math.Sqrt(node.surfaceArea / sqrDiagonal);
						// Weight is 10·sqrt(surfaceArea / squared diagonal) plus
						// 5·cbrt((totalVolume − volume) / box volume); a fill ratio of zero or
						// below skips the cube root. Example: a unit box with surfaceArea 6 gives
						// sqrt(6/3)·10 ≈ 14.14; totalVolume 1 and volume 0.125 give cbrt(0.875)·5
						// ≈ 4.78, so the weight is about 18.9.
						node.SetWeight(shapeRatio * 10.0 + fillRatio * 5.0);
					}
				}
				node.visitStamp = offscreenCount;
			}
		}
		// Advancing the counter gives the next pass a fresh stamp.
		this._offscreenCount++;
	}

	/// <summary>
	/// The first loop marks every added cube and its full ancestor chain, and it must finish before
	/// the second, because a tile's volume sums only its marked children. The second loop reweights
	/// from each cube's parent upward with the same stamp rule and formula as RecalculateWeights. A
	/// cube missing from the dictionary is logged in the first loop and skipped silently in the
	/// second.
	/// </summary>
	public void RecalculateWeightsAndPropagate(FasterList<InventoryItem> cubesUpdated)
	{
		for (int i = cubesUpdated.Count - 1; i >= 0; i--)
		{
			CubeSlot cubeSlot;
			if (!this._cubesDictionary.TryGetValue(cubesUpdated[i].cubeKey.GetHashCode(), out cubeSlot))
			{
				Utility.Console.LogError(StringResolver.ResolveString(1518509557));
			}
			else
			{
				CubeTile parent = cubeSlot.GetParent();
				cubeSlot.SetMarked(true);
				while (parent != null)
				{
					parent.SetMarked(true);
					parent = parent.GetParent();
				}
			}
		}
		for (int j = cubesUpdated.Count - 1; j >= 0; j--)
		{
			CubeSlot cubeSlot;
			if (!this._cubesDictionary.TryGetValue(cubesUpdated[j].cubeKey.GetHashCode(), out cubeSlot))
			{
				continue;
			}
			int offscreenCount = this._offscreenCount;
			for (CubeTile node = cubeSlot.GetParent(); node != null && node.IsMarked() && node.visitStamp != offscreenCount; node = node.GetParent())
			{
				if (node.GetLeft().IsMarked() || node.GetRight().IsMarked())
				{
					node.SetVolume(0f);
					if (node.GetLeft().IsMarked())
					{
						node.SetVolume(node.GetVolume() + node.GetLeft().GetVolume());
					}
					if (node.GetRight().IsMarked())
					{
						node.SetVolume(node.GetVolume() + node.GetRight().GetVolume());
					}
					if (node.GetLeft().IsFixed() || node.GetRight().IsFixed())
					{
						node.SetWeight(float.MaxValue);
					}
					else
					{
						Bounds bounds = node.boundsHolder.Bounds;
						float sqrDiagonal = (bounds.max - bounds.min).sqrMagnitude;
						float boxVolume = bounds.size.x * bounds.size.y * bounds.size.z;
						double fillRatio = (node.totalVolume - node.GetVolume()) / boxVolume;
						if (fillRatio > double.Epsilon)
						{
							fillRatio = MathUtility.Pow(fillRatio, 1.0 / 3.0);
						}
						double shapeRatio = Math.Sqrt(node.surfaceArea / sqrDiagonal);
						node.SetWeight(shapeRatio * 10.0 + fillRatio * 5.0);
					}
				}
				node.visitStamp = offscreenCount;
			}
		}
		this._offscreenCount++;
	}

	/// <summary>
	/// Mark and sweep: every current collider is moved to LayerIndex18, the tree walk puts each
	/// collider it keeps or creates back on colliderLayer, and any collider still on LayerIndex18
	/// afterwards was not reached and is recycled. This needs colliderLayer to differ from
	/// LayerIndex18.
	/// </summary>
	public void Rebuild(int colliderLayer, float minimumFillRatioThreshold, Transform visualizerTransform)
	{
		this._visualizerTransform = visualizerTransform;
		for (int i = this._drawnNodes.Count - 1; i >= 0; i--)
		{
			this._drawnNodes[i].gameObject.layer = LayerMasks.LayerIndex18;
		}
		this._colliderLayer = colliderLayer;
		this.AddLoadedCollider(this._boundsTree, minimumFillRatioThreshold);
		for (int j = this._drawnNodes.Count - 1; j >= 0; j--)
		{
			ColliderEntry drawnNode = this._drawnNodes[j];
			if (drawnNode.gameObject.layer == LayerMasks.LayerIndex18)
			{
				this._colliderObjectPool.Recycle(drawnNode.machineBoxCollider, 0);
				this._drawnNodes.UnorderredRemoveAt(j);
				// Both the list entry and the tile-to-collider mapping are dropped, so a later
				// draw of that tile takes a fresh pooled collider.
				this._drawnColliders.Remove(drawnNode.ownerHandle);
				drawnNode.ownerHandle = null;
			}
		}
	}

	internal FasterList<ColliderEntry> GetColliders()
	{
		return this._drawnNodes;
	}

	/// <summary>
	/// Returns every collider to the pool, detached from its parent and on LayerIndex18, and
	/// forgets all drawn tiles; marks and weights in the tree are left as they are.
	/// </summary>
	public void ReleaseAll()
	{
		for (int i = this._drawnNodes.Count - 1; i >= 0; i--)
		{
			ColliderEntry drawnNode = this._drawnNodes[i];
			drawnNode.gameObject.layer = LayerMasks.LayerIndex18;
			drawnNode.gameObject.transform.parent = null;
			this._colliderObjectPool.Recycle(drawnNode.machineBoxCollider, 0);
		}
		this._drawnColliders.Clear();
		this._drawnNodes.Clear();
	}

	/// <summary>
	/// Pool factory: a new GameObject with a BoxCollider that starts idle on LayerIndex18 and uses
	/// the physic material held in the static field.
	/// </summary>
	public static BoxCollider CreateCollider()
	{
		BoxCollider boxCollider = new GameObject(StringResolver.ResolveString(1518509539)).AddComponent<BoxCollider>();
		boxCollider.gameObject.layer = LayerMasks.LayerIndex18;
		boxCollider.material = ColliderPool._physicMaterial;
		return boxCollider;
	}

	/// <summary>
	/// Depth-first walk without a stack: parent links plus the tile just left tell it whether it is
	/// coming back up from a child. It descends into marked children only while a tile is not a
	/// leaf and its weight exceeds minFillRatio, and otherwise draws that tile. Example: root
	/// weight 20 with threshold 15 descends; a left child of weight 8 is drawn, the walk climbs
	/// back and goes right. The walk ends above the root or at an unmarked tile, and returns the
	/// count drawn.
	/// </summary>
	private int AddLoadedCollider(CubeTile node, float minFillRatio)
	{
		CubeTile previous = null;
		bool descending = true;
		int num = 0;
		while (node != null && node.IsMarked())
		{
			if (descending)
			{
				CubeTile left = node.GetLeft();
				if (left != null && left.IsMarked() && node.GetWeight() > minFillRatio && !node.IsLeaf())
				{
					node = left;
					continue;
				}
			}
			CubeTile right = node.GetRight();
			if (right != null && right.IsMarked() && right != previous && node.GetWeight() > minFillRatio && !node.IsLeaf())
			{
				node = right;
				descending = true;
			}
			else
			{
				if (node.GetWeight() <= minFillRatio || node.IsLeaf())
				{
					num++;
					this.DrawCollider(node);
				}
				// Remembering the tile just left stops its parent from entering that right child
				// again on the way up.
				previous = node;
				node = node.GetParent();
				descending = false;
			}
		}
		return num;
	}

	/// <summary>
	/// Tiles whose bounds have zero volume get no collider. An already drawn tile only has its
	/// collider moved back to colliderLayer, which is what spares it from the sweep in Rebuild; a
	/// new tile takes a pooled collider placed at the bounds center in the visualizer transform's
	/// local space.
	/// </summary>
	private void DrawCollider(CubeTile node)
	{
		Bounds bounds = node.GetBounds();
		Vector3 size = bounds.size;
		if (size.x * size.y * size.z > 0f)
		{
			if (!this._drawnColliders.ContainsKey(node))
			{
				BoxCollider boxCollider = this._colliderObjectPool.Use(0, this._buildColliders);
				GameObject gameObject = boxCollider.gameObject;
				Transform transform = gameObject.transform;
				// Reparenting and resetting the rotation happen only when the collider is not
				// already under the visualizer.
				if (this._visualizerTransform != transform.parent)
				{
					transform.parent = this._visualizerTransform;
					transform.localRotation = Quaternion.identity;
				}
				gameObject.layer = this._colliderLayer;
				transform.localPosition = bounds.center;
				if (boxCollider.size != bounds.size)
				{
					boxCollider.size = bounds.size;
				}
				this._drawnColliders[node] = boxCollider;
				this._drawnNodes.Add(new ColliderEntry(node, boxCollider));
			}
			else
			{
				this._drawnColliders[node].gameObject.layer = this._colliderLayer;
			}
		}
	}

	private static readonly PhysicMaterial _physicMaterial = Resources.Load(StringResolver.ResolveString(1518509086)) as PhysicMaterial;

	/// <summary>
	/// The map and the list below hold the same colliders: the map for lookup by tile, the list for
	/// iteration and sweeping.
	/// </summary>
	private Dictionary<CubeTile, BoxCollider> _drawnColliders;

	private FasterList<ColliderEntry> _drawnNodes;

	/// <summary>
	/// Used as a set of tiles whose ancestor chains need reweighting after removals.
	/// </summary>
	private Dictionary<CubeTile, bool> _encapsulatedIDs;

	private CubeTile _boundsTree;

	private Dictionary<int, CubeSlot> _cubesDictionary;

	private ObjectPool<BoxCollider> _colliderObjectPool;

	private int _colliderLayer;

	/// <summary>
	/// Pass counter compared with each tile's visitStamp; it goes up after every reweight pass.
	/// </summary>
	private int _offscreenCount;

	private Func<BoxCollider> _buildColliders;

	private Transform _visualizerTransform;
}
