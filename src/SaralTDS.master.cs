using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>The master page: the header panel that a page names itself in.</summary>
public partial class SaralTDS : MasterPage
{
    protected Label lblPanelHeader;

    public string PanelHeader
    {
        get { return lblPanelHeader.Text; }
        set { lblPanelHeader.Text = value; }
    }
}
