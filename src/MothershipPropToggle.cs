/*
 * Switches the mothership on and off through an activator that SetActivator must supply before
 * Activate or Deactivate is called, and keeps the on/off flag that IsActive reports.
 */
using Mothership;

internal sealed class MothershipPropToggle : PropToggleBase
{
	public MothershipPropToggle()
	{
	}

	public void SetActivator( Mothership.MothershipPropActivator activator )
	{
		this.activator = activator;
	}

	public bool IsActive()
	{
        return active;
	}

	public ScreenOpenResult Activate()
	{
		SetMothershipActive( true );
        active = true;
		return default(ScreenOpenResult);
	}

	public bool Deactivate()
	{
		SetMothershipActive( false );
        active = false;
		return true;
	}

	/// <summary>
	/// Calling this directly changes the mothership without updating the flag that IsActive reads.
	/// </summary>
	public void SetMothershipActive( bool isActive )
	{
        if (!isActive) activator.DeactivateMothership();   
        else activator.ActivateMothership();   
	}

	private Mothership.MothershipPropActivator activator;

	private bool active;
}
