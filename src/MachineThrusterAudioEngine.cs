/*
 * Drives thruster sounds per machine across up to six thrust levels. Tick counts down each
 * machine's timer. Every quarter second it collects which levels have a live thruster of that
 * machine that received input, starts or stops each level's sounds, sets a shared parameter on
 * lower levels, and updates loop-volume ramps from the recorded start or stop time. When a
 * machine's object is disabled, its sounds are stopped through the subscription made in Add.
 */
using Fabric;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Ticker;
using Simulation.Hardware.Movement.Thruster;
using UnityEngine;

internal sealed class MachineThrusterAudioEngine : SingleNodeEngine<MachineThrusterAudioNode>, IQueryableNodeEngine, ITickable
{
	public IEngineNodeDB nodesDB
	{
		set
		{
			this._nodesDB = value;
		}
	}

	/// <summary>
	/// Tick and OnObjectDisabled query nodes through this field, so it must be set before either of
	/// them runs.
	/// </summary>
	private IEngineNodeDB _nodesDB;

	private IEngineNodeDB GetNodesDB()
	{
		return this._nodesDB;
	}

	protected override void Add(MachineThrusterAudioNode _node)
	{
		_node.objectDisabledComponent.objectDisabled.subscribers += this.OnObjectDisabled;
	}

	protected override void Remove(MachineThrusterAudioNode _node)
	{
		// Mirrors Add, so a removed node no longer calls back into this engine.
		_node.objectDisabledComponent.objectDisabled.subscribers -= this.OnObjectDisabled;
	}

	public void Tick(float deltaTime)
	{
		FasterReadOnlyListCast<INode, MachineThrusterAudioNode> fasterReadOnlyListCast = this.GetNodesDB().QueryNodes<MachineThrusterAudioNode>();
		FasterReadOnlyListCast<INode, ThrusterAudioNode> fasterReadOnlyListCast2 = this.GetNodesDB().QueryNodes<ThrusterAudioNode>();
		for (int i = 0; i < fasterReadOnlyListCast.Count; i++)
		{
			MachineThrusterAudioNode machineThrusterAudioNode = fasterReadOnlyListCast[i];
			if (machineThrusterAudioNode.timeToUpdateComponent.timeToUpdate < 0f)
			{
				machineThrusterAudioNode.timeToUpdateComponent.timeToUpdate = 0.25f;
				// Each active level sets the entry at index level - 1, so thruster levels must lie
				// between 1 and 6.
				bool[] array = new bool[6];
				for (int j = 0; j < fasterReadOnlyListCast2.Count; j++)
				{
					ThrusterAudioNode thrusterAudioNode = fasterReadOnlyListCast2[j];
					if (!thrusterAudioNode.destroyedComponent.destroyed && thrusterAudioNode.inputReceivedComponent.received && thrusterAudioNode.ownerComponent.machineId == machineThrusterAudioNode.ID)
					{
						int num = thrusterAudioNode.levelComponent.level;
						array[num - 1] = true;
					}
				}
				bool flag = false;
				IThrusterAudioNamesComponent audioNamesComponent = machineThrusterAudioNode.audioNamesComponent;
				IThrusterAudioStateComponent audioStateComponent = machineThrusterAudioNode.audioStateComponent;
				GameObject audioGO = machineThrusterAudioNode.audioGoComponent.audioGO;
				// Scans from the highest level down. Once an active level has been passed, flag
				// stays true, so each lower level gets the parameter set to 1. Example: with
				// levels 2 and 5 active, index 4 gets 0, then starts and sets flag, and indices 3
				// to 0 get 1.
				for (int k = machineThrusterAudioNode.audioNamesComponent.playSound.Length - 1; k >= 0; k--)
				{
					if (flag)
					{
						// lastJetState keeps the same parameter value from being resent on every
						// update.
						if (!audioStateComponent.lastJetState[k])
						{
							EventManager.Instance.SetParameter(audioNamesComponent.playSound[k], StringResolver.ResolveString(1518539323), 1f, audioGO);
							EventManager.Instance.SetParameter(audioNamesComponent.loopSound[k], StringResolver.ResolveString(1518539323), 1f, audioGO);
							EventManager.Instance.SetParameter(audioNamesComponent.stopSound[k], StringResolver.ResolveString(1518539323), 1f, audioGO);
							audioStateComponent.lastJetState[k] = true;
						}
					}
					else if (audioStateComponent.lastJetState[k])
					{
						EventManager.Instance.SetParameter(audioNamesComponent.playSound[k], StringResolver.ResolveString(1518539323), 0f, audioGO);
						EventManager.Instance.SetParameter(audioNamesComponent.loopSound[k], StringResolver.ResolveString(1518539323), 0f, audioGO);
						EventManager.Instance.SetParameter(audioNamesComponent.stopSound[k], StringResolver.ResolveString(1518539323), 0f, audioGO);
						audioStateComponent.lastJetState[k] = false;
					}
					if (array[k])
					{
						if (!audioStateComponent.isJetLevelPlaying[k])
						{
							// The start time is recorded so UpdateLoopRamps can measure the
							// ramp-up from it.
							audioStateComponent.playStopTimePerLevel[k] = Time.time;
							audioStateComponent.isJetLevelPlaying[k] = true;
							EventManager.Instance.PostEvent(audioNamesComponent.playSound[k], EventAction.PlaySound, null, audioGO);
							EventManager.Instance.PostEvent(audioNamesComponent.loopSound[k], EventAction.PlaySound, null, audioGO);
							EventManager.Instance.PostEvent(audioNamesComponent.stopSound[k], EventAction.StopSound, null, audioGO);
						}
						flag = true;
					}
					else if (audioStateComponent.isJetLevelPlaying[k])
					{
						// The loop sound is left playing here; its ramp parameter fades it out
						// from this recorded time.
						audioStateComponent.playStopTimePerLevel[k] = Time.time;
						audioStateComponent.isJetLevelPlaying[k] = false;
						EventManager.Instance.PostEvent(audioNamesComponent.playSound[k], EventAction.StopSound, null, audioGO);
						EventManager.Instance.PostEvent(audioNamesComponent.stopSound[k], EventAction.PlaySound, null, audioGO);
					}
				}
				this.UpdateLoopRamps(machineThrusterAudioNode);
			}
			else
			{
				machineThrusterAudioNode.timeToUpdateComponent.timeToUpdate -= Time.deltaTime;
			}
		}
	}

	public void UpdateLoopRamps(MachineThrusterAudioNode _node)
	{
		for (int i = 0; i < _node.audioNamesComponent.playSound.Length; i++)
		{
			IThrusterAudioStateComponent audioStateComponent = _node.audioStateComponent;
			IRampAndFadeTimeComponent rampAndFadeTimeComponent = _node.rampAndFadeTimeComponent;
			float num = 0f;
			if (audioStateComponent.isJetLevelPlaying[i])
			{
				// Playing levels ramp from 0 to 1 over totalRampUpTime: with 2 seconds, 0.5
				// seconds after the start gives 0.25. Stopped levels fall from 1 to 0 over
				// totalFadeTime: with 1 second, 0.25 seconds after the stop gives 0.75.
				num = Mathf.Clamp01((Time.time - audioStateComponent.playStopTimePerLevel[i]) / rampAndFadeTimeComponent.totalRampUpTime);
			}
			else
			{
				num = Mathf.Clamp01((rampAndFadeTimeComponent.totalFadeTime - (Time.time - audioStateComponent.playStopTimePerLevel[i])) / rampAndFadeTimeComponent.totalFadeTime);
			}
			num = Mathf.Clamp01(num);
			// The parameter is sent only when it changes. Because this runs every quarter second,
			// the ramp moves in steps.
			if (num != audioStateComponent.lastRamp[i])
			{
				EventManager.Instance.SetParameter(_node.audioNamesComponent.loopSound[i], StringResolver.ResolveString(1518508641), num, _node.audioGoComponent.audioGO);
				audioStateComponent.lastRamp[i] = num;
			}
		}
	}

	private void OnObjectDisabled(IObjectDisabledComponent _component, int _entityID)
	{
		MachineThrusterAudioNode machineThrusterAudioNode;
		// Entities that are not machine thruster nodes are ignored, and so is the case where there
		// is no audio event manager.
		if (!this.GetNodesDB().QueryNode<MachineThrusterAudioNode>(_entityID, out machineThrusterAudioNode))
		{
			return;
		}
		if (EventManager.Instance == null)
		{
			return;
		}
		for (int i = 0; i < 6; i++)
		{
			IThrusterAudioNamesComponent audioNamesComponent = machineThrusterAudioNode.audioNamesComponent;
			IThrusterAudioStateComponent audioStateComponent = machineThrusterAudioNode.audioStateComponent;
			GameObject audioGO = machineThrusterAudioNode.audioGoComponent.audioGO;
			if (audioStateComponent.isJetLevelPlaying[i])
			{
				audioStateComponent.isJetLevelPlaying[i] = false;
				EventManager.Instance.PostEvent(audioNamesComponent.playSound[i], EventAction.StopSound, null, audioGO);
				EventManager.Instance.PostEvent(audioNamesComponent.loopSound[i], EventAction.StopSound, null, audioGO);
			}
			// The stop sound is silenced for all six levels, whether or not they were playing.
			EventManager.Instance.PostEvent(audioNamesComponent.stopSound[i], EventAction.StopSound, null, audioGO);
		}
	}
}
