/// <summary>
/// Mutable holder for one player's owner, rank and five unsigned counters (score, kills, deaths,
/// assists, streak), each with a plain getter and setter that do no checks. A new record has a null
/// owner and every number at zero; rank is the only signed value, so only it can go negative.
/// </summary>
internal sealed class PlayerRecord
{
	private PlayerIdentity owner;

	private int rank;

	private uint score;

	private uint kills;

	private uint deaths;

	private uint assists;

	private uint streak;

	public PlayerRecord()
	{
	}

	public PlayerIdentity GetOwner()
	{
		return this.owner;
	}

	public void SetOwner(PlayerIdentity owner)
	{
		this.owner = owner;
	}

	public int GetRank()
	{
		return this.rank;
	}

	public void SetRank(int rank)
	{
		this.rank = rank;
	}

	public uint GetScore()
	{
		return this.score;
	}

	public void SetScore(uint score)
	{
		this.score = score;
	}

	public uint GetKills()
	{
		return this.kills;
	}

	public void SetKills(uint kills)
	{
		this.kills = kills;
	}

	public uint GetDeaths()
	{
		return this.deaths;
	}

	public void SetDeaths(uint deaths)
	{
		this.deaths = deaths;
	}

	public uint GetAssists()
	{
		return this.assists;
	}

	public void SetAssists(uint assists)
	{
		this.assists = assists;
	}

	public uint GetStreak()
	{
		return this.streak;
	}

	public void SetStreak(uint streak)
	{
		this.streak = streak;
	}
}
