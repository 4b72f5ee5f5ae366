/*
 * Service request that copies the injected CubeTotalsCache's cube totals into a new dictionary
 * stored in GameCache.idMapping, then reports true through the answer's succeed callback when an
 * answer with one was set.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;

internal sealed class CacheCubeDataRequest : IAnswerOnComplete<bool>, IServiceRequest<CubeTotalsCache>, IServiceDataInjector, IServiceRequest
{
	public void Inject(CubeTotalsCache cubeTotalsCache)
	{
		this._cubeTotalsCache = cubeTotalsCache;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
	{
		this._answer = answer;
		return this;
	}

	public void Execute()
	{
		// Copying into a new dictionary keeps idMapping separate from the cache's own dictionary.
		GameCache.idMapping = new Dictionary<uint, uint>(this._cubeTotalsCache.cubeTotals);
		if (this._answer != null && this._answer.succeed != null)
		{
			this._answer.succeed(true);
		}
	}

	private IServiceAnswer<bool> _answer;

	private CubeTotalsCache _cubeTotalsCache;
}
