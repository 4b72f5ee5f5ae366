/// <summary>
/// Target kinds, numbered 0 to 5 from Player to Air.
/// </summary>
public enum TargetType
{
	Player,
	Environment,
	TeamBase,
	FusionShield,
	FusionTower,
	Air
};
