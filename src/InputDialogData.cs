/*
 * Pair of callbacks for the input dialog; both default to no-op delegates, so the parameterless
 * constructor gives buttons that do nothing.
 */
using System;

public sealed class InputDialogData
{
	public Action OnCancelClicked = () => {};
	public System.Action<string> OnOkClicked = delegate {};
	
	public InputDialogData (System.Action<string> OnOkClicked, System.Action OnCancelClicked)
	{
		this.OnOkClicked = OnOkClicked;
		this.OnCancelClicked = OnCancelClicked;
	}
	
	public InputDialogData ()
	{
	}
}
