/*
 * Code-behind for an administration reports page. On every request it adds the user's theme
 * stylesheet to the header. On the first request it fills hidden fields and the report controls,
 * and registers the client DisplayControls(1) script. On postback that script is registered again
 * only when the license allows trace imports. The last two helpers fill the tax-section dropdown
 * with either BGL codes or the tax sections in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using ASP;
using System.Data.SqlClient;
using NPOI;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using Jalsano.TDS.BusinessObjects;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.Framework;
using Jalsano.Security;

public partial class Reports_InternetScrollDirectTaxes : BasePage
{
    private FormType _formType;
    private int value;
    public HSSFWorkbook hssfworkbook;

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected global_asax ApplicationInstance
    {
        get
        {
            return (global_asax)Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// Hides the base Master with a SaralTDS-typed view, so Page_Load can set PanelHeader directly.
    /// </summary>
    public new SaralTDS Master
    {
        get
        {
            return (SaralTDS)base.Master;
        }
    }
    #region Event handlers
    protected void Page_Load(object sender, EventArgs e)
    {
        // This sits outside the IsPostBack check because controls added to the header at run time
        // are not kept in view state and must be re-added on each request.
        var csslink = new System.Web.UI.WebControls.Literal()
        {
            Text = "<link href=\"" + Page.ResolveUrl("~/App_Themes/Standard/" + Session["SelectTheme"].ToString())+"\"  \r\n            type=\"text/css\" rel=\"stylesheet\" />"
        };


        Page.Header.Controls.Add(csslink);

        if (!IsPostBack)
        {
            this.Key = this.random.GetRandomKey();
            hdnIsSuperAdmin.Value = SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin ? "1" : "0";
            // Branch ID 1 is reported to the client as "0" (not a child), and any other ID as "1".
            hdnIsChildBranch.Value = SessionHelper.Current.SelectedBranchID == 1 ? "0" : "1";
            hdnFinYear.Value = SessionHelper.Current.FinYear;
            this.Master.PanelHeader = "Administration -> Reports";

            // remove reports based on license
            ShowOrRemoveReportsBasedOnLicense();

            LoadDataAuditType();

            // This runs after LoadDataAuditType, which may remove value "40", so index 0 is the
            // first item that remains.
            lstReportType.Items[0].Selected = true;
            GetZOROBranches();

            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "DisplayControls", "DisplayControls(1);", true);
        }
        else
        {
            // The license is looked up for the current financial year.
            if (Jalsano.ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Jalsano.WebLicense.Access.Reports_Import_Traces])
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "DisplayControls", "DisplayControls(1);", true);
        }
    }
    #endregion
    private bool LoadDataAuditType()
    {
        bool isLoaded = false;
        // The file's first line holds the category names and its second line the matching values,
        // each split on the µ character.
        string datafilepath = Server.MapPath("~/da.set");
        if (File.Exists(datafilepath))
        {
            var counter = new CategoryCounter();
            var cols = File.ReadAllLines(datafilepath);
            var formsData = cols[0].Split('\u00B5');
            var sectionsData = cols[1].Split('\u00B5');
            counter.categoryIncrement = 1;
            counter.categoryValueIncrement = 1;
            // These LINQ queries are lazy, so the counter calls run only when DataBind enumerates
            // the join, not at these lines.
            var types = from i in formsData
                        select counter.NextCategory(i);

            counter.categoryIncrement = 1;
            var types2 = from i in sectionsData
                         select counter.NextCategoryValue(i);

            // Names and values are paired by the ID that the counter assigns, so a name with no
            // matching ID is dropped.
            var result = from l1 in types
                         join l2 in types2 on l1.ID equals l2.ID
                         select new { CategoryName = l1.Item, CategoryType = l2.Item };

            ddlDataAuditType.DataSource = result;
            ddlDataAuditType.DataTextField = "CategoryName";
            ddlDataAuditType.DataValueField = "CategoryType";
            ddlDataAuditType.DataBind();
            // After binding, the last pair is always discarded.
            ddlDataAuditType.Items.RemoveAt(ddlDataAuditType.Items.Count - 1);
            isLoaded = true;
        }
        else
        {
            // Without the data file, report type "40" is taken off the list and the method returns
            // false.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
        }
        return isLoaded;
    }
    private void LoadBGLCodes()
    {
        lblSection.Text = "Bgl Code";
        List<TDSRate> bglCodes = new TDSRateFacade().GetBGLCodeFENNORIX();
        var codes = (from ts in bglCodes
                     select new { SectionID = ts.BGLCodeID, SectionName = ts.BGLCode.Substring(0, ts.BGLCode.IndexOf('-')) }).ToList();

        cmbTaxSection.DataSource = codes;
        cmbTaxSection.DataValueField = "SectionID";
        cmbTaxSection.DataTextField = "SectionName";
        cmbTaxSection.DataBind();
        cmbTaxSection.Attributes.Add("onClick", "SetSection()");
    }
    private void LoadSections()
    {
        List<TDSRate> sections = new TDSRateFacade().GetTaxSectionUsed();
        // Adds an "All" entry with ID -1 at the top, ahead of the sections actually used.
        sections.Insert(0, new TDSRate() { SectionName = "All", SectionID = -1 });
        var sectionList = (from ts in sections
                           select new { SectionID = ts.SectionID, SectionName = ts.SectionName }).ToList();

        cmbTaxSection.DataSource = sectionList;
        cmbTaxSection.DataValueField = "SectionId";
        cmbTaxSection.DataTextField = "SectionName";
        cmbTaxSection.DataBind();
        cmbTaxSection.Attributes.Add("onClick", "SetSection()");
    }
}
