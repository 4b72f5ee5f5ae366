/// <summary>
/// Contract that receives a pause menu widget and button clicks, identified by ButtonType.
/// </summary>
public interface IPauseMenuController
{
	void SetWidget(IPauseMenuWidget widget);
	void Clicked(ButtonType buttonType);
}
