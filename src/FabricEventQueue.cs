/// <summary>
/// Plays Fabric audio events one at a time and holds back any that arrive while the last posted
/// event is still active. Enqueue plays an event at once only when nothing is waiting and the last
/// event has stopped; otherwise it queues it. Each Tick retries the head of the queue and drops it
/// once it plays or has waited over 30 seconds.
/// </summary>
internal sealed class FabricEventQueue : Svelto.Ticker.ITickable {
	/* Fields */
	private string _currentAudioFabricEventName;
	private System.Collections.Generic.Queue<QueuedEvent> _queuedAudioFabricEvents = new System.Collections.Generic.Queue<QueuedEvent>();

	/* Methods */
	public void Tick( float rate ) {
		if( _queuedAudioFabricEvents.Count > 0 ) {
			var queuedEvent = _queuedAudioFabricEvents.Peek();

			if( _TryPlayingEvent( queuedEvent.Name ) || queuedEvent.IsExpired() ) {
				_queuedAudioFabricEvents.Dequeue();
			}
		}
	}

	public void Enqueue( string eventToPlay ) {
		// Playing only when the queue is empty keeps order, so a new event cannot jump ahead of
		// ones already waiting.
		bool didPlayEvent = _queuedAudioFabricEvents.Count == 0 && _TryPlayingEvent( eventToPlay );

		if( !didPlayEvent ) {
			// we couldn't play the event - store it so we can play it later
			_queuedAudioFabricEvents.Enqueue( new QueuedEvent( eventToPlay ) );
		}
	}

	/// <summary>
	/// Only the most recently posted name is tracked; while it is null, nothing has been posted yet
	/// and nothing blocks.
	/// </summary>
	private bool _TryPlayingEvent( string eventToPlay ) {
		// before we can post an event, the last one must have stopped
		bool waitingForEventToFinish = _currentAudioFabricEventName != null
		                               &&
		                               Fabric.EventManager.Instance.IsEventActive(
		                                   _currentAudioFabricEventName,
		                                   null );

		if( waitingForEventToFinish ) {
			return false;
		}

		_currentAudioFabricEventName = eventToPlay;
		Fabric.EventManager.Instance.PostEvent( eventToPlay, Fabric.EventAction.PlaySound );

		return true;
	}

	private struct QueuedEvent {
		/* Fields */
		public readonly string Name;
		public readonly float PostedAt;

		/* Constructors */
		public QueuedEvent( string name ) {
			Name = name;
			PostedAt = UnityEngine.Time.time;
		}

		/* Methods */
		public bool IsExpired() {
			// Uses game time: an event posted at t=10 is dropped on the first tick after t=40,
			// even if it never played.
			return UnityEngine.Time.time - PostedAt > 30f;
		}
	}
}
