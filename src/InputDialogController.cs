/// <summary>
/// Opens and closes an input dialog. Open wires the OK button to pass the dialog's Input text, or
/// null when the dialog has no Input, to the data's OK callback. It hands the cancel callback
/// straight to the Cancel button, then shows GraphicHolder and records the open state. Close hides
/// GraphicHolder and clears the flag.
/// </summary>
public sealed class InputDialogController
{
	readonly InputDialog _inputDialog;
	
	bool _isOpen;

	public InputDialogController(InputDialog aInputDialog)
	{	
		_inputDialog = aInputDialog;
	}
	
	public bool IsOpen { get { return _isOpen; } }
	
	void SetIsOpen (bool isOpen) { _isOpen = isOpen; }
	
	public void Open (InputDialogData inputDialogData)
	{
		_inputDialog.OkButton.OnClicked = () =>
		{
			if (_inputDialog.Input != null)
			{
				inputDialogData.OnOkClicked(_inputDialog.Input.value);
			}
			else
			{
				inputDialogData.OnOkClicked (null);
			}
		};
		
		_inputDialog.CancelButton.OnClicked = inputDialogData.OnCancelClicked;
		
		
		_inputDialog.GraphicHolder.SetActive(true);
		SetIsOpen(true);
	}
	
	public void Close()
	{
		_inputDialog.GraphicHolder.SetActive(false);
		SetIsOpen(false);
	}
}
