/// <summary>
/// Chat channels; Global is 0 and the default value, and Friend1 to Friend3 are 3 to 5.
/// </summary>
public enum ChatType
{
    Global,
    Team,
    Platoon,
    Friend1,
    Friend2,
    Friend3
}
