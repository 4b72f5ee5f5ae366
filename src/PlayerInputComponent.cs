/*
 * Turns per-frame character input into network packets for the local player, only during an active
 * battle. Movement axes are reduced to signs. The signs, the two buttons, the ground state and the
 * jump request are compared with the last sent values, and any change marks the input dirty. Sends
 * are throttled to one per 0.125 s. Input in slots 4 to 7 forces a resend after 15 s without a
 * send. A jump requested between sends is kept in pendingJump, so throttling does not drop it.
 */
using Mothership;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class PlayerInputComponent : ComponentBase2, IInputComponent, IComponent
{
	public PlayerInputComponent()
	{
	}

	[Inject]
	public NetworkEventSender PlayerState
	{
		private get
		{
			return this.eventSender;
		}
		set
		{
			this.eventSender = value;
		}
	}

	[Inject]
	public ITargetRegistry PlayerService
	{
		private get
		{
			return this.targetRegistry;
		}
		set
		{
			this.targetRegistry = value;
		}
	}

	[Inject]
	public IMovementState WeaponState
	{
		private get
		{
			return this.movementState;
		}
		set
		{
			this.movementState = value;
		}
	}

	[Inject]
	public IGroundState CubeState
	{
		private get
		{
			return this.groundState;
		}
		set
		{
			this.groundState = value;
		}
	}

	[Inject]
	public BattleStatusSource InputGate
	{
		private get
		{
			return this.battleStatus;
		}
		set
		{
			this.battleStatus = value;
		}
	}

	public void HandleCharacterInput(InputCharacterData data)
	{
		if (!this.InputGate.IsBattleActive() || !this.PlayerService.HasLocalPlayer())
		{
			return;
		}
		// Slots 0 to 3 are two movement axes and two button flags, where nonzero means pressed;
		// slots 4 to 7 only feed hasAimInput.
		float x = data.data[0];
		float y = data.data[1];
		bool flag = data.data[2] != 0f;
		bool flag2 = data.data[3] != 0f;
		float x2 = data.data[4];
		float y2 = data.data[5];
		bool flag3 = data.data[6] != 0f;
		bool flag4 = data.data[7] != 0f;
		bool flag5 = this.CubeState.IsGrounded(this.PlayerService.GetLocalPlayerId());
		bool flag6 = this.WeaponState.IsJumpRequested();
		// The request is consumed on every call, even when nothing is sent, which is why it is
		// also folded into pendingJump.
		this.WeaponState.ResetJumpRequest();
		int num = 0;
		int num2 = 0;
		if (x > 0f)
		{
			num = 1;
		}
		else if (x < 0f)
		{
			num = -1;
		}
		if (y > 0f)
		{
			num2 = 1;
		}
		else if (y < 0f)
		{
			num2 = -1;
		}
		// Only signs are compared: x going from 0.3 to 0.9 leaves the input clean, but 0.3 to -0.2
		// marks it dirty.
		if (num != this.lastHorizontal)
		{
			this.isDirty = true;
		}
		else if (num2 != this.lastVertical)
		{
			this.isDirty = true;
		}
		else if (flag != this.lastFirstButton)
		{
			this.isDirty = true;
		}
		else if (flag2 != this.lastSecondButton)
		{
			this.isDirty = true;
		}
		else if (flag5 != this.lastGrounded)
		{
			this.isDirty = true;
		}
		else if (flag6 != this.lastJumpRequested)
		{
			this.isDirty = true;
		}
		this.pendingJump |= flag6;
		if (x2 != 0f || y2 != 0f || flag3 || flag4)
		{
			this.hasAimInput = true;
		}
		if (this.hasAimInput && Time.time - this.lastSendTime > 15f)
		{
			this.isDirty = true;
		}
		if (this.isDirty && Time.time - this.lastSendTime > 0.125f)
		{
			this.isDirty = false;
			this.hasAimInput = false;
			this.lastSendTime = Time.time;
			// The packet carries this frame's axes, buttons and ground state, with pendingJump as
			// the jump state.
			PlayerInputPacket value = new PlayerInputPacket(this.PlayerService.GetLocalPlayerId(), new PhysicsSettings(x, y, flag, flag2, flag5), new AimState(this.pendingJump));
			this.PlayerState.SendEvent(NetworkEvents.NetworkEvent.OnPlayerInputChanged, value);
			// Baselines change only when a packet is sent, so a difference seen inside the
			// throttle window keeps the input dirty until the next send.
			this.lastFirstButton = flag;
			this.lastSecondButton = flag2;
			this.lastHorizontal = num;
			this.lastVertical = num2;
			this.lastJumpRequested = flag6;
			this.lastGrounded = flag5;
			this.pendingJump = false;
		}
	}

	private bool lastFirstButton;

	private bool lastSecondButton;

	private int lastHorizontal;

	private int lastVertical;

	private bool lastGrounded;

	private bool lastJumpRequested;

	private bool pendingJump;

	private bool isDirty;

	private bool hasAimInput;

	private float lastSendTime;

	private NetworkEventSender eventSender;

	private ITargetRegistry targetRegistry;

	private IMovementState movementState;

	private IGroundState groundState;

	private BattleStatusSource battleStatus;
}
