/*
 * Keeps one looping rotor sound per machine and drives its parameters. The sound is chosen from
 * the average audio level of that machine's rotors that are neither destroyed nor hidden. Rotor
 * nodes are grouped by machine id. Adding a node, removing one, or a part-destroyed callback
 * updates the group and recomputes the level. That either stops the sound when no rotor counts, or
 * swaps to the "Complexity_" event named by the rounded level. Each frame, Tick moves the audio
 * point to the rigidbody's centre of mass and feeds lift or lower state and power into the playing
 * event. nodesDB must be set before any node arrives, because both paths query it.
 */
using Svelto.ES;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.Ticker;
using UnityEngine;
using Fabric;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Movement.Rotors;

sealed class RotorBladeAudioEngine : SingleNodeEngine<RotorBladeAudioNode>, IQueryableNodeEngine, ITickable
{
    public IEngineNodeDB nodesDB { private get { return _nodesDB; } set { _nodesDB = value; } }

    public RotorBladeAudioEngine()
    {
        // The capacity of 20 only presizes the dictionary; it grows when more machines are added.
        _machineRotorDictionary = new Dictionary<int, FasterList<RotorBladeAudioNode>>(20);
    }

    protected override void Add(RotorBladeAudioNode node)
    {
        FasterList<RotorBladeAudioNode> _machineRotors;

        // The first rotor seen for a machine creates that machine's list, and later rotors append
        // to it.
        if ( _machineRotorDictionary.TryGetValue(node.ownerComponent.machineId, out _machineRotors) == false )
        {
            _machineRotors = new FasterList<RotorBladeAudioNode>();
            _machineRotorDictionary[ node.ownerComponent.machineId ] = _machineRotors;
        }

        _machineRotors.Add(node);

        // Recomputing right after the add lets the playing event reflect the new rotor count at
        // once.
        RecalculateAudioLevel(_machineRotors, node.ownerComponent.machineId);

        // Subscribing here lets a destroyed rotor leave the group and lower the sound while its
        // node is still registered.
        node.partDestroyedComponent.movementPartDestroyed.subscribers += OnMovementPartDestroyed;
    }

    protected override void Remove(RotorBladeAudioNode node)
    {
        FasterList<RotorBladeAudioNode> _machineRotors;

        if ( _machineRotorDictionary.TryGetValue(node.ownerComponent.machineId, out _machineRotors) == true )
        {
            // An unordered remove is enough, because the recalculation only counts and sums the
            // list.
            _machineRotors.UnorderredRemove(node);
        }

        RecalculateAudioLevel(_machineRotors, node.ownerComponent.machineId);

        // This unsubscribe mirrors the one in Add, so a removed node no longer sends callbacks
        // here.
        node.partDestroyedComponent.movementPartDestroyed.subscribers -= OnMovementPartDestroyed;
    }

    void OnMovementPartDestroyed(IMovementPartDestroyedComponent component, int machineId)
    {
        RotorBladeAudioNode node;

        // The callback carries only the machine id, so the rotor node stored under that id is
        // looked up and then dropped from its machine's group.
        if ( nodesDB.QueryNode(machineId, out node) )
        {
            FasterList<RotorBladeAudioNode> _machineRotors;

            if ( _machineRotorDictionary.TryGetValue(node.ownerComponent.machineId, out _machineRotors) == true )
            {
                _machineRotors.UnorderredRemove(node);
            }

            RecalculateAudioLevel(_machineRotors, node.ownerComponent.machineId);
        }
    }

    /// <summary>
    /// Counts the rotors in the list that belong to machineId and are neither destroyed nor hidden,
    /// sums their levels, and passes the count and the mean on. For example, levels 2, 3 and 3 give
    /// 8/3 ≈ 2.67, which ChangeMachineRotorAudio rounds to 3, playing "Complexity_3". With a count
    /// of zero the mean is never used, because the zero branch only stops the sound.
    /// </summary>
    void RecalculateAudioLevel(FasterList<RotorBladeAudioNode> rotorNodes, int machineId)
    {
        var audioLevel = 0;
        var averageLevel = 0f;

        for ( int i = 0; i < rotorNodes.Count; i++ )
        {
            var rotorNode = rotorNodes[i];

            // Rotors can still be in the list while hidden or destroyed, so these flags are
            // checked again on every recalculation.
            if ( rotorNode.ownerComponent.machineId == machineId &&
                 rotorNode.partDestroyedComponent.destroyed == false &&
                 rotorNode.visibilityComponent.isHidden == false )
            {
                audioLevel++;
                averageLevel += rotorNode.rotorAudioLevelComponent.audioLevel;
            }
        }

        ChangeMachineRotorAudio(audioLevel, averageLevel / audioLevel, machineId);
    }

    /// <summary>
    /// Runs every frame over all machine audio nodes and updates the parameters of whichever event
    /// each one is currently playing.
    /// </summary>
    public void Tick(float deltaTime)
    {
        var machineRotorNodes = nodesDB.QueryNodes<MachineRotorAudioNode>();

        for ( var i = 0; i < machineRotorNodes.Count; i++ )
        {
            var machineNode = machineRotorNodes[i];

            var audioPointTransform = machineNode.audioGameObjectComponent.audioPointTransform;
            var audioGameObject = machineNode.audioGameObjectComponent.audioGameObject;

            // Following the centre of mass keeps the sound source at the machine's mass centre as
            // parts change.
            audioPointTransform.localPosition = machineNode.rigidbodyComponent.rb.centerOfMass;

            var liftingLoweringComponent = machineNode.audioLiftingLoweringComponent;
            var playingAudioComponent = machineNode.playingAudioComponent;

            var movementPower = machineNode.powerValueComponent.power;

            // Lifting puts power on Variant and zeroes Noise. Lowering does the reverse. With
            // neither flag set, both are zeroed, while Anim_Distortion_Zygote always receives the
            // power.
            if ( liftingLoweringComponent.lifting == true )
            {
                EventManager.Instance.SetParameter(playingAudioComponent.playingAudio, NOISE, 0, audioGameObject);
                EventManager.Instance.SetParameter(playingAudioComponent.playingAudio, VARIANT, movementPower, audioGameObject);
            }
            else if ( liftingLoweringComponent.lowering == true )
            {
                EventManager.Instance.SetParameter(playingAudioComponent.playingAudio, VARIANT, 0, audioGameObject);
                EventManager.Instance.SetParameter(playingAudioComponent.playingAudio, NOISE, movementPower, audioGameObject);
            }
            else
            {
                EventManager.Instance.SetParameter(playingAudioComponent.playingAudio, NOISE, 0, audioGameObject);
                EventManager.Instance.SetParameter(playingAudioComponent.playingAudio, VARIANT, 0, audioGameObject);
            }

            EventManager.Instance.SetParameter(playingAudioComponent.playingAudio, ANIM_ZYGOTE, movementPower, audioGameObject);
        }
    }

    void ChangeMachineRotorAudio(int rotorCount, float rotorAudioLevel, int machineId)
    {
        // Without a Fabric EventManager instance there is nothing to post to, so the level change
        // is dropped.
        if ( EventManager.Instance == null )
            return;

        MachineRotorAudioNode machineRotorNode;
        
        if ( nodesDB.QueryNode(machineId, out machineRotorNode) )
        {
            var playingAudioComponent = machineRotorNode.playingAudioComponent;

            var audioGameObject = machineRotorNode.audioGameObjectComponent.audioGameObject;

            // Clearing the stored name means the next nonzero count always differs from it and
            // starts playback again.
            if ( rotorCount == 0 )
            {
                EventManager.Instance.PostEvent(playingAudioComponent.playingAudio, EventAction.StopSound, null, audioGameObject);

                playingAudioComponent.playingAudio  = string.Empty;
            }
            else
            {
                machineRotorNode.machineAudioLevelComponent.audioLevel = Mathf.RoundToInt(rotorAudioLevel);

                string eventName = (COMPLEXITY + machineRotorNode.machineAudioLevelComponent.audioLevel);

                // The sound restarts only when the rounded level changes. For example, a mean
                // moving from 2.6 to 3.2 keeps "Complexity_3" playing without a restart.
                if ( eventName != playingAudioComponent.playingAudio )
                {
                    EventManager.Instance.PostEvent(playingAudioComponent.playingAudio, EventAction.StopSound, null, audioGameObject);

                    playingAudioComponent.playingAudio = eventName;

                    EventManager.Instance.PostEvent(playingAudioComponent.playingAudio, EventAction.PlaySound, null, audioGameObject);
                }
            }
        }
    }

    /// <summary>
    /// These are Fabric parameter and event names; COMPLEXITY is a prefix completed by the rounded
    /// level.
    /// </summary>
    const string  VARIANT  = "Variant";
    const string  NOISE    = "Noise";
    const string  COMPLEXITY = "Complexity_";
    const string  ANIM_ZYGOTE = "Anim_Distortion_Zygote";

    /// <summary>
    /// Maps a machine id to its rotor nodes; lists stay in the map even after they empty.
    /// </summary>
    Dictionary<int, FasterList<RotorBladeAudioNode>> _machineRotorDictionary;

    IEngineNodeDB _nodesDB;
}
