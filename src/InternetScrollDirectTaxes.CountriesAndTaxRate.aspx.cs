/*
 * Prepares a country drop-down and a tax rate box for a report page. LoadCountries binds the
 * countries returned by DeductionFacade, then adds an "All Countries" entry and preselects a fixed
 * position. LoadTaxRate fills the rate from the session's financial year.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NPOI.SS.UserModel;
using NPOI.HSSF.Util;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.TDS.BusinessObjects;
using NPOI.SS.Util;

public partial class Reports_InternetScrollDirectTaxes : BasePage, System.Web.SessionState.IRequiresSessionState
{
    public Reports_InternetScrollDirectTaxes()
    {

    }
    private string queryString = string.Empty;
    private SecureRandom random = new SecureRandom();
    private string Key = "";

    private void LoadCountries()
    {
        DataTable countries = new DeductionFacade().GetCountries();
        ddlCountries.DataSource = countries;
        ddlCountries.DataTextField = "COUNTRYNAME";
        ddlCountries.DataValueField = "COUNTRYCODE";
        ddlCountries.DataBind();
        // Inserted after DataBind, because binding a data source replaces the existing items;
        // every bound country shifts down one index.
        ddlCountries.Items.Insert(0, new ListItem
        {
            Text = "All Countries",
            Value = "-1"
        });
        // The index counts the "All Countries" entry, so it points at the 112th bound country.
        ddlCountries.SelectedIndex = 112;
    }

    private void LoadTaxRate()
    {
        // Compares exact strings: only "2019" and "2018" get 31.20; any other value, null
        // included, gets 30.90.
        if(SessionHelper.Current.FinYear == "2019" || SessionHelper.Current.FinYear=="2018")
        {
            txtTaxRate.Text = "31.20";
        }
        else
        {
            txtTaxRate.Text = "30.90";
        }
    }

    private static string Delimiter_String = "µ";
}
