/*
 * Wraps one stage's property data for the UI. It exposes the name ID, a difficulty value, the lock
 * icon and a self reference through a lazily built DataBinder, and the element icons through plain
 * properties. Open sets the open flag and swaps the lock icon, and Clear also opens the stage.
 * Close only resets the open flag and leaves the icon as it is.
 */
using UnityEngine;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.Game;
using Shared.Helper;

class Stage
{
	private StageProperty			m_property			= null;
	private bool					m_isClear			= false;
	private bool					m_isOpen			= false;
	
	private DataBinder				m_dataBinder		= null;
	/// <summary>
	/// Holds this instance so bound UI can reach the Stage object itself under "Self".
	/// </summary>
	private DataSource<Stage>		m_self				= new DataSource<Stage>( null );
	private DataSource<int>			m_name				= new DataSource<int>( 0 );
	private DataSource<int>			m_difficulty		= new DataSource<int>( 0 );
	private DataSource<ImageCompositor>	m_lockIcon		= new DataSource<ImageCompositor>( null );
	private DataSource<ImageCompositor>	m_elementIcon	= new DataSource<ImageCompositor>( null );
	private DataSource<ImageCompositor>	m_recommendElementIcon	= new DataSource<ImageCompositor>( null );

	public Stage( StageProperty stageProperty )
	{
		m_self.Data = this;

		m_property		= stageProperty;
		
		m_lockIcon.Data	= AssetManager.ImageCompositor.Retrieve( "mp_ui_button_difficulty03" );
		
		m_name.Data		= stageProperty.stageNameID;				
		m_elementIcon.Data = MRUtil.GetElementIcon( m_property.element );
		m_recommendElementIcon.Data = MRUtil.GetRecommendElementIcon( m_property.element );
		// Each listed difficulty maps to a fixed integer, and any other difficulty leaves the
		// value at 0.
		switch( m_property.difficulty )
		{
		case MR.Difficulty.Normal:			m_difficulty.Data = 192;					break;
		case MR.Difficulty.Hard:			m_difficulty.Data = 193;					break;
		case MR.Difficulty.Hell: 		m_difficulty.Data = 194;					break;
		}
	}

	public DataBinder DataBinder
	{
		get
		{
			// The binder is built on first access and then reused; the element icons are not
			// registered in it.
			if( null == m_dataBinder )
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator( "Self",	m_self.Delegator );
				m_dataBinder.SetDelegator( "LockIcon",	m_lockIcon.Delegator );
				m_dataBinder.SetDelegator( "Difficulty",	m_difficulty.Delegator );
				m_dataBinder.SetDelegator( "Name",		m_name.Delegator );
			}

			return m_dataBinder;
		}
	}

	public int ID 							{ get { return m_property.id; } }
	public StageProperty Property			{ get{ return m_property; } }
	public bool IsClear						{ get { return m_isClear; } }
	public bool IsOpen						{ get { return m_isOpen; } }
	public ImageCompositor ElementIcon		{ get { return m_elementIcon.Data; } }
	public ImageCompositor RecommendElementIcon	{ get { return m_recommendElementIcon.Data; } }
	public MR.Difficulty Difficulty			{ get{ return m_property.difficulty; } }

	public void Clear()
	{
		// Clearing implies opening, and no method in this class resets the cleared flag.
		m_isClear = true;
		Open();
	}

	public void Open()
	{
		m_isOpen = true;
		m_lockIcon.Data = AssetManager.ImageCompositor.Retrieve( "empty" );
	}

	public void Close()
	{
		m_isOpen = false;
	}
}
