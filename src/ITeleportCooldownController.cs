/*
 * Cooldown contract: callers query whether a teleport is allowed and the cooldown time, report
 * when an attempt starts and ends, and subscribe to four events.
 */
using System;

public interface ITeleportCooldownController
{
	event Action OnCooldownRestart;
	event Action OnTeleportAttemptStart;
	event Action OnTeleportAttemptEnd;
	event Action OnCooldownDeactivated;

	float GetCooldownTime ();

	bool TeleportIsAllowed ();

	void TeleportAttemptStarted ();

	void TeleportAttemptEnded ();
}
