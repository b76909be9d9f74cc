/*
 * Wraps a server guild-defense record into data sources that the UI can bind to. The constructor
 * copies the season, stage, user scores and battle count. It then looks up the stage's property
 * row to fill the arena image, both element icons and the arena name ID. The DataBinder property
 * builds the binder on first access and maps each UI key to its data source, so later writes
 * through the setters reach whatever is bound. Guild score and ranking are not taken from the
 * record and stay 0 until they are set.
 */
using MR;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.Game;

public class GuildDefenseInfo
{
	#region Private Members
	DataBinder m_dataBinder;
	#endregion


	#region DataSources
	/// <summary>
	/// Season and stage ID are exposed only through read-only properties and are never registered
	/// with the binder, so no UI key shows them.
	/// </summary>
	DataSource<int> m_season = new DataSource<int>(0);

	DataSource<int> m_stageID = new DataSource<int>(0);
	DataSource<int> m_userTotalScore = new DataSource<int>(0);
	DataSource<int> m_userMaxScore = new DataSource<int>(0);
	DataSource<int> m_battleCount = new DataSource<int>(0);

	DataSource<int> m_guildScore = new DataSource<int>(0);
	DataSource<int> m_guildRanking = new DataSource<int>(0);

	DataSource<int> m_arenaNameID = new DataSource<int>(0);
	DataSource<ImageCompositor> m_arenaImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_element = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_recommendedElement = new DataSource<ImageCompositor>(null);
	#endregion
	
	
	#region Public Properties
	/// <summary>
	/// Created on first read and returned unchanged after that, so each key is registered only
	/// once.
	/// </summary>
	public DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				
				m_dataBinder.SetDelegator("GuildScoreNumber", m_guildScore.Delegator);
				m_dataBinder.SetDelegator("GuildRankingNumber", m_guildRanking.Delegator);

				m_dataBinder.SetDelegator("TotalScoreNumber", m_userTotalScore.Delegator);
				m_dataBinder.SetDelegator("MaxScoreNumber", m_userMaxScore.Delegator);
				m_dataBinder.SetDelegator("BattleCountNumber", m_battleCount.Delegator);

				m_dataBinder.SetDelegator("ArenaNameID", m_arenaNameID.Delegator);
				m_dataBinder.SetDelegator("ArenaImage", m_arenaImage.Delegator);
				m_dataBinder.SetDelegator("ElementBG", m_element.Delegator);
				m_dataBinder.SetDelegator("RecommendElement", m_recommendedElement.Delegator);
			}
			return m_dataBinder;
		}
	}

	public int GuildScore
	{
		get { return m_guildScore.Data; }
		set { m_guildScore.Data = value; }
	}
	public int GuildRanking
	{
		get { return m_guildRanking.Data; }
		set { m_guildRanking.Data = value; }
	}
	public int BattleCount
	{
		get { return m_battleCount.Data; }
		set { m_battleCount.Data = value; }
	}
	public int UserTotalScore
	{
		get { return m_userTotalScore.Data; }
		set { m_userTotalScore.Data = value; }
	}
	public int UserMaxScore
	{
		get { return m_userMaxScore.Data; }
		set { m_userMaxScore.Data = value; }
	}
	public int StageID { get { return m_stageID.Data; } }
	public int Season { get { return m_season.Data; } }
	#endregion


	#region Constructors
	public GuildDefenseInfo(MR.GuildDefenseInfo info)
	{
		m_season.Data = info.season;
		m_stageID.Data = info.stageID;
		m_userTotalScore.Data = info.totalScore;
		m_userMaxScore.Data = info.maxScore;
		// battleCount needs a cast to int, while the other counts are assigned directly.
		m_battleCount.Data = (int)info.battleCount;

		// The stage ID must be set before this line, because it selects the property row that
		// supplies the icon, the element and the name ID.
		GuildDefenseProperty prop = GuildDefenseTable.GetProperty(m_stageID.Data);
		m_arenaImage.Data = AssetManager.ImageCompositor.Retrieve(prop.icon);

		m_element.Data = MRUtil.GetElementIcon(prop.element);

		m_recommendedElement.Data = MRUtil.GetRecommendElementIcon(prop.element);

		m_arenaNameID.Data = prop.nameID;
	}
	#endregion
}
