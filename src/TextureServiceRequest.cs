using Svelto.ServiceLayer;
using UnityEngine;

internal interface TextureServiceRequest : IServiceRequest<string>, IAnswerOnComplete<Texture2D>
{
}
