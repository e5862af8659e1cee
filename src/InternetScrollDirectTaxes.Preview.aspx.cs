/*
 * Handles the Preview button of a report selection page, where the selected value of lstReportType
 * picks one branch of a single large switch. Most branches build a query string and register a
 * startup script that opens ReportViewer.aspx in a browser window named Reports. Nearly every
 * value in that query string, the report name included, is passed through
 * Encrypt_Query_String_Others with one random key made for this click. Other branches query a
 * facade and write a text or Excel file under UserFiles in the site root; the Excel files start as
 * a copy of a template from Templates. That file is then either exposed through hlinkDownloadFile
 * pointing at Download.aspx, or streamed straight back in the response. After the switch, client
 * scripts that show or hide the input panels are registered, and any exception ends in an alert
 * with its message.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using Jalsano.Framework;
using Jalsano.TDS.BusinessLayer;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.TDS.BusinessObjects;
using Common = Jalsano.Framework.Common;
using Jalsano.TDS.BusinessLayer.CacheManager;
using Jalsano.TDS.DataAccess;
using Page = System.Web.UI.Page;

#endregion

public partial class Reports_InternetScrollDirectTaxes : BasePage
{
   
   
    /// <summary>
    /// Event handler for the preview button. Its body runs only when the button text is "Preview",
    /// and both the normal path and the catch path set the text back to "Preview" at the end. Page
    /// input is converted with Convert.ToDateTime, Convert.ToInt32 and Convert.ToInt16. An empty or
    /// badly formed entry therefore throws, lands in the catch block and reaches the user through
    /// ShowAlertMessage instead of escaping the handler.
    /// </summary>
    protected void btnPreview_Click(object sender, EventArgs e)
    {
        // Declared before the try so the catch block can still see which report was chosen and
        // whether the trace branch ran. isTrace turns true only in case "61", and that keeps
        // Disable_Traces_Report from being registered for that report on both paths.
        bool isTrace = false;
        string reportType = "";
        try
        {
            // Any other button text skips the whole body, including the control scripts registered
            // after the switch, and the catch block is not reached either.
            if (btnPreview.Text == "Preview")
            {
                // One key is drawn per click and reused for every Encrypt_Query_String_Others call
                // in this request. That covers the report name, each parameter and the download
                // paths, so every value in one opened URL or link is encrypted with the same key.
                var secureRandom = new SecureRandom();
                var keyword = secureRandom.GetRandomKey();
                // The current handler is cast to BasePage only to use its runtime type as the type
                // argument of RegisterStartupScript. A script is identified by its key together
                // with that type, and a second registration with the same key and type in one
                // request is ignored.
                var basePage = HttpContext.Current.Handler as BasePage;
                reportType = lstReportType.SelectedValue;
                // The download link is hidden first so a link left visible from an earlier
                // postback is not carried into this result. The branches that produce a file turn
                // it back on only after their output is in place.
                hlinkDownloadFile.Visible = false;
                // Each case maps one list value to one report, and the values are compared as
                // exact strings. A list item added without a matching case falls through the
                // switch: nothing opens and no file is made, and only the control scripts below
                // are registered.
                switch (reportType)//Input Report Type
                {
                    // Only the date is sent. The text is parsed and reformatted to dd/MM/yyyy
                    // before encryption, so the viewer receives a fixed day/month order whatever
                    // layout the text box held.
                    case "0":
                        queryString = "fromDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtSelectDate.Text).ToString("dd/MM/yyyy"), keyword, false);
                        // window.open with the fixed window name Reports targets the same browser
                        // window on each preview, so a new report replaces one already open there.
                        // The rpt parameter carries the encrypted report name, and the other
                        // parameters follow it after an ampersand.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("InternetScrollDirectTaxes",
                                                                                        keyword, false) + "&" + queryString +
                                                            "','Reports');", true);
                        break;
                    case "1":
                        // value is 0 when the date-wise radio is checked and 1 otherwise. The same
                        // radio decides below whether the query carries a single fromDate or a
                        // month value.
                        value = rbtnDateWise.Checked ? 0 : 1;
                        // DisplayControls(2) is registered for month-wise and DisplayControls(1)
                        // otherwise, under an empty key. The DisplayControls(1) registered after
                        // the switch uses a different key, so both scripts reach the page.
                        if (rbtnMonthWise.Checked)
                            ScriptManager.RegisterStartupScript(Page, basePage.GetType(), "", "DisplayControls(2);",
                                                                   true);
                        else
                            ScriptManager.RegisterStartupScript(Page, basePage.GetType(), "", "DisplayControls(1);",
                                                                   true);
                        // Month-wise sends the raw selected month value. Date-wise sends the
                        // selected date reformatted as dd/MM/yyyy.
                        queryString = !rbtnDateWise.Checked
                                          ? "month=" +
                                            Encrypt_Query_String_Others(ddlMonth.SelectedItem.Value, keyword,
                                                                        false)
                                          : "fromDate=" +
                                            Encrypt_Query_String_Others(
                                                Convert.ToDateTime(txtSelectDate.Text).ToString("dd/MM/yyyy"), keyword,
                                                false);
                        // The encrypted value is appended last, after the report name and the
                        // period parameter, so the URL reads rpt, then fromDate or month, then
                        // value.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("DirectTaxes", keyword, false) +
                                                            "&" + queryString + "&value=" +
                                                            Encrypt_Query_String_Others(value.ToString(), keyword,
                                                                                        false) +
                                                            "','Reports');", true);
                        break;
                    case "2":
                    case "3":
                        // Both list values open the BranchDetails report and differ only in value:
                        // "2" sends 1 and "3" sends 2. No date or month goes with this report.
                        value = reportType == "2" ? 1 : 2;
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("BranchDetails", keyword, false) +
                                                            "&value=" +
                                                            Encrypt_Query_String_Others(value.ToString(), keyword, false) +
                                                            "','Reports');", true);
                        break;
                    case "4":
                        // The month range is turned into dates by GetFromDate on the starting
                        // month and GetToDate on the ending month. Their default ToString output,
                        // not a fixed format, is what gets encrypted, so the text depends on the
                        // server culture.
                        queryString = "fromDate=" + Encrypt_Query_String_Others(GetFromDate(ddlMonthFrom.SelectedItem.Value).ToString(), keyword, false) + "&toDate=" + Encrypt_Query_String_Others(GetToDate(ddlMonthTo.SelectedItem.Value).ToString(), keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others(
                                                                "FinacleImportedWithoutDeductorDetails", keyword, false) +
                                                            "&" + queryString + "','Reports');", true);
                        break;
                    case "5":
                        // Only the selected quarter value is sent, and it is sent unchanged from
                        // the list.
                        queryString = "quarterID=" +
                                          Encrypt_Query_String_Others(ddlQuarter.SelectedItem.Value, keyword,
                                                                      false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("TDSGreaterThanPaidAmount",
                                                                                        keyword, false) + "&" + queryString +
                                                            "','Reports');", true);
                        break;
                    case "6":
                        // Both dates come from free-text boxes and are reformatted to dd/MM/yyyy.
                        // An empty box makes Convert.ToDateTime throw, which ends in the catch
                        // block's alert before any window opens.
                        queryString = "fromDate=" +
                                      Encrypt_Query_String_Others(
                                          Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy"), keyword, false) +
                                      "&toDate=" +
                                      Encrypt_Query_String_Others(
                                          Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy"), keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Remittance", keyword, false) +
                                                            "&" + queryString + "','Reports');", true);
                        break;
                    case "7":
                    case "8":
                        // Values "7" and "8" open the same PaymentDetails report. The encrypted
                        // value is "1" for "7" and "2" for "8", and it follows the from and to
                        // dates derived from the two month lists.
                        queryString = "fromDate=" +
                                       Encrypt_Query_String_Others(GetFromDate(ddlMonthFrom.SelectedItem.Value).ToString(),
                                                                   keyword, false) + "&toDate=" +
                                       Encrypt_Query_String_Others(GetToDate(ddlMonthTo.SelectedItem.Value).ToString(),
                                                                   keyword, false) + "&value=" +
                                       Encrypt_Query_String_Others(reportType == "7" ? "1" : "2", keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("PaymentDetails", keyword, false) +
                                                            "&" + queryString + "','Reports');", true);
                        break;
                    case "9":
                    case "10":
                    case "11":
                        // Three list values share TDSDetails. The nested conditional maps "9" to
                        // "2", "10" to "1" and any other value reaching it, here only "11", to
                        // "0".
                        queryString = "fromDate=" + Encrypt_Query_String_Others(Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy"), keyword, false) + "&toDate=" + Encrypt_Query_String_Others(Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy"), keyword, false) + "&value=" + Encrypt_Query_String_Others(reportType == "9" ? "2" : reportType == "10" ? "1" : "0", keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("TDSDetails", keyword, false) +
                                                            "&" + queryString + "','Reports');", true);
                        break;

                    case "12":
                        // Text report. The output path is the site root plus UserFiles, a
                        // financial-year folder, the selected branch and TextReport. With a
                        // FinYear of 1000 the year folder is named 1000-01, because only the
                        // characters after the first two of FinYear+1 are kept.
                        string mapPath0 = string.Empty;
                        string actualPath = string.Empty;
                        mapPath0 = Server.MapPath("~");
                        int financialYear0 = Convert.ToInt32(SessionHelper.Current.FinYear);
                        actualPath = mapPath0 + "\\UserFiles";
                        actualPath = actualPath + "\\" + financialYear0 + "-" + (financialYear0 + 1).ToString().Substring(2);
                        actualPath = actualPath + "\\" + SessionHelper.Current.SelectedBranchID + "\\TextReport";
                        // The folder must exist before the file is written, since
                        // File.WriteAllLines does not create missing directories.
                        CreateFolder(actualPath);
                        string strAppPath = actualPath + "\\DedFromFinacle.txt";

                        // The month value and a calendar year go to GetTextReportData. Months 1 to
                        // 3 fall in the year after FinYear, so with FinYear 1000 a month value of
                        // 2 passes 1001 while a month value of 4 passes 1000.
                        List<string> lines = new TdsDataFacade().GetTextReportData(Convert.ToInt16(ddlMonth.SelectedValue), Convert.ToInt16(ddlMonth.SelectedValue) < 4 ? (Convert.ToInt32(SessionHelper.Current.FinYear) + 1) : Convert.ToInt32(SessionHelper.Current.FinYear));
                        // An empty list leaves any earlier file untouched, shows an alert and
                        // keeps the link hidden.
                        if (lines.Count() > 0)
                        {
                            // Replaces any earlier DedFromFinacle.txt in this folder, writing one
                            // line per list entry with Encoding.Default.
                            File.WriteAllLines(strAppPath, lines.ToArray(), Encoding.Default);
                            if (File.Exists(strAppPath))
                            {
                                // The download link carries the full server path of the file,
                                // encrypted with this request's key.
                                hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" + Encrypt_Query_String_Others(strAppPath, keyword, false);
                                hlinkDownloadFile.Visible = true;
                            }
                        }
                        else
                        {
                            // No file is written on this path; the user only sees the alert.
                            ShowAlertMessage("No Record(s)Found");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;
                    case "13":
                        // Same folder layout as case "12", but the data is fetched for a single
                        // selected date and saved as RemittanceMade.txt.
                        string mapPath1 = string.Empty;
                        string actualPath1 = string.Empty;
                        mapPath1 = Server.MapPath("~");
                        int financialYear1 = Convert.ToInt32(SessionHelper.Current.FinYear);
                        actualPath1 = mapPath1 + "\\UserFiles";
                        actualPath1 = actualPath1 + "\\" + financialYear1 + "-" + (financialYear1 + 1).ToString().Substring(2);
                        actualPath1 = actualPath1 + "\\" + SessionHelper.Current.SelectedBranchID + "\\TextReport";
                        CreateFolder(actualPath1);
                        string strAppPath1 = actualPath1 + "\\RemittanceMade.txt";

                        // This overload of GetTextReportData takes one date parsed from
                        // txtSelectDate. An empty box throws here, before anything is written.
                        List<string> pLines = new TdsDataFacade().GetTextReportData(Convert.ToDateTime(txtSelectDate.Text));
                        if (pLines.Count() > 0)
                        {
                            File.WriteAllLines(strAppPath1, pLines.ToArray(), Encoding.Default);
                            if (File.Exists(strAppPath1))
                            {
                                hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" + Encrypt_Query_String_Others(strAppPath1, keyword, false);
                                hlinkDownloadFile.Visible = true;
                            }
                        }
                        else
                        {
                            ShowAlertMessage("No Record(s)Found");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;
                    case "14":
                        // Same steps again, fetched for the date range from GetFromDate and
                        // GetToDate on the two month lists and written to ToBeRemitted.txt.
                        string mapPath2 = string.Empty;
                        string actualPath2 = string.Empty;
                        mapPath2 = Server.MapPath("~");
                        int financialYear2 = Convert.ToInt32(SessionHelper.Current.FinYear);
                        actualPath2 = mapPath2 + "\\UserFiles";
                        actualPath2 = actualPath2 + "\\" + financialYear2 + "-" + (financialYear2 + 1).ToString().Substring(2);
                        actualPath2 = actualPath2 + "\\" + SessionHelper.Current.SelectedBranchID + "\\TextReport";
                        CreateFolder(actualPath2);
                        string strAppPath2 = actualPath2 + "\\ToBeRemitted.txt";

                        // GetFromDate and GetToDate here receive SelectedValue, the same value the
                        // query-string cases read through SelectedItem.Value.
                        List<string> mLines = new TdsDataFacade().GetTextReportData(GetFromDate(ddlMonthFrom.SelectedValue), GetToDate(ddlMonthTo.SelectedValue));
                        if (mLines.Count() > 0)
                        {
                            File.WriteAllLines(strAppPath2, mLines.ToArray(), Encoding.Default);
                            if (File.Exists(strAppPath2))
                            {
                                hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" + Encrypt_Query_String_Others(strAppPath2, keyword, false);
                                hlinkDownloadFile.Visible = true;
                            }
                        }
                        else
                        {
                            ShowAlertMessage("No Record(s)Found");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;
                    case "15":
                        // The from date is the start date of the month read from characters 3 and
                        // 4 of txtSelectDate, which assumes a dd/MM/yyyy layout; text such as
                        // 05/11/yyyy yields month 11. The to date is the selected date itself.
                        // Both are encrypted in the default DateTime.ToString format.
                        queryString = "fromDate=" +
                                      Encrypt_Query_String_Others(
                                          Convert.ToDateTime(GetStartingDate(Convert.ToInt32(txtSelectDate.Text.Substring(3, 2)))).ToString(), keyword, false) +
                                      "&toDate=" +
                                      Encrypt_Query_String_Others(Convert.ToDateTime(txtSelectDate.Text).ToString(),
                                                                  keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("tdsMonthWise", keyword, false) +
                                                            "&" + queryString + "','Reports');", true);
                        break;
                    case "16":
                        // The raw text of the date box is sent unparsed. value is "0" for a branch
                        // admin whatever the radio buttons hold. For any other user it is "0" when
                        // rbtnDetailed is checked and "1" otherwise.
                        queryString = "date=" + Encrypt_Query_String_Others(txtSelectDate.Text, keyword, false) +
                                      "&value=" +
                                      Encrypt_Query_String_Others(
                                          SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin
                                              ? "0"
                                              : rbtnDetailed.Checked ? "0":"1", keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0116", keyword, false) +
                                                            "&" + queryString + "','Reports');", true);
                        break;
                    case "17":
                        // Same value rule as case "16", but the period sent is the selected month
                        // value instead of a date.
                        queryString = "month=" +
                                      Encrypt_Query_String_Others(ddlMonth.SelectedItem.Value, keyword, false
                                          ) + "&value=" + Encrypt_Query_String_Others(
                                              SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin
                                                  ? "0"
                                                  : rbtnDetailed.Checked? "0":"1", keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0117", keyword, false) + "&" +
                                                            queryString + "','Reports');", true);
                        break;
                    case "18":
                        // Same date handling as case "6", with a different report name.
                        queryString = "fromDate=" +
                                      Encrypt_Query_String_Others(
                                          Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy"), keyword, false) +
                                      "&toDate=" +
                                      Encrypt_Query_String_Others(
                                          Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy"), keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0118", keyword, false) + "&" +
                                                            queryString + "','Reports');", true);
                        break;
                    case "19":
                        // This report is opened with no parameters other than its name.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0119", keyword, false) +
                                                            "','Reports');", true);
                        break;
                    case "20":
                        // value is "1" whenever hdnIsSuperAdmin holds "1", whatever
                        // hdnIsChildBranch holds, and "0" otherwise.
                        queryString = "value=" +
                                      Encrypt_Query_String_Others(
                                          hdnIsSuperAdmin.Value == "1"
                                              ? hdnIsChildBranch.Value == "0" ? "1" : "1"
                                              : "0", keyword,
                                          false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0120", keyword, false) +
                                                            "&" + queryString + "','Reports');", true);
                        break;
                    case "21":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0121", keyword, false) +
                                                            "','Reports');", true);
                        break;
                    case "22":
                        // Sends the date text exactly as typed, without parsing it.
                        queryString = "date=" + Encrypt_Query_String_Others(txtSelectDate.Text, keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0122", keyword, false) + "&" +
                                                            queryString + "','Reports');", true);
                        break;
                    case "23":
                        // IsEmployee is "1" when rbtnEmployee is checked and "0" otherwise.
                        queryString = "IsEmployee=" +
                                      Encrypt_Query_String_Others(rbtnEmployee.Checked ? "1" : "0", keyword,
                                                                  false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0123", keyword, false) + "&" +
                                                            queryString + "','Reports');", true);
                        break;
                    case "24":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0124", keyword, false) +
                                                            "','Reports');", true);
                        break;

                    case "25":
                        // A month value of -1 means no month was chosen. The break leaves the
                        // switch without opening anything, but the control scripts after the
                        // switch still run.
                        if (ddlMonth.SelectedValue == "-1")
                        {
                            ShowAlertMessage("Select Month");
                            break;
                        }
                        // rptMonth packs three values joined by underscores: the month value, the
                        // month display text and the selected value of ddlZOROBranches, for
                        // example 5_<text>_12. It is encrypted as one parameter.
                        var rptMonth = ddlMonth.SelectedValue + "_" + ddlMonth.SelectedItem.Text + "_" +
                                       ddlZOROBranches.SelectedValue;
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0125", keyword, false)
                                                            + "&rptMonth=" + Encrypt_Query_String_Others(rptMonth, keyword, false) +
                                                            "','Reports');", true);
                        break;
                    case "26":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0126", keyword, false) +
                                                            "','Reports');", true);
                        break;
                    case "27":
                        // Date-wise takes the from and to boxes as dd/MM/yyyy. Month-wise takes
                        // the month start from GetStartingDate and the month end from GetToDate,
                        // both keyed by the selected month value.
                        if (rbtnDateWise.Checked)
                            queryString = "fromDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy"), keyword,
                                              false) +
                                          "&toDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy"), keyword, false);
                        else
                            queryString = "fromDate=" +
                                          Encrypt_Query_String_Others(
                                              GetStartingDate(Convert.ToInt32(ddlMonth.SelectedItem.Value)), keyword,
                                              false) +
                                          "&toDate=" +
                                          Encrypt_Query_String_Others(
                                              GetToDate(ddlMonth.SelectedItem.Value).ToString("dd/MM/yyyy"), keyword,
                                              false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0127", keyword, false) + "&" +
                                                            queryString + "','Reports');", true);
                        break;

                    case "28":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("0128", keyword, false) +
                                                            "','Reports');", true);
                        break;

                    case "29":
                        // SearchType is the deductor type value and SearchText the free text typed
                        // by the user. Each is encrypted separately and joined with &.
                        queryString = "SearchType=" + Encrypt_Query_String_Others(ddlDeductorType.SelectedValue, keyword, false); 
                        queryString = String.Concat(queryString, "&SearchText=", Encrypt_Query_String_Others(txtSearchText.Text, keyword, false));
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("DeductorInformation", keyword,
                                                                                        false) + "&" + queryString +
                                                            "','Reports');", true);
                        break;

                    case "30":
                        // Sends the type chosen in rdbeReturnInfo together with the selected
                        // quarter value.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("eReturnInfromation", keyword,
                                                                                        false) + "&eReturnType=" +
                                                            Encrypt_Query_String_Others(rdbeReturnInfo.SelectedValue, keyword,
                                                                                        false) + "&quarterID=" +
                                                            Encrypt_Query_String_Others(ddlQuarter.SelectedValue, keyword, false) +
                                                            "','Reports');", true);
                        break;

                    case "31":
                        // Sends only the selected month value.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("DeductionOtherThan194A", keyword,
                                                                                        false) + "&month=" +
                                                            Encrypt_Query_String_Others(ddlMonth.SelectedValue, keyword, false) +
                                                            "','Reports');", true);
                        break;


                    case "32":
                        // Sends only the selected quarter value. Cases "33" and "37" follow the
                        // same pattern with different report names.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("TANInformation", keyword, false) + "&quarterID=" +
                                                            Encrypt_Query_String_Others(ddlQuarter.SelectedValue, keyword,
                                                                                        false) +
                                                            "','Reports');", true);
                        break;

                    case "33":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("DeductionwithDTAAFlag", keyword,
                                                                                        false) + "&quarterID=" +
                                                            Encrypt_Query_String_Others(ddlQuarter.SelectedValue, keyword,
                                                                                        false) +
                                                            "','Reports');", true);
                        break;


                    case "34":
                        // URNInformation receives rdbURNDetails.Text as an integer together with
                        // the parsed deduction date. A non-numeric value or an empty date throws
                        // before any folder or file work starts.
                        var dtEform = new TdsDataFacade().URNInformation(Convert.ToInt32(rdbURNDetails.Text), Convert.ToDateTime(txtDeductionDate.Text));
                        if (dtEform.Rows.Count > 0)
                        {
                            // The target folder is built one level at a time, each level created
                            // before the next is appended. The levels are UserFiles, then the
                            // financial-year folder such as 1000-01, then the branch ID.
                            int intFinyear = Convert.ToInt32(SessionHelper.Current.FinYear);
                            string mapPath3 = Server.MapPath("~");
                            mapPath3 = mapPath3 + "\\UserFiles";
                            CreateFolder(mapPath3);
                            mapPath3 = mapPath3 + "\\" + Convert.ToString(intFinyear) + "-" + Convert.ToString(intFinyear + 1).Substring(2);
                            CreateFolder(mapPath3);
                            mapPath3 = mapPath3 + "\\" + SessionHelper.Current.SelectedBranchID.ToString();
                            CreateFolder(mapPath3);
                            var strAppPath3 = "";
                            // Selected value "1" names the file URNDetails_ddMMyyyy.txt from the
                            // deduction date, and any other value names it
                            // URNSummary_ddMMyyyy.txt. A later run for the same date replaces the
                            // file.
                            if (rdbURNDetails.SelectedValue == "1")
                                strAppPath3 = "URNDetails_" + Convert.ToDateTime(txtDeductionDate.Text).ToString("ddMMyyyy") + ".txt";
                            else
                                strAppPath3 = "URNSummary_" + Convert.ToDateTime(txtDeductionDate.Text).ToString("ddMMyyyy") +
                                          ".txt";
                            // WriteText receives the table, the folder and the file name
                            // separately, and produces the file the link below points to.
                            WriteText(dtEform, mapPath3, strAppPath3);
                            // This link carries a path starting with ~, built from the same folder
                            // parts, rather than the absolute MapPath result used by the text
                            // report cases above. The link is shown without checking that the file
                            // exists.
                            hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                                            Encrypt_Query_String_Others("~\\UserFiles\\" +
                                                                                        Convert.ToString(intFinyear) +
                                                                                        "-" +
                                                                                        Convert.ToString(intFinyear + 1).
                                                                                            Substring(2) + "\\" +
                                                                                        SessionHelper.Current.
                                                                                            SelectedBranchID + "\\" +
                                                                                        strAppPath3, keyword,
                                                                                        false);
                            hlinkDownloadFile.Visible = true;
                        }
                        else
                        {
                            // Nothing is written when URNInformation returns no rows.
                            ShowAlertMessage("No records to print.");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;

                    case "35":
                        // Sends the payment date text as entered, without parsing it.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("DailyImportReport", keyword, false) + "&date=" +
                                                            Encrypt_Query_String_Others(txtPaymentDate.Text, keyword,
                                                                                        false) +
                                                            "','Reports');", true);
                        break;


                    case "36":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("RecordsWith197Certificate",
                                                                                        keyword, false) +
                                                            "','Reports');", true);
                        break;

                    case "37":
                        // Sends the selected quarter value for this report.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("HigherRateWronglySelected",
                                                                                        keyword, false) + "&quarterID=" +
                                                            Encrypt_Query_String_Others(
                                                                ddlQuarter.SelectedValue, keyword, false) +
                                                            "','Reports');", true);
                        break;

                    case "38":
                        // Sends the raw deduction date text, unparsed.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("DeductedAmtOnGivenDate",
                                                                                        keyword, false) +
                                                            "&date=" +
                                                            Encrypt_Query_String_Others(txtDeductionDate.Text, keyword,
                                                                                        false) + "','Reports');", true);
                        break;

                    case "39":
                        // Builds the first day of the selected month as text in dd-MM-yyyy order.
                        // Months 1 to 3 take FinYear+1 and the rest take FinYear, and months below
                        // 10 get a leading zero. So month 2 with FinYear 1000 gives 01-02-1001,
                        // and month 11 gives 01-11-1000.
                        string selectMonth = "";
                        string Year = "";
                        if (Convert.ToInt32(ddlMonth.SelectedValue) <= 3)
                        {
                            Year = (Common.ConvertToInt(SessionHelper.Current.FinYear) + 1).ToString();
                        }
                        else
                        {
                            Year = SessionHelper.Current.FinYear;
                        }
                        if (Convert.ToInt32(ddlMonth.SelectedValue) < 10)
                        {
                            selectMonth = "0" + ddlMonth.SelectedValue;
                        }
                        else
                        {
                            selectMonth = ddlMonth.SelectedValue;
                        }
                        string date = "01" + "-" + selectMonth + "-" + Year;
                        // The text is parsed with Convert.ToDateTime under the thread's current
                        // culture. That culture has to read the dd-MM-yyyy order for the intended
                        // day and month to reach VerifyPAN.
                        DataSet dsVerifyPan = new Jalsano.TDS.BusinessLayer.ImportExportFacade().VerifyPAN(Convert.ToDateTime(date));
                        // Only the first table of the returned set is checked for rows. An empty
                        // table shows an alert and hides the link.
                        if (dsVerifyPan.Tables[0].Rows.Count > 0)
                        {
                            // The template folder is found by mapping .., the parent of the
                            // current page folder, while output goes under the site root. Template
                            // and export therefore live in different folders.
                            string tempPath = Server.MapPath("..") + "\\Templates";
                            string FileSource = tempPath + "\\" + "VerifyPAN" + ".xls";
                            string mapPath = Server.MapPath("~");
                            int branchID = SessionHelper.Current.SelectedBranchID;
                            int financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                            string strFinancialYear = Common.ConvertToString(financialYear) + "-" + Common.ConvertToString(financialYear + 1).Substring(2);
                            string folder = "";
                            // Export folder: UserFiles, then the financial-year folder, then the
                            // branch ID, then ExcelExport, each created before descending into it.
                            folder = mapPath + "\\UserFiles";
                            CreateFolder(folder);
                            folder = string.Concat(folder, "\\", strFinancialYear);
                            CreateFolder(folder);
                            folder = string.Concat(folder, "\\", branchID);
                            CreateFolder(folder);
                            folder = folder + "\\" + "ExcelExport";
                            CreateFolder(folder);
                            string fileDestination = string.Empty;
                            string fieldtext = string.Empty;
                            StringBuilder sb = new StringBuilder();
                            // fieldtext holds a sheet name and two numbers separated by commas and
                            // ended by a semicolon. WriteExcel receives it unchanged.
                            sb.Append("PAN Data" + "," + "2" + ',' + "0" + ";");
                            fieldtext = sb.ToString();
                            fileDestination = folder + "\\" + "VerifyPAN.xls";
                            // Deleting first and then copying with overwrite makes each run start
                            // from a fresh copy of the template, not from the previous export.
                            if (File.Exists(fileDestination))
                            {
                                File.Delete(fileDestination);
                            }
                            File.Copy(FileSource, fileDestination, true);
                            // WriteExcel fills the copied template in place. The link is set only
                            // after it returns and points at the absolute path of the finished
                            // file.
                            WriteExcel(dsVerifyPan, fileDestination, fieldtext, false, string.Empty, false, 1);
                            hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                                                 Encrypt_Query_String_Others(
                                                                     fileDestination,
                                                                     keyword,
                                                                     false);
                            hlinkDownloadFile.Visible = true;
                        }
                        else
                        {
                            ShowAlertMessage("No records to print");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;


                    case "40":
                        // If either date box is empty, only the audit type value and its display
                        // text are sent. With both filled, the dates are added as dd/MM/yyyy
                        // between those two values.
                        if (txtFromDate.Text == "" || txtToDate.Text == "")
                        {
                            queryString = "audittypedesc=" +
                                          Encrypt_Query_String_Others(ddlDataAuditType.SelectedItem.Text, keyword,
                                                                      false);
                            // The first assignment is kept by appending it after the audittype
                            // part, so the result reads audittype=…&audittypedesc=….
                            queryString = "audittype=" +
                                          Encrypt_Query_String_Others(ddlDataAuditType.SelectedValue, keyword,
                                                                      false) + "&" + queryString;
                        }
                        else
                        {
                            queryString = "audittype=" +
                                          Encrypt_Query_String_Others(ddlDataAuditType.SelectedValue, keyword,
                                                                      false) + "&fromDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy"), keyword,
                                              false) + "&toDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy"), keyword, false) +
                                          "&audittypedesc=" +
                                          Encrypt_Query_String_Others(ddlDataAuditType.SelectedItem.Text, keyword, false);
                        }
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("DataAuditDetails", keyword,
                                                                                        false) + "&" + queryString +
                                                            "','Reports');", true);
                        break;

                    case "41":
                        // The checked radio passes 1 for 34(a) and 2 for 34(b). The same radio
                        // later picks the template, the sheet title and the file name.
                        DataSet ds3CD = new TextImportFacade().GetForm3CDData(rbtnForm3CD34a.Checked ? 1 : 2);
                        if (ds3CD.Tables[0].Rows.Count>0)
                        {
                            string tempPath = Server.MapPath("..") + "\\Templates";
                            // Template and output share the same name, Form3CD 34(a).xls or
                            // Form3CD 34(b).xls, chosen by the same radio.
                            string FileSource = tempPath + "\\" + (rbtnForm3CD34a.Checked ? "Form3CD 34(a)" : "Form3CD 34(b)") + ".xls";
                            string mapPath = Server.MapPath("~");
                            int branchID = SessionHelper.Current.SelectedBranchID;
                            int financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                            string strFinancialYear = Common.ConvertToString(financialYear) + "-" +
                                                      Common.ConvertToString(financialYear + 1).Substring(2);
                            string folder = "";
                            folder = mapPath + "\\UserFiles";
                            CreateFolder(folder);
                            folder = string.Concat(folder, "\\", strFinancialYear);
                            CreateFolder(folder);
                            folder = string.Concat(folder, "\\", branchID);
                            CreateFolder(folder);
                            folder = folder + "\\" + "ExcelExport";
                            CreateFolder(folder);
                            string fileDestination = string.Empty;
                            string fieldtext = string.Empty;
                            StringBuilder sb = new StringBuilder();
                            sb.Append((rbtnForm3CD34a.Checked ? "Form 3CD 34(a)" : "Form 3CD 34(b)") + "," + "2" + ',' +
                                      "0" + ";");
                            fieldtext = sb.ToString();
                            fileDestination = folder + "\\" + (rbtnForm3CD34a.Checked ? "Form3CD 34(a)" : "Form3CD 34(b)") + ".xls";

                            if (File.Exists(fileDestination))
                            {
                                File.Delete(fileDestination);
                            }
                            File.Copy(FileSource, fileDestination, true);

                            WriteExcel(ds3CD, fileDestination, fieldtext, false, string.Empty, false, 1);

                            // This branch streams the file instead of showing a link. The response
                            // is cleared, sent as an Excel attachment named after the form, and
                            // then ended.
                            FileInfo FileInformation = new FileInfo(fileDestination);
                            if (FileInformation.Exists)
                            {
                                var fileName = (rbtnForm3CD34a.Checked ? "Form3CD 34(a)" : "Form3CD 34(b)") + ".xls";
                                Response.ClearContent();
                                Response.ContentType = "application/ms-excel";
                                Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
                                Response.TransmitFile(fileDestination);
                                // Response.End stops the page by raising a thread abort, so the
                                // code after the switch is not reached on this path.
                                Response.End();
                            }
                        }
                        // When the first table has no rows, nothing is written or sent and no
                        // alert is shown. Only the control scripts after the switch run.
                        break;
                    case "42":
                        // _formType is a field set here to Form26Q and sent as text in the FormNo
                        // parameter.
                        _formType = FormType.Form26Q;
                        // Parameters are appended to whatever queryString already holds, each
                        // starting with &. The final URL therefore reads rpt=…&FormNo=… followed
                        // by these parts.
                        queryString = String.Concat(queryString, "&month=", Encrypt_Query_String_Others(ddlMonth.SelectedValue, keyword, false));
                        queryString = String.Concat(queryString, "&branchId=", Encrypt_Query_String_Others(hdnBranchID.Value, keyword, false));
                        // sectionNames is -1 when no tax section is selected or the section text
                        // contains All. Otherwise the text of txtSection is sent as typed.
                        if (cmbTaxSection.SelectedItem != null && cmbTaxSection.SelectedIndex != -1)
                        {
                            queryString = String.Concat(queryString, "&sectionNames=",
                                Encrypt_Query_String_Others(txtSection.Text.Contains("All") ? "-1" : txtSection.Text, keyword, false));
                        }
                        else
                        {
                            queryString = String.Concat(queryString, "&sectionNames=",
                                Encrypt_Query_String_Others("-1", keyword, false));
                        }
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport", "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("DeductionRegisterFENNORIX", keyword, false) + "&FormNo="+ Encrypt_Query_String_Others(Convert.ToString(_formType),keyword,false) + queryString + "','Reports');", true);
                        break;
                    case "43":
                        queryString = String.Concat(queryString, "&month=", Encrypt_Query_String_Others(ddlMonth.SelectedValue, keyword, false));
                        queryString = String.Concat(queryString, "&branchId=", Encrypt_Query_String_Others(hdnBranchID.Value, keyword, false));
                        if (cmbTaxSection.SelectedItem != null && cmbTaxSection.SelectedIndex != -1)
                        {
                            queryString = String.Concat(queryString, "&sectionNames=",
                                Encrypt_Query_String_Others(txtSection.Text.Contains("All") ? "-1" : txtSection.Text, keyword, false));
                        }
                        else
                        {
                            queryString = String.Concat(queryString, "&sectionNames=",
                                Encrypt_Query_String_Others("-1", keyword, false));
                        }
                        // Same parameters as case "42", but FormNo is sent as -1 and the challan
                        // register report is opened instead.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport", "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("ChallanRegisterFENNORIX", keyword, false) + "&FormNo=" + Encrypt_Query_String_Others("-1", keyword, false) + queryString + "','Reports');", true);
                        break;
                    case "44":
                        // The month value goes to GetRequiredAmountForReport through
                        // Common.ConvertToInt.
                        DataSet dsRequiredAmount = new MISReportFacade().GetRequiredAmountForReport(Common.ConvertToInt(ddlMonth.SelectedValue));
                        if (dsRequiredAmount.Tables[0].Rows.Count > 0)
                        {
                            string tempPath = Server.MapPath("..") + "\\Templates";
                            string FileSource = tempPath + "\\" + "Required Amount" + ".xls";
                            string mapPath = Server.MapPath("~");
                            int branchID = SessionHelper.Current.SelectedBranchID;
                            int financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                            string strFinancialYear = Common.ConvertToString(financialYear) + "-" + Common.ConvertToString(financialYear + 1).Substring(2);
                            string folder = "";
                            folder = mapPath + "\\UserFiles";
                            CreateFolder(folder);
                            folder = string.Concat(folder, "\\", strFinancialYear);
                            CreateFolder(folder);
                            folder = string.Concat(folder, "\\", branchID);
                            CreateFolder(folder);
                            folder = folder + "\\" + "ExcelExport";
                            CreateFolder(folder);
                            string fileDestination = string.Empty;
                            string fieldtext = string.Empty;
                            StringBuilder sb = new StringBuilder();
                            sb.Append("Required Amount" + "," + "2" + ',' + "0" + ";");
                            fieldtext = sb.ToString();
                            // The file on disk has one fixed name per branch and year, so each run
                            // replaces the previous export.
                            fileDestination = folder + "\\" + "Required Amount" + ".xls";
                            if (File.Exists(fileDestination))
                            {
                                File.Delete(fileDestination);
                            }
                            File.Copy(FileSource, fileDestination, true);

                            WriteExcel(dsRequiredAmount, fileDestination, fieldtext, false, string.Empty, false, 1);

                            FileInfo FileInformation = new FileInfo(fileDestination);
                            if (FileInformation.Exists)
                            {
                                // The attachment name adds the month display text, so the
                                // downloaded name changes per month while the file on disk keeps
                                // its fixed name.
                                var fileName = "Required Amount" + "_" + ddlMonth.SelectedItem.Text + ".xls";
                                Response.ClearContent();
                                Response.ContentType = "application/ms-excel";
                                Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
                                Response.TransmitFile(fileDestination);
                                Response.End();
                            }
                        }
                        else
                        {
                            // With no rows, only the alert is shown and nothing is streamed.
                            ShowAlertMessage("No records to print");
                        }
                        break;
                    case "45"://CSI.list file
                        // Builds UserFiles and the financial-year folder, then appends the branch
                        // ID and CSITAN in one step. The last CreateFolder call receives that
                        // combined path.
                        int branchId = SessionHelper.Current.SelectedBranchID;
                        int finYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                        var strFinYear = Common.ConvertToString(finYear) + "-" + Common.ConvertToString(finYear + 1).Substring(2);
                        var mapPathCsiFile = Server.MapPath("~");

                        var tempPathCsiFile = "";
                        tempPathCsiFile = mapPathCsiFile + "\\UserFiles";
                        CreateFolder(tempPathCsiFile);
                        tempPathCsiFile = string.Concat(tempPathCsiFile, "\\", strFinYear);
                        CreateFolder(tempPathCsiFile);
                        tempPathCsiFile = tempPathCsiFile + "\\" + branchId + "\\" + "CSITAN";
                        CreateFolder(tempPathCsiFile);
                        var textExactFile = string.Empty;
                        textExactFile = Path.Combine(tempPathCsiFile, "csi.list");
                        // Any earlier csi.list is removed first, so the file holds only the TANs
                        // written during this request.
                        if (File.Exists(textExactFile))
                        {
                            File.Delete(textExactFile);
                        }
                        // WriteCSITANFile is called once per row with the TAN column and the same
                        // path. The DataTable is disposed when the loop ends.
                        using (DataTable tans = new DeductorFacade().GetDeductorTANForCSI())
                        {
                            foreach (DataRow dr in tans.Rows)
                            {
                                WriteCSITANFile(Convert.ToString(dr["TAN"]), Path.Combine(tempPathCsiFile + "\\"+"csi.list"));
                            }
                        }
                        // The file is streamed only if it exists after the loop, as a generic
                        // binary attachment named csi.list. The page then ends through
                        // Response.End.
                        FileInfo csiFileInformation = new FileInfo(textExactFile);
                        if (csiFileInformation.Exists)
                        {
                            var fileName = "csi.list";
                            Response.ClearContent();
                            Response.ContentType = "application/octet-stream";
                            Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
                            Response.TransmitFile(textExactFile);
                            Response.End();
                        }
                        break;

                    case "46":
                        var queryCQ = "";
                        // The section value sent later is the selected index of cmbTaxSection as a
                        // number, not the section text.
                        var index = cmbTaxSection.SelectedIndex.ToString();
                        // This report's parameters are appended as plain text, not through
                        // Encrypt_Query_String_Others. Dates use the dd/MMM/yyyy form, and each
                        // part starts with &.
                        if (txtFromDate.Text != string.Empty)
                        {
                            queryString = "&fromDate="
                                          + Convert.ToDateTime(txtFromDate.Text).ToString("dd/MMM/yyyy");
                        }
                        if (txtToDate.Text != string.Empty)
                        {
                            queryString = queryString
                                          + "&toDate=" + Convert.ToDateTime(txtToDate.Text).ToString("dd/MMM/yyyy");
                        }


                        if (cmbTaxSection.SelectedItem != null)
                        {
                            queryString = String.Concat(queryString, "&sectionNames=",
                                           index);
                        }
                        // When the section text contains All or nothing is selected, the section
                        // IDs in use are joined with a trailing comma, such as 3,7, and appended
                        // as another sectionNames value.
                        if (txtSection.Text.Contains("All") || cmbTaxSection.SelectedIndex == -1)
                        {

                            List<TDSRate> list = new TDSRateFacade().GetTaxSectionUsed();
                            foreach (TDSRate t in list)
                            {
                                queryCQ = queryCQ + t.SectionID + ",";
                            }
                            queryString = String.Concat(queryString, "&sectionNames=",
                              queryCQ);
                        }

                        // A chosen quarter adds a fixed range in FinYear: 1 is 01/04 to 30/06, 2
                        // is 01/07 to 30/09, 3 is 01/10 to 31/12, and 4 is 01/01 to 31/03 of
                        // FinYear+1. These come after any dates taken from the text boxes.
                        if (ddlQuarter.SelectedValue == "1")
                        {
                            queryString = queryString + "&fromDate=" + Convert.ToDateTime("01/04/" + SessionHelper.Current.FinYear).ToString(
                               "dd/MMM/yyyy");
                            queryString = queryString + "&toDate=" + Convert.ToDateTime("30/06/" + SessionHelper.Current.FinYear).ToString(
                              "dd/MMM/yyyy");
                        }
                        else
                            if (ddlQuarter.SelectedValue == "2")
                            {
                                queryString = queryString + "&fromDate=" + Convert.ToDateTime("01/07/" + SessionHelper.Current.FinYear).ToString(
                                   "dd/MMM/yyyy");

                                queryString = queryString + "&toDate=" + Convert.ToDateTime("30/09/" + SessionHelper.Current.FinYear).ToString(
                              "dd/MMM/yyyy");
                            }
                            else
                                if (ddlQuarter.SelectedValue == "3")
                                {
                                    queryString = queryString + "&fromDate=" + Convert.ToDateTime("01/10/" + SessionHelper.Current.FinYear).ToString(
                                    "dd/MMM/yyyy");

                                    queryString = queryString + "&toDate=" + Convert.ToDateTime("31/12/" + SessionHelper.Current.FinYear).ToString(
                                  "dd/MMM/yyyy");
                                }
                                else
                                    if (ddlQuarter.SelectedValue == "4")
                                    {
                                        queryString = queryString + "&fromDate=" + Convert.ToDateTime("01/01/" + (Convert.ToInt32(SessionHelper.Current.FinYear) + 1)).ToString(
                                    "dd/MMM/yyyy");

                                        queryString = queryString + "&toDate=" + Convert.ToDateTime("31/03/" + (Convert.ToInt32(SessionHelper.Current.FinYear) + 1)).ToString(
                                      "dd/MMM/yyyy");
                                    }

                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("ChallanReport", keyword, false) +
                                                            queryString +
                                                            "','Reports');", true);
                        break;
                   
                    case "47":
                        // Both the month value and its display text are sent. rdbDeductionWise
                        // picks the deduction-wise report, and otherwise the branch-wise one
                        // opens.
                        var mMonth = ddlMonth.SelectedValue;
                        var mMonthName = ddlMonth.SelectedItem.Text;
                        queryString = String.Concat(queryString, "&month=", Encrypt_Query_String_Others(mMonth, keyword, false));
                        queryString = String.Concat(queryString, "&monthName=", Encrypt_Query_String_Others(mMonthName, keyword, false));
                        if (rdbDeductionWise.Checked)
                            ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("ChallanNotCreatedForDeduction", keyword, false) +
                                                            queryString +
                                                            "','Reports');", true);
                        else
                            ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("ChallanNotCreatedForBranch", keyword, false) + 
                                                            queryString +
                                                            "','Reports');", true); 
                        break;

                    case "48":
                        // Same parameters as case "47". rbtnEntered picks the report for branches
                        // with vendor payments, and otherwise the one for branches without them.
                        var monthVendor = ddlMonth.SelectedValue;
                        var monthNameVendor = ddlMonth.SelectedItem.Text;
                        queryString = String.Concat(queryString, "&month=", Encrypt_Query_String_Others(monthVendor, keyword, false));
                        queryString = String.Concat(queryString, "&monthName=", Encrypt_Query_String_Others(monthNameVendor, keyword, false));
                        if (rbtnEntered.Checked)
                            ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("BranchesWithVendorPayment", keyword, false) +
                                                                queryString + "','Reports');", true);
                        else
                            ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("BranchesWithNoVendorPayment", keyword, false) + 
                                                                queryString + "','Reports');", true); 
                        break;
                    case "49":
                        // Month value and display text are encrypted once here and appended in the
                        // same order as the two cases above.
                        var queryMonth = Encrypt_Query_String_Others(ddlMonth.SelectedValue, keyword, false);
                        var queryMonthName = Encrypt_Query_String_Others(ddlMonth.SelectedItem.Text, keyword, false);
                        queryString = String.Concat(queryString, "&month=", queryMonth);
                        queryString = String.Concat(queryString, "&monthName=", queryMonthName);

                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("PaymentandTDSReport", keyword, false) + 
                                                                queryString + "','Reports');", true); 
                        break;

                    case "50":
                        var month = ddlMonth.SelectedValue;
                        var monthName = ddlMonth.SelectedItem.Text;
                        // RemittanceDetail takes the month and FinYear as integers. The calendar
                        // year used in the file name is worked out separately below.
                        DataSet dataRemittance = new TdsDataFacade().RemittanceDetail(Convert.ToInt32(month), Convert.ToInt32(SessionHelper.Current.FinYear));
                        if (dataRemittance.Tables[0].Rows.Count > 0)
                        {
                            string tempPath = Server.MapPath("..") + "\\Templates";
                            string FileSource = tempPath + "\\RemittanceDetail.xls";
                            string mapPath = Server.MapPath("~");
                            int financialYear = 0;
                            // Months 1 to 3 belong to the second calendar year of the financial
                            // year. With FinYear 1000, month value 2 gives 1001 and month value 5
                            // gives 1000.
                            if (month == "1" || month == "2" || month == "3")
                            {
                                financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear) + 1;
                            }
                            else
                            {
                                financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                            }
                            string folder = "";
                            // Output goes to UserFiles\RemittanceDetail, a folder shared by all
                            // branches. The file is named RemittanceDetail_<month
                            // text>_<year>.xls.
                            folder = mapPath + "\\UserFiles";
                            CreateFolder(folder);
                            folder = folder + "\\" + "RemittanceDetail";
                            CreateFolder(folder);
                            string fileDestination = string.Empty;
                            string fieldtext = string.Empty;
                            StringBuilder sb = new StringBuilder();
                            sb.Append("Remittance Detail" + "," + "4" + ',' + "0" + ";");
                            fieldtext = sb.ToString();
                            fileDestination = folder + "\\" + "RemittanceDetail" + "_" + monthName + "_" + financialYear + ".xls";
                            if (File.Exists(fileDestination))
                            {
                                File.Delete(fileDestination);
                            }
                            File.Copy(FileSource, fileDestination, true);
                            // The fourth argument is true here, where the single-sheet exports
                            // above pass false.
                            WriteExcel(dataRemittance, fileDestination, fieldtext, true, string.Empty, false, 1);
                            hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                                                 Encrypt_Query_String_Others(
                                                                     fileDestination,
                                                                     keyword,
                                                                     false);
                            hlinkDownloadFile.Visible = true;
                        }
                        else
                        {
                            ShowAlertMessage("No records to print");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;

                    case "51":
                        // formID and quarterID are both sent as 0, and the branch comes from the
                        // session rather than from the hidden field.
                        var cessMonth = ddlMonth.SelectedValue;
                        var cessMonthName = ddlMonth.SelectedItem.Text;
                        int cessFormId = 0;
                        int cessQuarterId = 0;
                        queryString = String.Concat(queryString, "&month=", Encrypt_Query_String_Others(cessMonth, keyword, false));
                        queryString = String.Concat(queryString, "&monthName=", Encrypt_Query_String_Others(cessMonthName, keyword, false));
                        queryString = String.Concat(queryString, "&formID=", Encrypt_Query_String_Others(cessFormId.ToString(), keyword, false));
                        queryString = String.Concat(queryString, "&quarterID=", Encrypt_Query_String_Others(cessQuarterId.ToString(), keyword, false));
                        queryString = String.Concat(queryString, "&branchId=", Encrypt_Query_String_Others(SessionHelper.Current.SelectedBranchID.ToString(), keyword, false));
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("SwachhBharatCessReport", keyword, false) +
                                                                queryString + "','Reports');", true);
                        break;

                    case "52":
                        // Same parameters as case "42", with _formType set to Form24Q and the Form
                        // 24 register report opened.
                        _formType = FormType.Form24Q;
                        queryString = String.Concat(queryString, "&month=", Encrypt_Query_String_Others(ddlMonth.SelectedValue, keyword, false));
                        queryString = String.Concat(queryString, "&branchId=", Encrypt_Query_String_Others(hdnBranchID.Value, keyword, false));
                        if (cmbTaxSection.SelectedItem != null && cmbTaxSection.SelectedIndex != -1)
                        {
                            queryString = String.Concat(queryString, "&sectionNames=",
                                Encrypt_Query_String_Others(txtSection.Text.Contains("All") ? "-1" : txtSection.Text, keyword, false));
                        }
                        else
                        {
                            queryString = String.Concat(queryString, "&sectionNames=",
                                Encrypt_Query_String_Others("-1", keyword, false));
                        }
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport", "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("Form24DeductionRegisterFENNORIX", keyword, false) + "&FormNo=" + Encrypt_Query_String_Others(Convert.ToString(_formType), keyword, false) + queryString + "','Reports');", true);
                        break;

                    case "53":
                        // Cases "53" to "55" each send the challan paid date text as entered and
                        // differ only in the report name.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("BA_799Report", keyword, false) +
                                                            "&date=" +
                                                            Encrypt_Query_String_Others(txtChallanPaidDate.Text, keyword,
                                                                                        false) + "','Reports');", true);
                        break;

                    case "54":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("BA_798Report", keyword, false) +
                                                            "&date=" +
                                                            Encrypt_Query_String_Others(txtChallanPaidDate.Text, keyword,
                                                                                        false) + "','Reports');", true);
                        break;

                    case "55":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("BA_797Report", keyword, false) +
                                                            "&date=" +
                                                            Encrypt_Query_String_Others(txtChallanPaidDate.Text, keyword,
                                                                                        false) + "','Reports');", true);
                        break;

                    case "56":
                        // The caller's super admin and branch admin flags, the month and the
                        // session branch select the rows.
                        var mismatchmonth = ddlMonth.SelectedValue;
                        DataSet dsMismatch = new TdsDataFacade().GetMismatchDetailsSB(
                            SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin,
                            SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin,
                            Convert.ToInt32(mismatchmonth), SessionHelper.Current.SelectedBranchID);
                        if (dsMismatch.Tables[0].Rows.Count > 0)
                        {
                            string tempPath = Server.MapPath("..") + "\\Templates";
                            string FileSource = tempPath + "\\" + "MismatchReport" + ".xls";
                            string mapPath = Server.MapPath("~");
                            // Year for the heading line: months 1 to 3 use FinYear+1 and the
                            // others use FinYear.
                            int financialYear = 0;
                            if (mismatchmonth == "1" || mismatchmonth == "2" || mismatchmonth == "3")
                            {
                                financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear) + 1;
                            }
                            else
                            {
                                financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                            }
                            string folder = "";
                            folder = mapPath + "\\UserFiles";
                            CreateFolder(folder);
                            folder = folder + "\\" + "MismatchDetail";
                            CreateFolder(folder);
                            string fileDestination = string.Empty;
                            // The file name carries today's date as ddMMyyyy, so a later run on
                            // the same day replaces the earlier file.
                            fileDestination = folder + "\\" + "MismatchDetail" + "_" + DateTime.Now.ToString("ddMMyyyy") + ".xls";
                            if (File.Exists(fileDestination))
                            {
                                File.Delete(fileDestination);
                            }
                            File.Copy(FileSource, fileDestination, true);
                            // A one-column, one-row table holds heading text such as "for <month
                            // text> 1001". It is written first with its own fieldtext, then the
                            // mismatch data is written into the same file under the same sheet
                            // name with a different second number.
                            DataTable dtMonth = new DataTable();
                            dtMonth.Clear();
                            dtMonth.Columns.Add("Month");
                            DataRow dr = dtMonth.NewRow();
                            var specifiedMonth = ddlMonth.SelectedItem.Text + " " + financialYear;
                            dr["Month"] = "for " + specifiedMonth;
                            dtMonth.Rows.Add(dr);
                            DataSet dsMonth = new DataSet();
                            dsMonth.Tables.Add(dtMonth);
                            string fieldtext = string.Empty;
                            StringBuilder sb = new StringBuilder();
                            sb.Append("Mismatch Report" + "," + "3" + ',' + "0" + ";");
                            fieldtext = sb.ToString();
                            // Writing to a read-only file fails, so the attribute is cleared
                            // before the two WriteExcel calls.
                            FileInfo fi = new FileInfo(fileDestination);
                            if (fi.IsReadOnly)
                            {
                                fi.IsReadOnly = false;
                            }
                            fi = null;
                            WriteExcel(dsMonth, fileDestination, fieldtext, true, string.Empty, false, 1);
                            string fieldtext1 = string.Empty;
                            StringBuilder sb1 = new StringBuilder();
                            sb1.Append("Mismatch Report" + "," + "8" + ',' + "0" + ";");
                            fieldtext1 = sb1.ToString();
                            // Both WriteExcel calls target the same file, in order: the heading
                            // first, then the data.
                            WriteExcel(dsMismatch, fileDestination, fieldtext1, true, string.Empty, false, 1);
                            hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                                                 Encrypt_Query_String_Others(
                                                                     fileDestination,
                                                                     keyword,
                                                                     false);
                            hlinkDownloadFile.Visible = true;
                        }
                        else
                        {
                            ShowAlertMessage("No records to print");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;

                    case "57":
                        var selectedMonth = ddlMonth.SelectedValue;
                        // Only the super admin flag, the month and the session branch are passed
                        // here. The rest mirrors case "56", using the ChallanRemittanceReport
                        // template and folder.
                        DataSet dsChallanRemitance = new TdsDataFacade().GetChallanRemitanceSB(
                            SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin,
                            Convert.ToInt32(selectedMonth),SessionHelper.Current.SelectedBranchID);
                        if (dsChallanRemitance.Tables[0].Rows.Count > 0)
                        {
                            string tempPath = Server.MapPath("..") + "\\Templates";
                            string FileSource = tempPath + "\\" + "ChallanRemittanceReport" + ".xls";
                            string mapPath = Server.MapPath("~");
                            int financialYear = 0;
                            if (selectedMonth == "1" || selectedMonth == "2" || selectedMonth == "3")
                            {
                                financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear) + 1;
                            }
                            else
                            {
                                financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                            }
                            string folder = "";
                            folder = mapPath + "\\UserFiles";
                            CreateFolder(folder);
                            folder = folder + "\\" + "ChallanRemitanceDetail";
                            CreateFolder(folder);
                            string fileDestination = string.Empty;
                            fileDestination = folder + "\\" + "ChallanRemitanceDetail" + "_" + DateTime.Now.ToString("ddMMyyyy") + ".xls";
                            if (File.Exists(fileDestination))
                            {
                                File.Delete(fileDestination);
                            }
                            File.Copy(FileSource, fileDestination, true);
                            DataTable dtMonth = new DataTable();
                            dtMonth.Clear();
                            dtMonth.Columns.Add("Month");
                            DataRow dr = dtMonth.NewRow();
                            var specifiedMonth = ddlMonth.SelectedItem.Text + " " + financialYear;
                            dr["Month"] = "for " + specifiedMonth;
                            dtMonth.Rows.Add(dr);
                            DataSet dsMonth = new DataSet();
                            dsMonth.Tables.Add(dtMonth);
                            string fieldtext = string.Empty;
                            StringBuilder sb = new StringBuilder();
                            sb.Append("Challan Remittance Report" + "," + "3" + ',' + "0" + ";");
                            fieldtext = sb.ToString();
                            FileInfo fi = new FileInfo(fileDestination);
                            if (fi.IsReadOnly)
                            {
                                fi.IsReadOnly = false;
                            }
                            fi = null;
                            WriteExcel(dsMonth, fileDestination, fieldtext, true, string.Empty, false, 1);
                            string fieldtext1 = string.Empty;
                            StringBuilder sb1 = new StringBuilder();
                            // The data goes to the same sheet as the heading, with 7 as the second
                            // number where case "56" uses 8.
                            sb1.Append("Challan Remittance Report" + "," + "7" + ',' + "0" + ";");
                            fieldtext1 = sb1.ToString();
                            WriteExcel(dsChallanRemitance, fileDestination, fieldtext1, true, string.Empty, false, 1);
                            hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                                                 Encrypt_Query_String_Others(
                                                                     fileDestination,
                                                                     keyword,
                                                                     false);
                            hlinkDownloadFile.Visible = true;
                        }
                        else
                        {
                            ShowAlertMessage("No records to print");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;

                    case "58":
                        var monthAudit = ddlMonth.SelectedValue;
                        // GetAuditDetailSB receives the month, the session branch, false and the
                        // branch ID from the hidden field. It returns a list of objects rather
                        // than a DataSet, so the rows are copied into tables in chunks below.
                        List<AuditTrailSB> listAuditSB = new TdsDataFacade().GetAuditDetailSB(Convert.ToInt32(monthAudit), SessionHelper.Current.SelectedBranchID, false, Convert.ToInt32(hdnBranchID.Value));
                        if(listAuditSB.Count > 0)
                        {
                            string tempPath = Server.MapPath("..") + "\\Templates";
                            string FileSource = tempPath + "\\" + "DeductionAuditReportSB" + ".xls";
                            string mapPath = Server.MapPath("~");
                            int financialYear = 0;
                            if (monthAudit == "1" || monthAudit == "2" || monthAudit == "3")
                            {
                                financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear) + 1;
                            }
                            else
                            {
                                financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                            }
                            string folder = "";
                            folder = mapPath + "\\UserFiles";
                            CreateFolder(folder);
                            folder = folder + "\\" + "DeductionAuditReportSB";
                            CreateFolder(folder);
                            string fileDestination = string.Empty;
                            // One file per month text under UserFiles\DeductionAuditReportSB, and
                            // that same file receives every chunk.
                            fileDestination = folder + "\\" + "DeductionAuditReport" + "_" + ddlMonth.SelectedItem.Text + ".xls";
                            if (File.Exists(fileDestination))
                            {
                                File.Delete(fileDestination);
                            }
                            File.Copy(FileSource, fileDestination, true);

                            int oldSerial = 0;
                            // Each chunk holds at most 65500 rows. The chunk count is the whole
                            // quotient plus one for any remainder: 140000 rows give 2 full chunks
                            // and one of 9000, so noOfFile is 3. With 65500 rows or fewer it stays
                            // 1.
                            int serialNoFieldCnt = 65500;
                            int noOfFile = 1;
                            if (listAuditSB.Count > serialNoFieldCnt)
                                noOfFile = (listAuditSB.Count / serialNoFieldCnt) + ((listAuditSB.Count % serialNoFieldCnt) == 0 ? 0 : 1);

                            // oldSerial grows by 65500 after each pass. Skip and Take therefore
                            // read rows 0 to 65499 on the first pass, 65500 to 130999 on the
                            // second, and so on.
                            for (int serialCntr = 1; serialCntr <= noOfFile; serialCntr++)
                            {
                                // A garbage collection is forced before each chunk's table is
                                // built.
                                GC.Collect();
                                DataSet ds = new DataSet();
                                ds.Tables.Add();

                                #region Add Information
                                // Column order must match the argument order of Rows.Add below,
                                // because values are placed by position.
                                ds.Tables[0].Columns.Add("BranchCode");
                                ds.Tables[0].Columns.Add("TAN");
                                ds.Tables[0].Columns.Add("ROName");
                                ds.Tables[0].Columns.Add("AuditStatus");
                                ds.Tables[0].Columns.Add("LastAuditDate");
                                ds.Tables[0].Columns.Add("EditedBy");
                                ds.Tables[0].Columns.Add("RecordSerialNo");
                                ds.Tables[0].Columns.Add("AccountNo");
                                ds.Tables[0].Columns.Add("CustomerName");
                                ds.Tables[0].Columns.Add("PAN");
                                ds.Tables[0].Columns.Add("Form");
                                ds.Tables[0].Columns.Add("OriginalSection");
                                ds.Tables[0].Columns.Add("LastModifiedSection");
                                ds.Tables[0].Columns.Add("OriginalPaymentMade");
                                ds.Tables[0].Columns.Add("LastModifiedPaymentMade");
                                ds.Tables[0].Columns.Add("OriginalTDSRate");
                                ds.Tables[0].Columns.Add("LastModifiedTDSRate");
                                ds.Tables[0].Columns.Add("OriginalTDSAmount");
                                ds.Tables[0].Columns.Add("LastModifiedTDSAmount");

                                foreach (AuditTrailSB ath in listAuditSB.Skip(oldSerial).Take(serialNoFieldCnt))
                                {
                                    ds.Tables[0].Rows.Add(
                                        ath.BranchCode,
                                        ath.TAN,
                                        ath.ROName,
                                        ath.AuditStatus,
                                        ath.LastAuditDate,
                                        ath.EditedBy,
                                        ath.RecordSerialNo,
                                        ath.AccountNo,
                                        ath.CustomerName,
                                        ath.PAN,
                                        ath.Form,
                                        ath.OriginalSection,
                                        ath.LastModifiedSection,
                                        ath.OriginalPaymentMade,
                                        ath.LastModifiedPaymentMade,
                                        ath.OriginalTDSRate,
                                        ath.LastModifiedTDSRate,
                                        ath.OriginalTDSAmount,
                                        ath.LastModifiedTDSAmount
                                        );
                                }
                                #endregion

                             // The heading table is rebuilt for every chunk and written before
                             // that chunk's data.
                             DataTable dtMonth = new DataTable();
                            dtMonth.Clear();
                            dtMonth.Columns.Add("Month");
                            DataRow dr = dtMonth.NewRow();
                            var specifiedMonth = ddlMonth.SelectedItem.Text + " " + financialYear;
                            dr["Month"] = "for " + specifiedMonth;
                            dtMonth.Rows.Add(dr);
                            DataSet dsMonth = new DataSet();
                            dsMonth.Tables.Add(dtMonth);
                            string fieldtext = string.Empty;
                            StringBuilder sb = new StringBuilder();
                            // The first chunk targets the sheet named Deduction Audit Report.
                            // Later chunks target Deduction Audit Report (2), (3) and so on, for
                            // both the heading and the data.
                            if (serialCntr == 1)
                            {
                                sb.Append("Deduction Audit Report" + "," + "3" + ',' + "0" + ";");
                                
                            }
                            else
                            {
                                sb.Append("Deduction Audit Report" + " " + "(" + serialCntr +")" + "," + "3" + ',' + "0" + ";");
                            }
                            fieldtext = sb.ToString();
                            FileInfo fi = new FileInfo(fileDestination);
                            if (fi.IsReadOnly)
                            {
                                fi.IsReadOnly = false;
                            }
                            fi = null;
                            WriteExcel(dsMonth, fileDestination, fieldtext, true, string.Empty, false, 1);
                            string fieldtext1 = string.Empty;
                            StringBuilder sb1 = new StringBuilder();
                            if (serialCntr == 1)
                            {
                                sb1.Append("Deduction Audit Report" + "," + "6" + ',' + "0" + ";");

                            }
                            else
                            {
                                sb1.Append("Deduction Audit Report" + " " + "(" + serialCntr +")" + "," + "6" + ',' + "0" + ";");
                            }
                            fieldtext1 = sb1.ToString();
                            // On the last chunk, every numbered sheet name from (15) down to the
                            // one after this chunk is joined with semicolons and passed as the
                            // fifth argument, after its trailing semicolon is removed. With 3
                            // chunks that is (15) through (4); a single chunk lists (15) through
                            // (2).
                            if (serialCntr == noOfFile)
                            {
                                string sheetName = string.Empty;
                                for (int i = 15; i > serialCntr; i--)
                                {
                                    sheetName = sheetName + "Deduction Audit Report" + " " + "(" + i + ")" + ";";
                                }
                                WriteExcel(ds, fileDestination, fieldtext1, true, sheetName.EndsWith(";") ? sheetName.Remove(sheetName.Length - 1) : sheetName, false, 1);
                            }
                            else
                            {
                                WriteExcel(ds, fileDestination, fieldtext1, true, string.Empty, false, 1);
                            }
                            
                            ds = null;
                            // Advances the start row so the next pass skips every row already
                            // written.
                            oldSerial = oldSerial + serialNoFieldCnt;
                        }

                            // The link is set once, after every chunk has been written to the
                            // file.
                            hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                                                 Encrypt_Query_String_Others(
                                                                     fileDestination,
                                                                     keyword,
                                                                     false);
                            hlinkDownloadFile.Visible = true;
                        }
                        else
                        {
                            ShowAlertMessage("No records to print");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;

                    case "59":
                       var monthManual = ddlMonth.SelectedValue;
                        // manual is passed as 1 together with the month.
                        int manual = 1;
                       DataSet dsManualEntered = new DeductionFacade().GetDeductionDetailManualEntered(Convert.ToInt32(monthManual),manual);
                        if (dsManualEntered.Tables[0].Rows.Count > 0)
                        {
                            string tempPath = Server.MapPath("..") + "\\Templates";
                            string FileSource = tempPath + "\\" + "DeductionsManualEntered" + ".xls";
                            string mapPath = Server.MapPath("~");
                            int financialYear = 0;
                            financialYear = Common.ConvertToInt(SessionHelper.Current.FinYear);
                            string folder = "";
                            folder = mapPath + "\\UserFiles";
                            CreateFolder(folder);
                            folder = folder + "\\" + "DeductionsManualEnteredReport";
                            CreateFolder(folder);
                            string fileDestination = string.Empty;
                            fileDestination = folder + "\\" + "DeductionsManualEnteredReport" + "_" + ddlMonth.SelectedItem.Text + ".xls";
                            if (File.Exists(fileDestination))
                            {
                                File.Delete(fileDestination);
                            }
                            File.Copy(FileSource, fileDestination, true);
                            DataTable dtMonth = new DataTable();
                            dtMonth.Clear();
                            dtMonth.Columns.Add("Month");
                            DataRow dr = dtMonth.NewRow();
                            // Heading year: month values 4 and above use FinYear, and earlier
                            // months use FinYear+1.
                            var specifiedMonth = (Convert.ToInt32(ddlMonth.SelectedValue) >= 4 ? (ddlMonth.SelectedItem.Text + " " + financialYear) : (ddlMonth.SelectedItem.Text + " " + ((financialYear + 1))));
                            dr["Month"] = "for " + specifiedMonth;
                            dtMonth.Rows.Add(dr);
                            DataSet dsMonth = new DataSet();
                            dsMonth.Tables.Add(dtMonth);
                            string fieldtext = string.Empty;
                            StringBuilder sb = new StringBuilder();
                            sb.Append("Deductions Manual Entered" + "," + "3" + ',' + "0" + ";");
                            fieldtext = sb.ToString();
                            FileInfo fi = new FileInfo(fileDestination);
                            if (fi.IsReadOnly)
                            {
                                fi.IsReadOnly = false;
                            }
                            fi = null;
                            WriteExcel(dsMonth, fileDestination, fieldtext, true, string.Empty, false, 1);
                            string fieldtext1 = string.Empty;
                            StringBuilder sb1 = new StringBuilder();
                            sb1.Append("Deductions Manual Entered" + "," + "6" + ',' + "0" + ";");
                            fieldtext1 = sb1.ToString();
                            WriteExcel(dsManualEntered, fileDestination, fieldtext1, true, string.Empty, false, 1);
                            hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                                                 Encrypt_Query_String_Others(
                                                                     fileDestination,
                                                                     keyword,
                                                                     false);
                            hlinkDownloadFile.Visible = true;
                        }
                        else
                        {
                            ShowAlertMessage("No records to print");
                            hlinkDownloadFile.Visible = false;
                        }
                        break;

                    case "60":
                        // Dates are reformatted to dd/MM/yyyy. queryString starts with & because
                        // it follows the rpt value directly.
                        queryString = "&fromDate=" +
                                      Encrypt_Query_String_Others(
                                          Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy"), keyword,
                                          false) + "&toDate=" +
                                      Encrypt_Query_String_Others(
                                          Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy"), keyword, false);
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("ChallanDetailsitns281", keyword, false) +  queryString +
                                                            "','Reports');", true);
                        break;

                    case "61"://Traces Report
                        // Marks the trace branch so Disable_Traces_Report is not registered after
                        // the switch.
                        isTrace = true;
                        // rdbTxt chooses a delimited text file, TRACES.txt; otherwise an Excel
                        // file, TracesReport.xls, is built from a template. Both go in
                        // UserFiles\<year folder>\TracesReport, which is not split by branch.
                        bool isText = rdbTxt.Checked;
                        string tempPath1 = Server.MapPath("~");

                        int finYear1 = Common.ConvertToInt(SessionHelper.Current.FinYear);
                        var strFinYear1 = Common.ConvertToString(finYear1) + "-" + Common.ConvertToString(finYear1 + 1).Substring(2);

                        var tempPathTracesFile = "";
                        tempPathTracesFile = tempPath1 + "\\UserFiles";
                        CreateFolder(tempPathTracesFile);
                        tempPathTracesFile = string.Concat(tempPathTracesFile, "\\", strFinYear1);
                        CreateFolder(tempPathTracesFile);
                        tempPathTracesFile = tempPathTracesFile + "\\" + "TracesReport";
                        CreateFolder(tempPathTracesFile);

                        var textTracesExactFile = string.Empty;

                        if (isText)
                            textTracesExactFile = Path.Combine(tempPathTracesFile, "TRACES.txt");
                        else
                            textTracesExactFile = Path.Combine(tempPathTracesFile, "TracesReport.xls");

                        // File.Delete fails on a read-only file, so the attribute is cleared
                        // before the old output is removed.
                        if (File.Exists(textTracesExactFile))
                        {
                            FileInfo delInfo = new FileInfo(textTracesExactFile);
                            if (delInfo.IsReadOnly)
                                delInfo.IsReadOnly = false;
                            File.Delete(textTracesExactFile);
                        }

                        //GET DATABASE DETAIL
                        var strBranchCode = (txtTraces_BranchCode.Text == "" ? "ALL" : txtTraces_BranchCode.Text);
                        int formId = ddlTraces_Form.SelectedIndex;
                        int qtrId = ddlTraces_Quarter.SelectedIndex;
                        DataTable dtBranch = null;
                        int iBranch = 0;
                        // Any failure while fetching the branch list is swallowed and treated as
                        // zero rows, which ends in the No records alert.
                        try
                        {
                            dtBranch = new AcknowledgementFacade().GetBranchesWithValidEreturn(strBranchCode, formId, qtrId);
                            iBranch = dtBranch.Rows.Count;
                        }
                        catch
                        {
                            iBranch = 0;
                        }

                        // strTraces_Password holds a decrypted password only between decryption
                        // and re-encryption. The per-branch username and password are reset on
                        // every row, so a branch without stored credentials gets empty values.
                        string strTraces_Password = "";
                        string eTDSTracesUsername = string.Empty;
                        string eTDSTracesPassword = string.Empty;

                        DataSet dsMaster = new DataSet();
                        // The 21 columns match the fields of a text line: branch identity and
                        // year, ack number, a challan flag with five challan fields, a file flag,
                        // three pairs of return values, then the two credentials.
                        DataTable dtFinalTraces = new DataTable("TracesData");
                        dtFinalTraces.Columns.Add("BranchCode");
                        dtFinalTraces.Columns.Add("FormID");
                        dtFinalTraces.Columns.Add("Quarter");
                        dtFinalTraces.Columns.Add("TAN");
                        dtFinalTraces.Columns.Add("FinancialYear");
                        dtFinalTraces.Columns.Add("AckNo");
                        dtFinalTraces.Columns.Add("EreturnStatus");
                        dtFinalTraces.Columns.Add("BSRCode");
                        dtFinalTraces.Columns.Add("ChallanPaidDate");
                        dtFinalTraces.Columns.Add("SerialNo");
                        dtFinalTraces.Columns.Add("ChallanTotal");
                        dtFinalTraces.Columns.Add("ChallanEreturnID");                        
                        dtFinalTraces.Columns.Add("Check Unique Pan");
                        dtFinalTraces.Columns.Add("Pan1");
                        dtFinalTraces.Columns.Add("TotalDeducted1");
                        dtFinalTraces.Columns.Add("Pan2");
                        dtFinalTraces.Columns.Add("TotalDeducted2");
                        dtFinalTraces.Columns.Add("Pan3");
                        dtFinalTraces.Columns.Add("TotalDeducted3");
                        dtFinalTraces.Columns.Add("TracesUsername");
                        dtFinalTraces.Columns.Add("TracesPassword");
                        if (iBranch > 0)
                        {
                            for (var iRow = 0; iRow < iBranch; iRow++)
                            {
                                string strDataText = string.Empty;

                                eTDSTracesUsername = "";                                
                                eTDSTracesPassword = "";

                                // Each branch row supplies name, numeric ID, form ID, quarter and
                                // TAN in columns 0 to 4, read by position.
                                var eTDSBranch = Convert.ToString(dtBranch.Rows[iRow][0]);
                                var eTDSBranchId = Convert.ToInt32(dtBranch.Rows[iRow][1]);
                                var eTDSFormId = Convert.ToInt16(dtBranch.Rows[iRow][2]);
                                var eTDSQuarter = Convert.ToInt16(dtBranch.Rows[iRow][3]);
                                var eTDSTAN = Convert.ToString(dtBranch.Rows[iRow][4]);

                                if (isText)
                                {
                                    // A text line starts with branch, form ID, quarter, TAN and
                                    // FinYear, each followed by Delimiter_String.
                                    strDataText = eTDSBranch + Delimiter_String + eTDSFormId + Delimiter_String + eTDSQuarter + Delimiter_String + eTDSTAN + Delimiter_String +
                                                  SessionHelper.Current.FinYear + Delimiter_String;
                                    // The latest ack number comes from column 1 when the result
                                    // has more than one column, otherwise from column 0. With no
                                    // row only a delimiter is added, which keeps the later fields
                                    // in place.
                                    DataTable dtMaxAckno = new AcknowledgementFacade().GetLatestAckno(eTDSBranchId, eTDSFormId, eTDSQuarter);
                                    if (dtMaxAckno.Rows.Count>0)
                                    {
                                        if (dtMaxAckno.Columns.Count > 1)
                                            strDataText = strDataText + Convert.ToString(dtMaxAckno.Rows[0][1]) + Delimiter_String;
                                        else
                                            strDataText = strDataText + Convert.ToString(dtMaxAckno.Rows[0][0]) + Delimiter_String;
                                    }
                                    else
                                    {
                                        strDataText = strDataText + Delimiter_String;
                                    }                                

                                    DataSet dsTraces = new EReturnFacade().GetTraceValidationData(eTDSBranchId, eTDSFormId, eTDSQuarter);
                                    // With no challan row, the line gets challan flag 1 and five
                                    // empty fields, then file flag 1 and six empty fields. No
                                    // credentials are appended, and the line ends with a
                                    // delimiter.
                                    if (dsTraces.Tables[0].Rows.Count == 0)
                                    {
                                        //No Challan Found
                                        strDataText = strDataText + "1" + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        //No File Found
                                        strDataText = strDataText + "1" + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                        strDataText = strDataText + Delimiter_String;
                                    }
                                    else
                                    {
                                        DataTable dt = dsTraces.Tables[0];
                                        if (dt.Rows.Count > 0)
                                        {
                                            // A challan was found: flag 0, then from the first row
                                            // the BSR code, the paid date as dd-MMM-yyyy, and the
                                            // serial number left-padded to five digits (12 becomes
                                            // 00012, null becomes empty). The total follows with
                                            // two decimals, then CHALLANERETURNID.
                                            strDataText = strDataText + "0" + Delimiter_String;
                                            //Challan Informaton
                                            var drChallan = (from eTDS in dt.AsEnumerable()
                                                             select eTDS).First();
                                            strDataText = strDataText + drChallan.Field<string>("BSRCODE") + Delimiter_String;
                                            strDataText = strDataText + drChallan.Field<DateTime>("CHALLANPAIDDATE").ToString("dd-MMM-yyyy") + Delimiter_String;
                                            if (drChallan.Field<string>("SERIALNO") != null)
                                                strDataText = strDataText + drChallan.Field<string>("SERIALNO").PadLeft(5, '0') + Delimiter_String;
                                            else
                                                strDataText = strDataText + Delimiter_String;
                                            strDataText = strDataText + drChallan.Field<decimal>("CHALLANTOTAL").ToString("0.00") + Delimiter_String;
                                            strDataText = strDataText + drChallan.Field<int>("CHALLANERETURNID") + Delimiter_String;
                                            // Credentials are set only when both the stored name
                                            // and password are present. The username is RVAL
                                            // followed by the name encrypted with the first four
                                            // characters of RVAL. The password is decrypted with
                                            // the key from GlobalValues.ReportsISDT() and
                                            // re-encrypted with those four characters; an RVAL
                                            // shorter than four makes Substring throw.
                                            if (drChallan.Field<string>("TRACESACNAME") != null && drChallan.Field<string>("TRACESACPWD") != null)
                                            {
                                                eTDSTracesUsername = drChallan.Field<string>("RVAL") + Encrypt_Query_String_TRACES(drChallan.Field<string>("TRACESACNAME"), drChallan.Field<string>("RVAL").Substring(0, 4));
                                                strTraces_Password = Decrypt_Query_String_TRACES(drChallan.Field<string>("TRACESACPWD"), GlobalValues.ReportsISDT());
                                                eTDSTracesPassword = Encrypt_Query_String_TRACES(strTraces_Password, drChallan.Field<string>("RVAL").Substring(0, 4));
                                            }
                                        }

                                        //Return
                                        DataTable dtEReturn = dsTraces.Tables[1];
                                        // The second table gives up to three rows of two values
                                        // each. A missing second or third row is filled with two
                                        // empty fields, so every line has the same field count.
                                        // The credentials close the line without a trailing
                                        // delimiter.
                                        if (dtEReturn.Rows.Count > 0)
                                        {
                                            strDataText = strDataText + "0" + Delimiter_String;
                                            strDataText = strDataText + dtEReturn.Rows[0][0] + Delimiter_String;
                                            strDataText = strDataText + dtEReturn.Rows[0][1] + Delimiter_String;
                                            if (dtEReturn.Rows.Count > 1)
                                            {
                                                strDataText = strDataText + dtEReturn.Rows[1][0] + Delimiter_String;
                                                strDataText = strDataText + dtEReturn.Rows[1][1] + Delimiter_String;
                                            }
                                            else
                                                strDataText = strDataText + Delimiter_String + Delimiter_String;
                                            if (dtEReturn.Rows.Count > 2)
                                            {
                                                strDataText = strDataText + dtEReturn.Rows[2][0] + Delimiter_String;
                                                strDataText = strDataText + dtEReturn.Rows[2][1] + Delimiter_String;
                                            }
                                            else
                                                strDataText = strDataText + Delimiter_String + Delimiter_String;
                                            strDataText = strDataText + eTDSTracesUsername + Delimiter_String;
                                            strDataText = strDataText + eTDSTracesPassword;
                                        }
                                        else
                                        {
                                            //No File Found
                                            strDataText = strDataText + "1" + Delimiter_String;
                                            // Without return rows, file flag 1 and six empty
                                            // fields come before the credentials.
                                            strDataText = strDataText + Delimiter_String;
                                            strDataText = strDataText + Delimiter_String;
                                            strDataText = strDataText + Delimiter_String;
                                            strDataText = strDataText + Delimiter_String;
                                            strDataText = strDataText + Delimiter_String;
                                            strDataText = strDataText + Delimiter_String;
                                            strDataText = strDataText + eTDSTracesUsername + Delimiter_String;
                                            strDataText = strDataText + eTDSTracesPassword;
                                        }
                                    }
                                    // The third argument is true only for the last branch row,
                                    // where iRow equals iBranch minus 1.
                                    WriteToFile(strDataText, textTracesExactFile, iRow >= iBranch - 1);
                                }
                                else
                                {
                                    DataRow drFinalTraces = dtFinalTraces.NewRow();
                                    drFinalTraces[0] = eTDSBranch;
                                    // Form ID 2 is shown as 26Q, 1 as 24Q and any other value as
                                    // 27Q.
                                    drFinalTraces[1] = eTDSFormId == 2 ? "26Q" : (eTDSFormId == 1 ? "24Q" : "27Q");
                                    drFinalTraces[2] = eTDSQuarter.ToString();
                                    drFinalTraces[3] = eTDSTAN;
                                    drFinalTraces[4] = SessionHelper.Current.FinYear;

                                    DataTable dtMaxAckno = new AcknowledgementFacade().GetLatestAckno(eTDSBranchId, eTDSFormId, eTDSQuarter);
                                    if (dtMaxAckno.Rows.Count > 0)
                                    {
                                        if (dtMaxAckno.Columns.Count > 1)
                                            drFinalTraces[5] = dtMaxAckno.Rows[0][1].ToString();
                                        else
                                            drFinalTraces[5] = dtMaxAckno.Rows[0][0].ToString();
                                    }
                                    else
                                    {
                                        drFinalTraces[5] = "";
                                    }

                                    DataSet dsTraces = new EReturnFacade().GetTraceValidationData(eTDSBranchId, eTDSFormId, eTDSQuarter);
                                    // Same field rules as the text path, written into columns 6 to
                                    // 20 of the row; the no-challan case fills columns 19 and 20
                                    // with empty text.
                                    if (dsTraces.Tables[0].Rows.Count == 0)
                                    {
                                        //No Challan Found
                                        drFinalTraces[6] = "1";
                                        drFinalTraces[7] = "";
                                        drFinalTraces[8] = "";
                                        drFinalTraces[9] = "";
                                        drFinalTraces[10] = "";
                                        drFinalTraces[11] = "";

                                        //No File Found
                                        drFinalTraces[12] = "1";
                                        drFinalTraces[13] = "";
                                        drFinalTraces[14] = "";
                                        drFinalTraces[15] = "";
                                        drFinalTraces[16] = "";
                                        drFinalTraces[17] = "";
                                        drFinalTraces[18] = "";
                                        drFinalTraces[19] = "";
                                        drFinalTraces[20] = "";
                                    }
                                    else
                                    {
                                        DataTable dt = dsTraces.Tables[0];
                                        if (dt.Rows.Count > 0)
                                        {
                                            //Got Challan
                                            drFinalTraces[6] = "0";

                                            var drChallan = (from eTDS in dt.AsEnumerable()
                                                             select eTDS).First();
                                            drFinalTraces[7] = drChallan.Field<string>("BSRCODE");
                                            drFinalTraces[8] = drChallan.Field<DateTime>("CHALLANPAIDDATE").ToString("dd-MMM-yyyy");
                                            if (drChallan.Field<string>("SERIALNO") != null)
                                                drFinalTraces[9] = drChallan.Field<string>("SERIALNO").PadLeft(5, '0');
                                            else
                                                drFinalTraces[9] = "";
                                            drFinalTraces[10] = drChallan.Field<decimal>("CHALLANTOTAL").ToString("0.00");
                                            drFinalTraces[11] = drChallan.Field<int>("CHALLANERETURNID").ToString();
                                            if (drChallan.Field<string>("TRACESACNAME") != null && drChallan.Field<string>("TRACESACPWD") != null)
                                            {
                                                eTDSTracesUsername = drChallan.Field<string>("RVAL") + Encrypt_Query_String_TRACES(drChallan.Field<string>("TRACESACNAME"), drChallan.Field<string>("RVAL").Substring(0, 4));
                                                strTraces_Password = Decrypt_Query_String_TRACES(drChallan.Field<string>("TRACESACPWD"), GlobalValues.ReportsISDT());
                                                eTDSTracesPassword = Encrypt_Query_String_TRACES(strTraces_Password, drChallan.Field<string>("RVAL").Substring(0, 4));
                                            }
                                        }

                                        //Return
                                        DataTable dtEReturn = dsTraces.Tables[1];
                                        if (dtEReturn.Rows.Count > 0)
                                        {
                                            //Got File
                                            drFinalTraces[12] = "0";
                                            drFinalTraces[13] = dtEReturn.Rows[0][0].ToString();
                                            drFinalTraces[14] = dtEReturn.Rows[0][1].ToString();
                                            if (dtEReturn.Rows.Count > 1)
                                            {
                                                drFinalTraces[15] = dtEReturn.Rows[1][0].ToString();
                                                drFinalTraces[16] = dtEReturn.Rows[1][1].ToString();
                                            }
                                            else
                                            {
                                                drFinalTraces[15] = "";
                                                drFinalTraces[16] = "";
                                            }
                                            if (dtEReturn.Rows.Count > 2)
                                            {
                                                drFinalTraces[17] = dtEReturn.Rows[2][0].ToString();
                                                drFinalTraces[18] = dtEReturn.Rows[2][1].ToString();
                                            }
                                            else
                                            {
                                                drFinalTraces[17] = "";
                                                drFinalTraces[18] = "";
                                            }
                                            drFinalTraces[19] = eTDSTracesUsername;
                                            drFinalTraces[20] = eTDSTracesPassword;
                                        }
                                        else
                                        {
                                            //No File Found
                                            drFinalTraces[12] = "1";
                                            drFinalTraces[13] = "";
                                            drFinalTraces[14] = "";
                                            drFinalTraces[15] = "";
                                            drFinalTraces[16] = "";
                                            drFinalTraces[17] = "";
                                            drFinalTraces[18] = "";
                                            drFinalTraces[19] = eTDSTracesUsername;
                                            drFinalTraces[20] = eTDSTracesPassword;
                                        }
                                    }
                                    // Every branch adds exactly one row, so the sheet has one line
                                    // per branch returned by GetBranchesWithValidEreturn.
                                    dtFinalTraces.Rows.Add(drFinalTraces);
                                }
                            }

                            // The Excel file is produced once, after all rows are collected. The
                            // template is copied over the output path, its read-only flag cleared,
                            // and the table written as the single sheet named in fieldtext.
                            if(!isText)
                            {
                                dsMaster.Tables.Add(dtFinalTraces);
                                if (dsMaster.Tables.Count > 0)
                                {
                                    string tempPath = Server.MapPath("..") + "\\Templates";
                                    string FileSource = tempPath + "\\" + "TracesReport.xls";
                                    string fieldtext = string.Empty;
                                    StringBuilder sb = new StringBuilder();
                                    sb.Append("Traces Data" + "," + "2" + ',' + "0" + ";");
                                    fieldtext = sb.ToString();
                                    File.Copy(FileSource, textTracesExactFile, true);
                                    if (File.Exists(textTracesExactFile))
                                    {
                                        FileInfo fi = new FileInfo(textTracesExactFile);
                                        if (fi.IsReadOnly)
                                        {
                                            fi.IsReadOnly = false;
                                        }
                                    }
                                    WriteExcel(dsMaster, textTracesExactFile, fieldtext, false, string.Empty, false, 1);
                                }
                            }

                            // Both links use a ~ path built from the year folder and a fixed file
                            // name, and each is shown only if the file exists.
                            if (isText)
                            {
                                //CHECK FOR FILE CREATED
                                FileInfo textTracesFileInformation = new FileInfo(textTracesExactFile);
                                if (textTracesFileInformation.Exists)
                                {
                                    hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                        Encrypt_Query_String_Others("~\\UserFiles\\" + strFinYear1 + "\\TracesReport\\TRACES.txt", keyword, false);
                                    hlinkDownloadFile.Visible = true;
                                }
                            }
                            else
                            {
                                if (File.Exists(textTracesExactFile))
                                {
                                    hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                       Encrypt_Query_String_Others("~\\UserFiles\\" + strFinYear1 + "\\TracesReport\\TracesReport.xls", keyword, false);
                                    hlinkDownloadFile.Visible = true;
                                }
                            }

                        }
                        else
                        {
                            ShowAlertMessage("No records to print.");
                            hlinkDownloadFile.Visible = false;
                        }

                        // The selected-report label and the error-file link are updated whether or
                        // not any rows were found.
                        lblSelectedRpt.Text = "Selected Report : Traces Report";
                        hlinkErrorFile.Visible = false;
                        break;

                    case "63"://TAN list for TDS Certificate Extraction
                        // Writes the TANLIST column, trimmed, into UserFiles\<year
                        // folder>\TracesReport\tan.txt, the same folder the trace report uses.
                        var tempPath2 = Server.MapPath("~");

                        int finYear2 = Common.ConvertToInt(SessionHelper.Current.FinYear);
                        var strFinYear2 = Common.ConvertToString(finYear2) + "-" + Common.ConvertToString(finYear2 + 1).Substring(2);

                        var tempPathTansFile = "";
                        tempPathTansFile = tempPath2 + "\\UserFiles";
                        CreateFolder(tempPathTansFile);
                        tempPathTansFile = string.Concat(tempPathTansFile, "\\", strFinYear2);
                        CreateFolder(tempPathTansFile);
                        tempPathTansFile = tempPathTansFile + "\\" + "TracesReport";
                        CreateFolder(tempPathTansFile);

                        var textTANExactFile = string.Empty;
                        textTANExactFile = Path.Combine(tempPathTansFile, "tan.txt");
                        // Removed first, after clearing read-only, so the append-mode writer below
                        // starts on an empty file.
                        if (File.Exists(textTANExactFile))
                        {
                            FileInfo delInfo = new FileInfo(textTANExactFile);
                            if (delInfo.IsReadOnly)
                                delInfo.IsReadOnly = false;
                            File.Delete(textTANExactFile);
                        }

                        DataTable dtTan = null;
                        int iTan = 0;
                        // A failed fetch counts as no rows and leads to the alert below.
                        try
                        {
                            dtTan = new DeductorFacade().GetDeductorContactDetails();
                            iTan = dtTan.Rows.Count;
                        }
                        catch
                        {
                            iTan = 0;
                        }

                        if (iTan > 0)
                        {
                            using (StreamWriter writeTanFile = new StreamWriter(textTANExactFile, true))
                            {
                                // Every row but the last is written with a line break, and the
                                // last without one, so the file has no trailing newline. Three
                                // TANs give two line breaks.
                                for (var iRow = 0; iRow < iTan; iRow++)
                                {
                                    if (iRow < iTan-1)
                                    {
                                        writeTanFile.WriteLine(dtTan.Rows[iRow]["TANLIST"].ToString().Trim());
                                    }
                                    else
                                    {
                                        writeTanFile.Write(dtTan.Rows[iRow]["TANLIST"].ToString().Trim());
                                    }
                                }
                            }

                            //CHECK FOR FILE CREATED
                            if (File.Exists(textTANExactFile))
                            {
                                hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                    Encrypt_Query_String_Others("~\\UserFiles\\" + strFinYear2 + "\\TracesReport\\tan.txt", keyword, false);
                                hlinkDownloadFile.Visible = true;
                            }
                        }
                        else
                        {
                            ShowAlertMessage("No records to print.");
                            hlinkDownloadFile.Visible = false;
                        }
                        lblSelectedRpt.Text = "Selected Report : TAN list for TDS Certificate Extraction";
                        hlinkErrorFile.Visible = false;
                        break;

                    case "64":
                        // value carries the list value itself, 64. An empty branch code is sent as
                        // -1, and isParent is 1 only when the second item of ddlCU_ReportType is
                        // selected.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("ChallanUnutilised", keyword, false) +
                                                            "&value=" + Encrypt_Query_String_Others(reportType, keyword, false) +
                                                            "&branchCode=" + Encrypt_Query_String_Others((txtCU_BranchCode.Text == "" ? "-1" : txtCU_BranchCode.Text), keyword, false) +
                                                            "&isParent=" + Encrypt_Query_String_Others((ddlCU_ReportType.SelectedIndex == 1 ? "1" : "0"), keyword, false) +
                                                            "','Reports');", true);
                        break;

                    case "65":
                        // Each date text is split on slashes and its first two parts are swapped,
                        // so a dd/MM/yyyy entry such as 05/11/yyyy becomes 11/05/yyyy. Text
                        // without two slashes makes the indexing throw. Both the swapped and the
                        // original texts are sent.
                        var splitFrominSFITDS = txtSFITDSFromDate.Text.Split('/');
                        var splitToInSFITDS = txtSFITDSToDate.Text.Split('/');
                        string sfitds_fromdate = splitFrominSFITDS[1] + "/" + splitFrominSFITDS[0] + "/" + splitFrominSFITDS[2];
                        string sfitds_todate = splitToInSFITDS[1] + "/" + splitToInSFITDS[0] + "/" + splitToInSFITDS[2];
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("ShortFallInTDS", keyword, false) +
                                                            "&SFITDSbranchCode=" + Encrypt_Query_String_Others(txtSFITDSBranchCode.Text == "" ? "-1" : txtSFITDSBranchCode.Text, keyword, false) +
                                                            "&SFITDSfromDate=" + Encrypt_Query_String_Others(sfitds_fromdate, keyword, false) + "&SFITDStoDate=" + Encrypt_Query_String_Others(sfitds_todate, keyword, false) + "&SFITDSFDate=" + Encrypt_Query_String_Others(txtSFITDSFromDate.Text, keyword, false) + "&SFITDSTDate=" + Encrypt_Query_String_Others(txtSFITDSToDate.Text, keyword, false) +
                                                            "','Reports');", true);
                        break;
                    case "66":
                        // Sends the month value and its display text with the report name.
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Reconciliation of Deductions", keyword, false) +
                                                            "&month=" + Encrypt_Query_String_Others(ddlMonth.SelectedValue, keyword, false) + "&monthName=" + Encrypt_Query_String_Others(ddlMonth.SelectedItem.Text, keyword, false) +
                                                            "','Reports');", true);
                        break;
                    case "67":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Challan Reconciliation", keyword, false) +
                                                            "&quarterID=" + Encrypt_Query_String_Others(ddlQuarter.SelectedValue, keyword, false) +
                                                            "','Reports');", true);
                        break;
                    case "68":
                        ScriptManager.RegisterStartupScript(this, basePage.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Branch Hierarchy", keyword, false) + "','Reports');", true);
                        break;
                    case "69":
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Manual Deductions Challan Not Paid", keyword, false) +
                                                            "&quarterID=" + Encrypt_Query_String_Others(ddlQuarter.SelectedValue, keyword, false) +
                                                            "','Reports');", true);
                        break;

                    case "70":
                        // ReferenceNo from the text box is appended to queryString, and the month
                        // comes from ddlCuMonth rather than ddlMonth.
                        queryString = queryString + "&ReferenceNo=" + Encrypt_Query_String_Others(txtCU_ReferenceNo.Text, keyword, false);
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Customer wise Interest Paid Details", keyword, false) +
                                                            "&month=" + Encrypt_Query_String_Others(ddlCuMonth.SelectedValue, keyword, false) +
                                                            queryString + "','Reports');", true);
                        break;
                    case "71"://PAN list for form16 download
                        // Same steps as case "63", but the PANLIST column for the selected quarter
                        // is written to pan.txt.
                        var tempPath3 = Server.MapPath("~");

                        int finYear3 = Common.ConvertToInt(SessionHelper.Current.FinYear);
                        var strFinYear3 = Common.ConvertToString(finYear3) + "-" + Common.ConvertToString(finYear3 + 1).Substring(2);

                        var tempPathPansFile = "";
                        tempPathPansFile = tempPath3 + "\\UserFiles";
                        CreateFolder(tempPathPansFile);
                        tempPathPansFile = string.Concat(tempPathPansFile, "\\", strFinYear3);
                        CreateFolder(tempPathPansFile);
                        tempPathPansFile = tempPathPansFile + "\\" + "TracesReport";
                        CreateFolder(tempPathPansFile);

                        var textPanExactFile = string.Empty;
                        textPanExactFile = Path.Combine(tempPathPansFile, "pan.txt");
                        if (File.Exists(textPanExactFile))
                        {
                            FileInfo delInfo = new FileInfo(textPanExactFile);
                            if (delInfo.IsReadOnly)
                                delInfo.IsReadOnly = false;
                            File.Delete(textPanExactFile);
                        }

                        DataTable dtPan = null;
                        int iPan = 0;
                        try
                        {
                            dtPan = new DeducteeFacade().GetPanListForForm16Generation(Convert.ToInt32(ddlQuarter.SelectedValue));
                            iPan = dtPan.Rows.Count;
                        }
                        catch
                        {
                            iPan = 0;
                        }

                        if (iPan > 0)
                        {
                            using (StreamWriter writePanFile = new StreamWriter(textPanExactFile, true))
                            {
                                for (var iRow = 0; iRow < iPan; iRow++)
                                {
                                    if(iRow < iPan-1)
                                    {
                                        writePanFile.WriteLine(dtPan.Rows[iRow]["PANLIST"].ToString().Trim());
                                    }
                                    else
                                    {
                                        writePanFile.Write(dtPan.Rows[iRow]["PANLIST"].ToString().Trim());
                                    }
                                }
                            }

                            //CHECK FOR FILE CREATED
                            if (File.Exists(textPanExactFile))
                            {
                                hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                    Encrypt_Query_String_Others("~\\UserFiles\\" + strFinYear3 + "\\TracesReport\\pan.txt", keyword, false);
                                hlinkDownloadFile.Visible = true;
                            }
                        }
                        else
                        {
                            ShowAlertMessage("No records to print.");
                            hlinkDownloadFile.Visible = false;
                        }
                        lblSelectedRpt.Text = "Selected Report : PAN list for Form16A Generation";
                        hlinkErrorFile.Visible = false;
                        break;

                    case "72":
                        // Only when both boxes are empty is the whole financial year used: 01/04
                        // of FinYear to 31/03 of FinYear+1, sent as text without parsing. If just
                        // one box is empty, Convert.ToDateTime on it throws and the catch block
                        // reports it.
                        if (txtFromDate.Text == "" && txtToDate.Text == "")
                        {
                            queryString = "&fromDate=" +
                                          Encrypt_Query_String_Others("01/04/" + Convert.ToInt32(SessionHelper.Current.FinYear), keyword, false) +
                                          "&toDate=" +
                                          Encrypt_Query_String_Others("31/03/" + (Convert.ToInt32(SessionHelper.Current.FinYear) + 1), keyword, false);
                        }
                        else
                        {
                            queryString = "&fromDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy"), keyword,
                                              false) + "&toDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy"), keyword, false);
                        }
                        // Branch codes and TAN lists are sent exactly as typed, including empty
                        // text.
                        queryString = queryString + "&branchCode=" + Encrypt_Query_String_Others(txtLD_BranchCodes.Text, keyword, false) + "&tanLists=" + Encrypt_Query_String_Others(txtLD_TanLists.Text, keyword, false);
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Short Deduction Details", keyword, false) +
                                                            queryString +
                                                            "','Reports');", true);
                        break;

                    case "73":
                        // Empty branch code or TAN list text is replaced by -1.
                        queryString = queryString + "&branchCode=" + Encrypt_Query_String_Others(txtLD_BranchCodes.Text == "" ? "-1" : txtLD_BranchCodes.Text, keyword, false) + "&tanLists=" + Encrypt_Query_String_Others(txtLD_TanLists.Text == "" ? "-1" : txtLD_TanLists.Text, keyword, false);
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("No PAN in Deductions", keyword, false) +
                                                            queryString +
                                                            "','Reports');", true);
                        break;

                    case "74":
                        // Sends the selected quarter together with a panList parameter.
                        queryString = string.Concat(queryString, "&quarterID=" + Encrypt_Query_String_Others(ddlQuarter.SelectedValue, keyword, false) + "&panList=" + Encrypt_Query_String_Others("", keyword, false));
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("TDS deducted but having Form15G/15H records", keyword, false) +
                                                            queryString + "','Reports');", true);
                        break;

                    case "75":
                        string quarter = string.Empty;

                        string mapPath5 = Server.MapPath("~");
                        var tempPath5 = "";

                        int financialYear5 = Common.ConvertToInt(SessionHelper.Current.FinYear);
                        var financialYear5Str = Common.ConvertToString(financialYear5) + "-" + Common.ConvertToString(financialYear5 + 1).Substring(2);
                        int branchId5 = SessionHelper.Current.SelectedBranchID;

                        string tempPathSource5 = Server.MapPath("..") + "\\Templates";

                        StringBuilder sbForExcel = new StringBuilder();
                        tempPath5 = mapPath5 + "\\UserFiles";
                        CreateFolder(tempPath5);
                        tempPath5 = string.Concat(tempPath5, "\\", financialYear5Str);
                        CreateFolder(tempPath5);
                        tempPath5 = string.Concat(tempPath5, "\\", branchId5);
                        CreateFolder(tempPath5);
                        tempPath5 = tempPath5 + "\\" + "ExcelExport";
                        CreateFolder(tempPath5);
                        // The quarter list index maps to months: 1 to 4,5,6, 2 to 7,8,9, 3 to
                        // 10,11,12 and 4 to 1,2,3. Index 0 leaves the string empty.
                        if (ddlTDSRecReportQtr.SelectedIndex == 1)
                            quarter = "4,5,6";
                        else if (ddlTDSRecReportQtr.SelectedIndex == 2)
                            quarter = "7,8,9";
                        else if (ddlTDSRecReportQtr.SelectedIndex == 3)
                            quarter = "10,11,12";
                        else if (ddlTDSRecReportQtr.SelectedIndex == 4)
                            quarter = "1,2,3";

                        // The using disposes the table when the if-else finishes. WriteExcel
                        // receives the table's DataSet property, so the table has to come back
                        // inside a DataSet; DataTable.DataSet is null otherwise.
                        using (DataTable dtTDSRecReport = new TdsDataFacade().GetTDSReconciliationReport(quarter))
                            if (dtTDSRecReport.Rows.Count > 0)
                            {
                                DataSet dsTDSRecReport = dtTDSRecReport.DataSet;
                                string strFilename5 = "TDSReconciliationReport.xls";
                                var fileDestination5 = tempPath5 + "\\" + strFilename5;

                                string templateFile5 = tempPathSource5 + "\\" + "TDSReconciliationReport.xls";
                                // Copying with overwrite replaces any earlier export, so no delete
                                // is needed first.
                                File.Copy(templateFile5, fileDestination5, true);

                                FileInfo fo = new FileInfo(fileDestination5);
                                if (fo.IsReadOnly)
                                {
                                    fo.IsReadOnly = false;
                                }
                                sbForExcel.Append("TDS Reconciliation Report,2,0;");

                                string fieldtext = sbForExcel.ToString();
                                fo = null;
                                // This call passes true as the sixth argument and an extra title
                                // built from the selected quarter value.
                                WriteExcel(dsTDSRecReport,
                                           fileDestination5,
                                           fieldtext,
                                           false, string.Empty, true, 1, "TDS Reconciliation Report for Quarter-"+ddlTDSRecReportQtr.SelectedValue);
                                hlinkDownloadFile.NavigateUrl = "..\\Download\\Download.aspx?URL=" +
                                   Encrypt_Query_String_Others(fileDestination5, keyword, false);
                                hlinkDownloadFile.Visible = true;
                            }
                            else
                            {
                                ShowAlertMessage("No Records to print.");
                            }
                        break;

                    case "76":
                        // Quarter comes from ddlFrm27DedQuarter and is sent with the country value
                        // and the tax rate text.
                        queryString = string.Concat(queryString, "&quarterID=" + Encrypt_Query_String_Others(ddlFrm27DedQuarter.SelectedValue, keyword, false) + "&countryID=" + Encrypt_Query_String_Others(ddlCountries.SelectedValue, keyword, false) + "&taxRate=" + Encrypt_Query_String_Others(txtTaxRate.Text, keyword, false));
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Form 27Q - Deductions", keyword, false) +
                                                            queryString +
                                                            "','Reports');", true);
                        break;

                    case "77":
                        queryString = "&fromDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtFromDate.Text).ToString("dd/MM/yyyy"), keyword,
                                              false) + "&toDate=" +
                                          Encrypt_Query_String_Others(
                                              Convert.ToDateTime(txtToDate.Text).ToString("dd/MM/yyyy"), keyword, false);
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("Deductions for 194C Defaults", keyword, false) +
                                                            queryString +
                                                            "','Reports');", true);
                        break;

                    case "78":
                        // An empty branch code or certificate number is sent as the text NULL.
                        queryString = "&197branchCode=" + Encrypt_Query_String_Others(txt197CertificateBranchCode.Text == "" ? "NULL" : txt197CertificateBranchCode.Text, keyword, false) + "&197certificateNo=" + Encrypt_Query_String_Others(txt197CertificateCertificateNo.Text == "" ? "NULL" : txt197CertificateCertificateNo.Text, keyword, false);
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "OpenReport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("197Certificicate-Incomplete", keyword, false) +
                                                            queryString +
                                                            "','Reports');", true);
                        break;
                    case "79"://CD and DD Report
                        // FormNo takes the selected item's ToString, which for a ListItem is its
                        // text, while formID takes its value.
                        queryString =
                                  "&ReferenceNo=" + Encrypt_Query_String_Others(txtCDandDDCust.Text, keyword, false) + "&Pan=" + Encrypt_Query_String_Others(txtCDandDDPan.Text, keyword, false) + 
                                  "&formID=" + Encrypt_Query_String_Others(ddlCDandForm.SelectedValue, keyword, false) + "&FormNo=" + Encrypt_Query_String_Others(ddlCDandForm.SelectedItem.ToString(), keyword, false) + "&quarterID=" + Encrypt_Query_String_Others(ddlCDandDDQuarter.SelectedValue, keyword, false);
                        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "Openreport",
                                                            "window.open('../ReportViewer/ReportViewer.aspx?rpt=" +
                                                            Encrypt_Query_String_Others("CD and DD Information", keyword, false) +
                                                            queryString +
                                                            "','Reports');", true);
                        break;
                }
                // The visibility flag is read here and written back after the script registrations
                // below.
                bool isDownloadVisible = hlinkDownloadFile.Visible;
                // DisplayControls(1) is registered for every report except 63, 61, 75, 71 and 79.
                // HideControls is registered for every report except 65, and Disable_Traces_Report
                // unless case 61 ran.
                if (reportType != "63" && reportType != "61" && reportType != "75" && reportType != "71" && reportType != "79")
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "DisplayControls",
                                                        "DisplayControls(1);", true);
                if (reportType != "65")
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "HideControls",
                                                        "HideControls();", true);
                if (!isTrace)
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Disable_Traces_Report",
                                                        "Disable_Traces_Report();", true);
                hlinkDownloadFile.Visible = isDownloadVisible;
                btnPreview.Text = "Preview";
            }
        }
        catch (Exception ex)
        {
            // The failure path registers DisplayControls(1) for every report except 63 and 61 and
            // does not register HideControls. It then shows the exception text as an alert.
            bool isDownloadVisible = hlinkDownloadFile.Visible;
            if (reportType != "63" && reportType != "61")
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "DisplayControls",
                                                    "DisplayControls(1);", true);
            if (!isTrace)
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Disable_Traces_Report",
                                                    "Disable_Traces_Report();", true);
            hlinkDownloadFile.Visible = isDownloadVisible;
            btnPreview.Text = "Preview";
            ShowAlertMessage(ex.Message);
        }
    }
}
