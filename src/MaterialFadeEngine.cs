using System;
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

internal sealed class MaterialFadeEngine : INodeEngine<INode>, IEngine, INodesEngine, IQueryableNodeEngine, ITickable, ITickableBase
{
	private IEngineNodeDB engineNodeDB;

	private SoundParameterData soundParameterData = new SoundParameterData();

	private FasterList<int> fadeOutIds = new FasterList<int>();

	private FasterList<int> progressIds = new FasterList<int>();

	private FasterList<int> fadeInIds = new FasterList<int>();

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
			fadeNode.hez.__n3dea517f494ecec8f5551405().subscribers += new Action<ot, int>(this.OnFadeInRequested);
			fadeNode.hez.__n83caac88e4018dba88f84438().subscribers += new Action<ot, int>(this.OnProgressRequested);
			fadeNode.hez.__n865e94eba075853229e86922().subscribers += new Action<ot, int>(this.OnFadeOutRequested);
		}
	}

	void INodeEngine<INode>.Remove(INode node)
	{
		if (node is ni)
		{
			ni fadeNode = node as ni;
			fadeNode.hez.__n3dea517f494ecec8f5551405().subscribers -= new Action<ot, int>(this.OnFadeInRequested);
			fadeNode.hez.__n83caac88e4018dba88f84438().subscribers -= new Action<ot, int>(this.OnProgressRequested);
			fadeNode.hez.__n865e94eba075853229e86922().subscribers -= new Action<ot, int>(this.OnFadeOutRequested);
		}
	}

	public void Tick(float deltaSec)
	{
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
			if (this.engineNodeDB.QueryNode<ni>(nodeId, out fadeNode) && this.engineNodeDB.QueryNode<lq>(nodeId, out eventNode))
			{
				ot component = fadeNode.hez;
				float elapsed = component.__n015bdaa415b9d6ad0a5a4cef();
				float duration = component.__n8ac72cca4830463e6fd4acb6();
				Renderer renderer = component.__nd5c36f6251e6d0d61d8fb742();
				float value = renderer.material.GetFloat(StringResolver.ResolveString(1518560449));
				if (value < 1f)
				{
					if (elapsed == 0f)
					{
						eventNode.gnr.__n9a77139eef72c0b7b3b9b87f().Dispatch(ref nodeId);
					}
					value = Mathf.Lerp(0f, 1f, elapsed / duration);
					renderer.material.SetFloat(StringResolver.ResolveString(1518560449), value);
					component.__n5bb00af7035aae8b7ff150ce(component.__n015bdaa415b9d6ad0a5a4cef() + Time.deltaTime);
				}
				else
				{
					this.ProcessPulse(ref nodeId, eventNode, component);
				}
			}
		}
		this.RemoveFinishedFadeIns();
	}

	private void ProcessPulse(ref int nodeId, lq eventNode, ot component)
	{
		float elapsed = component.__ndc6b18dbf06ed3c4efb344c0();
		Renderer renderer = component.__ne86d7754baffec18dc7e3cb0();
		float value = renderer.material.GetFloat(StringResolver.ResolveString(1518561103));
		float duration = component.__nadf52522ec86ff488eb88494();
		if (value > 0f && elapsed <= duration)
		{
			if (elapsed == 0f)
			{
				eventNode.gnr.__ndf2c3b599f39415fa4a9de61().Dispatch(ref nodeId);
			}
			value = Mathf.Lerp(1f, 0f, elapsed / duration);
			renderer.material.SetFloat(StringResolver.ResolveString(1518561103), value);
			component.__n2e5844bef66d7fac33042dde(component.__ndc6b18dbf06ed3c4efb344c0() + Time.deltaTime);
		}
		else
		{
			elapsed = component.__ne21e53967f2e6746534c9451();
			float riseDuration = component.__n287dbae62e32ce540a444f49();
			if (value < 1f && elapsed <= riseDuration)
			{
				value = Mathf.Lerp(0f, 1f, elapsed / riseDuration);
				component.__ne86d7754baffec18dc7e3cb0().material.SetFloat(StringResolver.ResolveString(1518561103), value);
				component.__n877e8b1feee6a849b55ac4ac(component.__ne21e53967f2e6746534c9451() + Time.deltaTime);
			}
			else
			{
				component.__n5bb00af7035aae8b7ff150ce(0f);
				component.__n2e5844bef66d7fac33042dde(0f);
				component.__n877e8b1feee6a849b55ac4ac(0f);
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
			if (this.engineNodeDB.QueryNode<ni>(key, out fadeNode) && this.engineNodeDB.QueryNode<lq>(key, out eventNode) && this.engineNodeDB.QueryNode<ShieldNode>(key, out shieldNode))
			{
				ot component = fadeNode.hez;
				float totalTime = shieldNode.jwg.__n5bef2e630d26ca29beed37c4();
				float offset = component.__n3931024bf0ec9dbfdf18258d();
				Dispatcher<jd, SoundParameterData> soundDispatcher = eventNode.gnr.__n9f4c0176553221c8f83f47e9();
				Material material = component.__nd5c36f6251e6d0d61d8fb742().material;
				float elapsed = component.__n156cfd60b3c8a338a9b9bac8();
				float num = material.GetFloat(StringResolver.ResolveString(1518560433));
				if (num < 1f)
				{
					if (elapsed == 0f)
					{
						eventNode.gnr.__ne085c8f08b7d6a29c1c07ba4().Dispatch(ref key);
					}
					num = Mathf.Lerp(0f, 1f, elapsed / (totalTime - offset));
					this.soundParameterData.SetValues(key, num);
					soundDispatcher.Dispatch(ref this.soundParameterData);
					material.SetFloat(StringResolver.ResolveString(1518560433), num);
					component.__n78759e954de5914df8c6950c(component.__n156cfd60b3c8a338a9b9bac8() + Time.deltaTime);
				}
				else
				{
					eventNode.gnr.__na501d38ded50ec160748d2b6().Dispatch(ref key);
					material.SetFloat(StringResolver.ResolveString(1518560433), 0f);
					component.__n78759e954de5914df8c6950c(0f);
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
				float elapsed = component.__n97ff0daf207285b5da95f7d5();
				float duration = component.__n5eb5e33668da1f5796a5c8a7();
				float num = component.__nd5c36f6251e6d0d61d8fb742().material.GetFloat(StringResolver.ResolveString(1518560449));
				if (num > 0f)
				{
					if (elapsed == 0f)
					{
						eventNode.gnr.__ne9f4def28ccf9fbcc78a4c85().Dispatch(ref key);
						eventNode.gnr.__nd98c52efbe9b7c7d70220483().Dispatch(ref key);
					}
					num = Mathf.Lerp(1f, 0f, elapsed / duration);
					component.__nd5c36f6251e6d0d61d8fb742().material.SetFloat(StringResolver.ResolveString(1518560449), num);
					component.__n193ec51737e9e5149e7e4c0c(component.__n97ff0daf207285b5da95f7d5() + Time.deltaTime);
				}
				else
				{
					component.__n193ec51737e9e5149e7e4c0c(0f);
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
