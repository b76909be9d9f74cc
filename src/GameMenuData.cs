/*
 * Wraps a menu entry's property as bindable UI data. The constructor registers two sources in a
 * DataBinder under "TextImage" and "Self", then fills them with the image retrieved by the
 * property's textImage name and with the object itself.
 */
using SharedEngine.Game;
using SharedEngine.UI;
using Shared.Data;

public class GameMenuData
{
    private DataBinder m_dataBinder;
    public DataBinder DataBinder
    {
        get { return m_dataBinder; }
    }

    public GameMenuData(GameMenuProperty property)
    {
        m_dataBinder = new DataBinder();
        // Field initializers run before the constructor body, so both DataSource fields already
        // exist when their delegators are registered here.
        m_dataBinder.SetDelegator<ImageCompositor>("TextImage", m_textImage.Delegator);
        m_dataBinder.SetDelegator<GameMenuData>("Self", m_self.Delegator);

        m_textImage.Data = AssetManager.ImageCompositor.Retrieve(property.textImage);
        m_self.Data = this;

        MenuType = property.menuType;
    }

    public GameMenuType MenuType { get; set; }

    private DataSource<ImageCompositor> m_textImage = new DataSource<ImageCompositor>(null);
    private DataSource<GameMenuData> m_self = new DataSource<GameMenuData>(null);
}
