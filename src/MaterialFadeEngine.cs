/*
 * Runs three timed material animations per node, one step per tick: a fade-in followed by a pulse,
 * a progress sweep timed by the shield lifetime, and a fade-out. Node events subscribed in Add
 * queue node ids, and Tick works through the queues in the order fade-in, progress, fade-out. Each
 * step reads a float shader property, lerps it by elapsed/duration, writes it back, and advances
 * the elapsed timer on the node's component by Time.deltaTime. Ids that finish during a pass are
 * staged and removed after the loop.
 */
using System;
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

internal sealed class MaterialFadeEngine : INodeEngine<INode>, IEngine, INodesEngine, IQueryableNodeEngine, ITickable, ITickableBase
{
	private IEngineNodeDB engineNodeDB;

	/// <summary>
	/// One instance is reused for every sound dispatch and refilled with SetValues before each one.
	/// </summary>
	private SoundParameterData soundParameterData = new SoundParameterData();

	private FasterList<int> fadeOutIds = new FasterList<int>();

	private FasterList<int> progressIds = new FasterList<int>();

	private FasterList<int> fadeInIds = new FasterList<int>();

	/// <summary>
	/// The finished lists stage ids that complete during a pass. Removing an id from the queue
	/// inside the index loop would shift the later entries and skip one.
	/// </summary>
	private FasterList<int> finishedFadeOutIds = new FasterList<int>();

	private FasterList<int> finishedProgressIds = new FasterList<int>();

	private FasterList<int> finishedFadeInIds = new FasterList<int>();

	IEngineNodeDB IQueryableNodeEngine.nodesDB
	{
		set
		{
			this.engineNodeDB = value;
		}
	}

	Type[] INodesEngine.AcceptedNodes()
	{
		// The engine is only handed nodes of type ni, and Add and Remove check for that type
		// again.
		return new Type[]
		{
			typeof(ni)
		};
	}

	void INodeEngine<INode>.Add(INode node)
	{
		if (node is ni)
		{
			ni fadeNode = node as ni;
			// The three request handlers only append the node id to their queue, and the work
			// happens on later ticks.
			fadeNode.hez.FadeInRequested().subscribers += new Action<ot, int>(this.OnFadeInRequested);
			fadeNode.hez.ProgressRequested().subscribers += new Action<ot, int>(this.OnProgressRequested);
			fadeNode.hez.FadeOutRequested().subscribers += new Action<ot, int>(this.OnFadeOutRequested);
		}
	}

	void INodeEngine<INode>.Remove(INode node)
	{
		if (node is ni)
		{
			ni fadeNode = node as ni;
			fadeNode.hez.FadeInRequested().subscribers -= new Action<ot, int>(this.OnFadeInRequested);
			fadeNode.hez.ProgressRequested().subscribers -= new Action<ot, int>(this.OnProgressRequested);
			fadeNode.hez.FadeOutRequested().subscribers -= new Action<ot, int>(this.OnFadeOutRequested);
		}
	}

	public void Tick(float deltaSec)
	{
		// Fade-ins run before progress and progress before fade-outs within one tick, so a node
		// queued in more than one list is stepped in that order.
		this.ProcessFadeIns();
		this.ProcessProgress();
		this.ProcessFadeOuts();
	}

	private void OnFadeOutRequested(ot component, int nodeId)
	{
		this.fadeOutIds.Add(nodeId);
	}

	private void OnProgressRequested(ot component, int nodeId)
	{
		this.progressIds.Add(nodeId);
	}

	private void OnFadeInRequested(ot component, int nodeId)
	{
		this.fadeInIds.Add(nodeId);
	}

	private void ProcessFadeIns()
	{
		for (int i = 0; i < this.fadeInIds.Count; i++)
		{
			int nodeId = this.fadeInIds[i];
			ni fadeNode;
			lq eventNode;
			// If a node cannot be queried, its id is not marked finished, so it stays queued and
			// is checked again next tick.
			if (this.engineNodeDB.QueryNode<ni>(nodeId, out fadeNode) && this.engineNodeDB.QueryNode<lq>(nodeId, out eventNode))
			{
				ot component = fadeNode.hez;
				float elapsed = component.GetFadeInElapsed();
				float duration = component.GetFadeInDuration();
				Renderer renderer = component.GetFadeRenderer();
				float value = renderer.material.GetFloat(StringResolver.ResolveString(1518560449));
				// The start event fires only on the step where elapsed is exactly 0. For example,
				// with duration 0.5 and elapsed 0.25 the value becomes 0.5. Lerp clamps at 1, so
				// the tick after elapsed reaches duration sees 1 and moves on to the pulse.
				if (value < 1f)
				{
					if (elapsed == 0f)
					{
						eventNode.gnr.OnFadeInStarted().Dispatch(ref nodeId);
					}
					value = Mathf.Lerp(0f, 1f, elapsed / duration);
					renderer.material.SetFloat(StringResolver.ResolveString(1518560449), value);
					component.SetFadeInElapsed(component.GetFadeInElapsed() + Time.deltaTime);
				}
				else
				{
					this.ProcessPulse(ref nodeId, eventNode, component);
				}
			}
		}
		this.RemoveFinishedFadeIns();
	}

	/// <summary>
	/// The pulse has two phases. First the pulse property drops from 1 to 0 over the pulse
	/// duration. Then it rises from 0 back to 1 over the rise duration. When both phases are done,
	/// all three timers are reset to 0 so a later fade-in request starts over and fires its start
	/// event again, and the id is marked finished.
	/// </summary>
	private void ProcessPulse(ref int nodeId, lq eventNode, ot component)
	{
		float elapsed = component.GetPulseElapsed();
		Renderer renderer = component.GetPulseRenderer();
		float value = renderer.material.GetFloat(StringResolver.ResolveString(1518561103));
		float duration = component.GetPulseDuration();
		// This phase ends when the value reaches 0 or the elapsed time passes the duration,
		// whichever comes first.
		if (value > 0f && elapsed <= duration)
		{
			if (elapsed == 0f)
			{
				eventNode.gnr.OnPulseStarted().Dispatch(ref nodeId);
			}
			value = Mathf.Lerp(1f, 0f, elapsed / duration);
			renderer.material.SetFloat(StringResolver.ResolveString(1518561103), value);
			component.SetPulseElapsed(component.GetPulseElapsed() + Time.deltaTime);
		}
		else
		{
			elapsed = component.GetPulseRiseElapsed();
			float riseDuration = component.GetPulseRiseDuration();
			if (value < 1f && elapsed <= riseDuration)
			{
				value = Mathf.Lerp(0f, 1f, elapsed / riseDuration);
				component.GetPulseRenderer().material.SetFloat(StringResolver.ResolveString(1518561103), value);
				component.SetPulseRiseElapsed(component.GetPulseRiseElapsed() + Time.deltaTime);
			}
			else
			{
				component.SetFadeInElapsed(0f);
				component.SetPulseElapsed(0f);
				component.SetPulseRiseElapsed(0f);
				this.finishedFadeInIds.Add(nodeId);
			}
		}
	}

	private void RemoveFinishedFadeIns()
	{
		for (int i = 0; i < this.finishedFadeInIds.Count; i++)
		{
			this.fadeInIds.Remove(this.finishedFadeInIds[i]);
		}
		this.finishedFadeInIds.Clear();
	}

	private void ProcessProgress()
	{
		for (int i = 0; i < this.progressIds.Count; i++)
		{
			int key = this.progressIds[i];
			ni fadeNode;
			lq eventNode;
			ShieldNode shieldNode;
			// Needs all three node types for the id. The sweep length is the shield lifetime minus
			// the component's offset.
			if (this.engineNodeDB.QueryNode<ni>(key, out fadeNode) && this.engineNodeDB.QueryNode<lq>(key, out eventNode) && this.engineNodeDB.QueryNode<ShieldNode>(key, out shieldNode))
			{
				ot component = fadeNode.hez;
				float totalTime = shieldNode.shieldLifetimeComponent.GetLifetime();
				float offset = component.GetProgressTimeOffset();
				Dispatcher<jd, SoundParameterData> soundDispatcher = eventNode.gnr.__n9f4c0176553221c8f83f47e9();
				Material material = component.GetFadeRenderer().material;
				float elapsed = component.GetProgressElapsed();
				float num = material.GetFloat(StringResolver.ResolveString(1518560433));
				if (num < 1f)
				{
					if (elapsed == 0f)
					{
						eventNode.gnr.OnProgressStarted().Dispatch(ref key);
					}
					// For example, with lifetime 10, offset 2 and elapsed 4 the value is 4 / 8 =
					// 0.5. The same value is sent to the sound dispatcher along with the id.
					num = Mathf.Lerp(0f, 1f, elapsed / (totalTime - offset));
					this.soundParameterData.SetValues(key, num);
					soundDispatcher.Dispatch(ref this.soundParameterData);
					material.SetFloat(StringResolver.ResolveString(1518560433), num);
					component.SetProgressElapsed(component.GetProgressElapsed() + Time.deltaTime);
				}
				else
				{
					// Once the value reaches 1 an event is dispatched, and the property and timer
					// are set back to 0 so the next request starts from the beginning.
					eventNode.gnr.__na501d38ded50ec160748d2b6().Dispatch(ref key);
					material.SetFloat(StringResolver.ResolveString(1518560433), 0f);
					component.SetProgressElapsed(0f);
					this.finishedProgressIds.Add(key);
				}
			}
		}
		this.RemoveFinishedProgress();
	}

	private void RemoveFinishedProgress()
	{
		for (int i = 0; i < this.finishedProgressIds.Count; i++)
		{
			this.progressIds.Remove(this.finishedProgressIds[i]);
		}
		this.finishedProgressIds.Clear();
	}

	private void ProcessFadeOuts()
	{
		for (int i = 0; i < this.fadeOutIds.Count; i++)
		{
			int key = this.fadeOutIds[i];
			lq eventNode;
			ni fadeNode;
			if (this.engineNodeDB.QueryNode<lq>(key, out eventNode) && this.engineNodeDB.QueryNode<ni>(key, out fadeNode))
			{
				ot component = fadeNode.hez;
				float elapsed = component.GetFadeOutElapsed();
				float duration = component.GetFadeOutDuration();
				// Reads the same property the fade-in writes and lowers it from 1 to 0. Both
				// events fire only on the first step, where elapsed is 0.
				float num = component.GetFadeRenderer().material.GetFloat(StringResolver.ResolveString(1518560449));
				if (num > 0f)
				{
					if (elapsed == 0f)
					{
						eventNode.gnr.__ne9f4def28ccf9fbcc78a4c85().Dispatch(ref key);
						eventNode.gnr.__nd98c52efbe9b7c7d70220483().Dispatch(ref key);
					}
					num = Mathf.Lerp(1f, 0f, elapsed / duration);
					component.GetFadeRenderer().material.SetFloat(StringResolver.ResolveString(1518560449), num);
					component.SetFadeOutElapsed(component.GetFadeOutElapsed() + Time.deltaTime);
				}
				else
				{
					// Only the fade-out timer is reset. The property is left at 0.
					component.SetFadeOutElapsed(0f);
					this.finishedFadeOutIds.Add(key);
				}
			}
		}
		this.RemoveFinishedFadeOuts();
	}

	private void RemoveFinishedFadeOuts()
	{
		for (int i = 0; i < this.finishedFadeOutIds.Count; i++)
		{
			this.fadeOutIds.Remove(this.finishedFadeOutIds[i]);
		}
		this.finishedFadeOutIds.Clear();
	}
}
