/*
 * Keeps a list of working, locally owned thrusters and counts them per facing. Each thruster gets
 * a diminishing returns value from the count on its own face, and every thruster gets the
 * machine's up and down totals. Add and Remove only edit the list. Tick recounts after a size
 * change, and destroy or repair events recount at once. nodesDB must be set before a part event
 * arrives.
 */
using Svelto.DataStructures;
using Svelto.ES;
using System.Collections.Generic;
using UnityEngine;
using System;
using Svelto.Ticker;

namespace Simulation.Hardware.Movement.Thruster
{
    public class PlayerThrustersManagerEngine :
        SingleNodeEngine<ThrusterManagerNode>, IQueryableNodeEngine, ITickable
    {
        /// <summary>
        /// Order carries no meaning, since removal uses UnorderredRemove and counting ignores
        /// position.
        /// </summary>
        private FasterList<ThrusterManagerNode> _orderedList = new FasterList<ThrusterManagerNode>();
        /// <summary>
        /// Rebuilt on each recount with a zero for every CubeFace, so lookups by face never miss.
        /// </summary>
        private Dictionary<CubeFace, int> _faceCounts = new Dictionary<CubeFace, int>();
        /// <summary>
        /// List size at the last recount; Tick compares the list against it.
        /// </summary>
        private int _expectedTotalCount;
        private IEngineNodeDB _nodesDB;

        public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

        protected override void Add(ThrusterManagerNode node)
        {
            //only process locally owned things
            if (node.ownerComponent.ownedByMe)
            {
                //keep track of total rather than calculating later for possible perf gain
                _orderedList.Add(node);

                // Routes destroy and repair events here; Remove unsubscribes the same handler.
                node.destroyedComponent.movementPartDestroyed.subscribers += (OnMovementPartDestroyed);
            }
        }

        protected override void Remove(ThrusterManagerNode node)
        {
            //only process locally owned things
            if (node.ownerComponent.ownedByMe)
            {
                //keep track of total rather than calculating later for possible perf gain
                _orderedList.UnorderredRemove(node);

                node.destroyedComponent.movementPartDestroyed.subscribers -= (OnMovementPartDestroyed);
            }
        }

        /// <summary>
        /// Example: three thrusters added in one frame leave a count of 3 against a stored 0, so
        /// one recount covers all three.
        /// </summary>
        public void Tick(float deltaSec)
        {
            // if number of thrusters has changed then update count
            if (_expectedTotalCount != _orderedList.Count)
            {
                UpdateCount();

                _expectedTotalCount = _orderedList.Count;
            }
        }

        /// <summary>
        /// Destroyed thrusters leave the list and repaired ones rejoin. Storing the new size stops
        /// Tick from recounting the same change again.
        /// </summary>
        private void OnMovementPartDestroyed(IMovementPartDestroyedComponent partComp, int entityId)
        {
            ThrusterManagerNode node;
            IEngineNodeDB nodesDB = GetEngineNodeDB();
            // Ids without a ThrusterManagerNode are ignored.
            if (nodesDB.QueryNode(entityId, out node))
            {
                //only process locally owned things
                if (node.ownerComponent.ownedByMe)
                {
                    if (partComp.destroyed)
                    {
                        _orderedList.UnorderredRemove(node);
                    }
                    else
                    {
                        //repair thruster, add back again
                        _orderedList.Add(node);
                    }

                    UpdateCount();

                    _expectedTotalCount = _orderedList.Count;
                }
            }
        }

        private void UpdateCount()
        {
            // Clearing and then zero-filling every face stops faces that have lost all their
            // thrusters from keeping stale counts.
            _faceCounts.Clear();

            // get count of thrusters per face
            Array values = System.Enum.GetValues(typeof(CubeFace));

            for (int i = 0; i < values.Length; i++)
            {
                _faceCounts[(CubeFace)values.GetValue(i)] = 0;
            }

            for (int i = 0; i < _orderedList.Count; i++)
            {
                // Example: three thrusters facing Left and one facing Up give Left 3, Up 1, and 0
                // for the rest.
                _faceCounts[_orderedList[i].facingComponent.legacyDirection] = _faceCounts[_orderedList[i].facingComponent.legacyDirection] + 1;
            }

            // The up and down totals use pitchDirection, not the legacyDirection used for
            // diminishing returns, so the two groupings can differ.
            int upThrusters = 0;
            int downThrusters = 0;
            for (int i = 0; i < _orderedList.Count; i++)
            {
                ThrusterManagerNode node = _orderedList[i];
                // Continuing the example, each Left thruster receives 3 and the Up one receives 1;
                // the last argument is always 0 here.
                DiminishingReturnsValueInfo diminishingInfo = new DiminishingReturnsValueInfo(node.ID, _faceCounts[node.facingComponent.legacyDirection], 0);
                node.diminishingReturnsComponent.updateDiminishingReturnsValue.Dispatch(ref diminishingInfo);

                //get total up/down facing thrusters
                if (node.facingComponent.pitchDirection == CubeFace.Up)
                {
                    upThrusters++;
                }
                else if (node.facingComponent.pitchDirection == CubeFace.Down)
                {
                    downThrusters++;
                }
            }

            //update stored count data and send out a update event so any subscribers are kept up to date (only local machine thrusters involved)
            for (int i = 0; i < _orderedList.Count; i++)
            {
                // Every tracked thruster holds the same machine-wide totals.
                ThrusterManagerNode node = _orderedList[i];
                node.verticalCountComponent.numDownThrusters = downThrusters;
                node.verticalCountComponent.numUpThrusters = upThrusters;
            }
        }

        /// <summary>
        /// Returns null if nodesDB was never set.
        /// </summary>
        private IEngineNodeDB GetEngineNodeDB()
        {
            return _nodesDB;
        }
    }
}
