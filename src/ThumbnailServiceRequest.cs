using Svelto.ServiceLayer;
using UnityEngine;

internal interface ThumbnailServiceRequest : IServiceRequest<ThumbnailRequest>, IAnswerOnComplete<Texture2D>
{
}
