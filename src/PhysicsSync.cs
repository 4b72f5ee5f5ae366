/*
 * Keeps a rigidbody's mass properties in step with its parts by solving them on a thread-pool
 * thread. Each physics tick first copies any finished result into the rigidbody under _lock, then
 * checks the mass. When the mass has changed and no solve is flagged as running, the current part
 * set is copied into _items and Solve is queued. The solver reports through OnSolved, which stores
 * the values under the same lock for the next tick to apply.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Svelto.DataStructures;
using Svelto.Ticker;
using UnityEngine;

internal sealed class PhysicsSync : IPhysicallyTickable
{
  private readonly object _lock = new object();

  private float _angularDrag;
  private WaitCallback _solveCallback;
  private AimSolver _solver;
  private Vector3 _centerOfMass;
  private bool _solveFlag;
  private bool _hasResult;
  private float _drag;
  private bool _massChanged;
  private Vector3 _inertiaTensor;
  private Quaternion _inertiaTensorRotation;
  private BadgeEventSource _itemSource;
  private FasterList<InventoryItem> _items;
  private float _lastMass;
  private Rigidbody _rigidbody;
  private volatile bool _solving;
  private ITicker _ticker;

  public PhysicsSync(Rigidbody rigidbody, BadgeEventSource itemSource, ITicker ticker, bool solveFlag)
  {
    int capacity = itemSource.GetCubeCount();
    _rigidbody = rigidbody;
    _itemSource = itemSource;
    _solveFlag = solveFlag;
    _items = new FasterList<InventoryItem>(capacity);
    _solveCallback = Solve;
    _ticker = ticker;
    _solver = new AimSolver(OnSolved, capacity);
  }

  public void PhysicsTick(float deltaSec)
  {
    // In Unity a destroyed rigidbody compares equal to null; the tick then unregisters itself
    // instead of touching it.
    if (_rigidbody == null)
    {
      _ticker.Remove(this);
      return;
    }

    ApplyResult();
    CheckMass();
  }

  private void OnSolved(AimSolver.AimResult result)
  {
    lock (_lock)
    {
      _centerOfMass = result.centroid;
      _inertiaTensor = result.offset;
      _inertiaTensorRotation = result.rotation;
      _drag = result.horizontalAngle;
      _angularDrag = result.verticalAngle;
      _hasResult = true;
    }
  }

  /// <summary>
  /// The finally block clears _solving even when the solver throws, so a failed solve is logged and
  /// does not block later ones.
  /// </summary>
  private void Solve(object state)
  {
    _solving = true;
    Thread.MemoryBarrier();
    try
    {
      _solver.Solve(_items, _solveFlag);
    }
    catch (Exception exception)
    {
      Utility.Console.LogError(string.Format(StringResolver.ResolveString(1518504089), exception.Message, exception.StackTrace));
    }
    finally
    {
      _solving = false;
      Thread.MemoryBarrier();
    }
  }

  private void StartSolve()
  {
    HashSet<InventoryItem> items = _itemSource.GetPlayers();
    _items.Clear();
    _items.AddRange(new List<InventoryItem>(items).ToArray());
    ThreadPool.QueueUserWorkItem(_solveCallback);
  }

  private void CheckMass()
  {
    // The flag is OR-ed, so a change seen while a solve runs stays pending until a later tick
    // finds _solving false. Because _lastMass starts at 0, the first tick with any nonzero mass
    // triggers a solve.
    _massChanged |= !Mathf.Approximately(_rigidbody.mass, _lastMass);
    Thread.MemoryBarrier();
    if (_massChanged && !_solving)
    {
      StartSolve();
      _lastMass = _rigidbody.mass;
      _massChanged = false;
    }
  }

  private void ApplyResult()
  {
    lock (_lock)
    {
      if (_hasResult)
      {
        _rigidbody.centerOfMass = _centerOfMass;
        _rigidbody.inertiaTensor = _inertiaTensor;
        _rigidbody.inertiaTensorRotation = _inertiaTensorRotation;
        _rigidbody.drag = _drag;
        _rigidbody.angularDrag = _angularDrag;
        _hasResult = false;
      }
    }
  }
}
