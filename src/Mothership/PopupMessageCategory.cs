/*
 * Popup message kinds: Warning is 0 and Tutorial is 1.
 */
namespace Mothership
{
    public enum PopupMessageCategory 
    {
        Warning,
        Tutorial
    };
}
