/*
 * Snapshot of one mouse event: the button, its state and the pointer position. Every setter is
 * private, so only the constructor fills the fields.
 */
using UnityEngine;

public struct InputMouseData
{
	public InputMouseData(MouseButton aButton, MouseButtonState aState, Vector2 aPos)
	{
		_button = aButton;
		_state = aState;
		_pos = aPos;
	}
	
	private MouseButton _button;
	
	private MouseButtonState _state;
	
	private Vector2 _pos;
	
	public MouseButton button
	{
		get { return _button; }
		private set { _button = value; }
	}
	
	public MouseButtonState state
	{
		get { return _state; }
		private set { _state = value; }
	}
	
	public Vector2 pos
	{
		get { return _pos; }
		private set { _pos = value; }
	}
}
