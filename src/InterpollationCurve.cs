/// <summary>
/// Interpolation curve shapes, numbered 0 to 6 in declaration order.
/// </summary>
public enum InterpollationCurve
{
	InverseLinear,
	InverseSine,
	InverseSquare,
	SharpInverseSquare,
	Linear,
	Square,
	FastIncrease,
};
