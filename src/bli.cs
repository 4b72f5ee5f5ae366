using Svelto.ServiceLayer;

internal interface bli : IServiceRequest, IAnswerOnComplete<ColorPaletteData>
{
}
