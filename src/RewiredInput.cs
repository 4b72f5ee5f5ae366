/*
 * Lazily created single access point to Rewired input for one player. It forwards axis, button and
 * key queries to that player, turns action names into on-screen element labels, lists actions by
 * category, and tracks controller connect and disconnect subscriptions. Each subscription wraps
 * the caller's Action in a handler that is both hooked onto the ReInput event and stored in a
 * per-action list. Unsubscribing can then find and unhook that exact wrapper.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

internal sealed class RewiredInput
{
	private static RewiredInput instance;

	private int playerId;

	private Player player;

	/// <summary>
	/// Per-action stacks of wrapper handlers. Delegates compare by target and method, so a
	/// separately created delegate for the same method finds the same entry; an action subscribed
	/// twice has two entries, and each unsubscribe removes the most recent one.
	/// </summary>
	private readonly Dictionary<Action, List<Action<ControllerStatusChangedEventArgs>>> connectedHandlers = new Dictionary<Action, List<Action<ControllerStatusChangedEventArgs>>>();

	private readonly Dictionary<Action, List<Action<ControllerStatusChangedEventArgs>>> disconnectedHandlers = new Dictionary<Action, List<Action<ControllerStatusChangedEventArgs>>>();

	static RewiredInput()
	{
	}

	private RewiredInput()
	{
		// playerId is never assigned, so this always fetches player 0.
		this.player = ReInput.players.GetPlayer(this.playerId);
	}

	/// <summary>
	/// The first call runs the constructor, which queries ReInput.players; later calls return that
	/// same instance.
	/// </summary>
	public static RewiredInput GetInstance()
	{
		if (instance == null)
		{
			instance = new RewiredInput();
		}
		return instance;
	}

	public float GetAxis(string actionName)
	{
		return this.player.GetAxis(actionName);
	}

	public float GetAxis(int actionId)
	{
		return this.player.GetAxis(actionId);
	}

	public bool GetButtonDown(string actionName)
	{
		return this.player.GetButtonDown(actionName);
	}

	public bool GetButtonDown(int actionId)
	{
		return this.player.GetButtonDown(actionId);
	}

	public bool GetButtonUp(string actionName)
	{
		return this.player.GetButtonUp(actionName);
	}

	public bool GetButtonUp(int actionId)
	{
		return this.player.GetButtonUp(actionId);
	}

	public bool GetButton(string actionName)
	{
		return this.player.GetButton(actionName);
	}

	public bool GetButton(int actionId)
	{
		return this.player.GetButton(actionId);
	}

	public bool GetKey(KeyCode keyCode)
	{
		return this.player.controllers.Keyboard.GetKey(keyCode);
	}

	public string GetButtonLabel(string actionName)
	{
		// Names containing either pole marker are resolved per pole instead of by the first button
		// map; the first marker is matched to the positive pole and the second to the negative
		// pole.
		if (actionName.Contains(StringResolver.ResolveString(1518588665)) || actionName.Contains(StringResolver.ResolveString(1518588377)))
		{
			return this.GetAxisLabel(actionName);
		}
		ActionElementMap firstButtonMapWithAction = this.player.controllers.maps.GetFirstButtonMapWithAction(actionName, true);
		if (firstButtonMapWithAction != null)
		{
			return firstButtonMapWithAction.elementIdentifierName.ToUpper();
		}
		// Returns an empty string when no button map carries the action.
		return string.Empty;
	}

	private string GetAxisLabel(string actionName)
	{
		// Strips both markers to get the base action name that the element maps are keyed by.
		string text = actionName.Replace(StringResolver.ResolveString(1518588665), string.Empty).Replace(StringResolver.ResolveString(1518588377), string.Empty);
		IEnumerable<ActionElementMap> enumerable = this.player.controllers.maps.ElementMapsWithAction(text, true);
		IEnumerator<ActionElementMap> enumerator = enumerable.GetEnumerator();
		while (enumerator.MoveNext())
		{
			ActionElementMap current = enumerator.Current;
			// Returns the first element whose contribution matches the pole named by the marker; a
			// name carrying both markers accepts either pole.
			if ((actionName.Contains(StringResolver.ResolveString(1518588665)) && current.axisContribution == Pole.Positive) || (actionName.Contains(StringResolver.ResolveString(1518588377)) && current.axisContribution == Pole.Negative))
			{
				return current.elementIdentifierName.ToUpper();
			}
		}
		// With no matching element, the unmodified name, markers included, is returned rather than
		// an empty string.
		return actionName;
	}

	public IList<InputCategory> GetCategories()
	{
		return ReInput.mapping.ActionCategories;
	}

	public IEnumerable<InputAction> GetActionsInCategory(int categoryId)
	{
		return this.CollectActionsInCategory(categoryId);
	}

	/// <summary>
	/// Builds a new list on each call by looking up every name in ActionNames.All, so results
	/// follow that array's order and leave out actions not listed there.
	/// </summary>
	private IEnumerable<InputAction> CollectActionsInCategory(int categoryId)
	{
		List<InputAction> list = new List<InputAction>();
		for (int i = 0; i < ActionNames.All.Length; i++)
		{
			InputAction action = ReInput.mapping.GetAction(ActionNames.All[i]);
			if (action.categoryId == categoryId)
			{
				list.Add(action);
			}
		}
		return list;
	}

	public void SubscribeControllerConnected(Action action)
	{
		Action a = action;
		Action<ControllerStatusChangedEventArgs> handler = delegate
		{
			a();
		};
		// A null action is not recorded in the map, so no later unsubscribe can find this handler.
		AddHandler(this.connectedHandlers, action, handler);
		ReInput.ControllerConnectedEvent += handler;
	}

	public void SubscribeControllerDisconnected(Action action)
	{
		Action<ControllerStatusChangedEventArgs> handler = new DisconnectedSubscriber
		{
			Action = action
		}.OnDisconnected;
		AddHandler(this.disconnectedHandlers, action, handler);
		ReInput.ControllerDisconnectedEvent += handler;
	}

	public void UnsubscribeControllerConnected(Action action)
	{
		// If nothing is recorded for this action, there is nothing to unhook and the call does
		// nothing.
		Action<ControllerStatusChangedEventArgs> handler = TakeHandler(this.connectedHandlers, action);
		if (handler != null)
		{
			ReInput.ControllerConnectedEvent -= handler;
		}
	}

	public void UnsubscribeControllerDisconnected(Action action)
	{
		Action<ControllerStatusChangedEventArgs> handler = TakeHandler(this.disconnectedHandlers, action);
		if (handler != null)
		{
			ReInput.ControllerDisconnectedEvent -= handler;
		}
	}

	private static void AddHandler(Dictionary<Action, List<Action<ControllerStatusChangedEventArgs>>> map, Action action, Action<ControllerStatusChangedEventArgs> handler)
	{
		if (action == null)
		{
			return;
		}
		List<Action<ControllerStatusChangedEventArgs>> list;
		if (!map.TryGetValue(action, out list))
		{
			list = new List<Action<ControllerStatusChangedEventArgs>>();
			map[action] = list;
		}
		list.Add(handler);
	}

	/// <summary>
	/// Pops the last handler stored for the action and drops the key once its list is empty, so the
	/// dictionary holds only actions with live subscriptions.
	/// </summary>
	private static Action<ControllerStatusChangedEventArgs> TakeHandler(Dictionary<Action, List<Action<ControllerStatusChangedEventArgs>>> map, Action action)
	{
		List<Action<ControllerStatusChangedEventArgs>> list;
		if (action == null || !map.TryGetValue(action, out list))
		{
			return null;
		}
		Action<ControllerStatusChangedEventArgs> handler = list[list.Count - 1];
		list.RemoveAt(list.Count - 1);
		if (list.Count == 0)
		{
			map.Remove(action);
		}
		return handler;
	}

	private sealed class DisconnectedRemover
	{
		internal Action Callback;

		internal void OnDisconnected(ControllerStatusChangedEventArgs args)
		{
			this.Callback();
		}
	}

	private sealed class DisconnectedSubscriber
	{
		internal Action Action;

		internal void OnDisconnected(ControllerStatusChangedEventArgs args)
		{
			this.Action();
		}
	}

	private sealed class ConnectedRemover
	{
		internal Action Action;

		internal void OnConnected(ControllerStatusChangedEventArgs args)
		{
			this.Action();
		}
	}
}
