/// <summary>
/// Contract with a single write-only isHidden flag.
/// </summary>
public interface IVisibilityTracker
{
	//-- Properties
	bool isHidden { set; }
}
