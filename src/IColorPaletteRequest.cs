using Svelto.ServiceLayer;

internal interface IColorPaletteRequest : IServiceRequest, IAnswerOnComplete<ColorPaletteData>
{
}
