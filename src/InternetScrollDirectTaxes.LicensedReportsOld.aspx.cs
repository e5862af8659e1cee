/*
 * Trims and extends the report-type drop-down, lstReportType, so that it offers only the reports
 * the current license allows for the session's financial year. The method starts from whatever
 * items the list holds and calls Remove and Add on it; it never rebuilds the list. Every check
 * reads the same flag table, ApplicationHelper.Current.License.Features indexed by
 * SessionHelper.Current.FinancialYear, so a session on a different year can get a different list.
 * An if/else-if chain applies at most one base-product profile, and the independent blocks after
 * it then add their own removals and additions on top. Some branches also consult the user's
 * SuperAdmin/BranchAdmin flags, the session's branch IDs or FinYear, and a few call loaders
 * (LoadDataAuditType, LoadSections, LoadBGLCodes) that run only inside their branch.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Jalsano.Framework;
using Jalsano.TDS.BusinessObjects;
using Jalsano.TDS.Facade;
using Jalsano.WebLicense;
using Jalsano;
using Jalsano.FriendlyPrint;
using Jalsano.FileBuilder.TDS;
using Jalsano.ReportTools;
using Jalsano.DataAccess.v2;
public partial class Reports_InternetScrollDirectTaxes : BasePage, System.Web.SessionState.IRequiresSessionState
{
    #region Protected Methods

    /// <summary>
    /// Show/Hide the ReportType given in the drop down list 
    /// according to the license obtained.
    /// </summary>
    private void ShowOrRemoveReportsBasedOnLicenseOld()
    {
        // This is the first link of an if/else-if chain over six license flags
        // (SaraltdsReconciliation, ViewTracesReport, SaraltdsReconciliationv1,
        // SaraltdsViewDeducteeWise, SarnativeReconciliation, ClearTrax). Only the first flag that
        // is true is acted on, so a license holding several of them gets the profile that appears
        // earliest here. If none is set, the chain changes nothing, and only the independent
        // blocks further down can alter the list.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.SaraltdsReconciliation])
        {
            // Items are looked up by their Value string, not by position, so these calls do not
            // depend on the order in which earlier removals or additions happened. FindByValue
            // returns null when no item carries the value, for example when the markup never had
            // it or an earlier step already took it out.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("23"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            // Report values 25 and 27 are removed only when the selected branch is neither the
            // parent branch nor branch ID 1. For example, SelectedBranchID 7 with ParentBranchID 3
            // removes both, while SelectedBranchID 3 with ParentBranchID 3, or SelectedBranchID 1,
            // keeps them.
            if (SessionHelper.Current.SelectedBranchID != SessionHelper.Current.ParentBranchID && SessionHelper.Current.SelectedBranchID != 1)
            {
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            }
            // From here on, the removals in this branch apply whatever branch is selected. Unlike
            // 25 and 27, value 26 is always dropped under this license.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
            // Add appends after the items that remain, so in this branch "51" ends up at the
            // bottom of the list, in the order of these calls. It is added even though the markup
            // may not contain it.
            lstReportType.Items.Add(new ListItem("Swachh Bharat Cess", "51"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
        }
        else if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ViewTracesReport])
        {
            // The ViewTracesReport profile keeps the low-numbered reports such as 0 to 14. It
            // removes the 15 to 21 group, 25 to 27, 40 to 43, 45 and 53 to 55 instead.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
            // The two Traces entries (61, 62) are appended only for a super admin. Other users
            // under this license see just the trimmed list.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                lstReportType.Items.Add(new ListItem("Traces Report", "61"));
                lstReportType.Items.Add(new ListItem("Traces Password Import", "62"));
            }
        }
        else if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.SaraltdsReconciliationv1])
        {
            // The SaraltdsReconciliationv1 profile removes almost all of 0 to 27 and 40 to 45. It
            // then appends a small set of reports, some of them gated by role.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            // Value 2 is kept only for a branch admin or super admin. A user with neither flag
            // loses it here.
            if (!SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin && !SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("2"));
            }
            // This run covers 3 to 18 and then scattered values. Values 19, 21 and 23 are never
            // removed in this branch, so they stay if the markup has them, and 26 is handled
            // separately below by year.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("3"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("5"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("7"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("8"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("9"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("10"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("11"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
            // The year check removes 26 only when FinYear converts to 2016 or later. For example,
            // FinYear 2016 or 2020 removes it, while 2015 keeps it. Convert.ToInt32 throws
            // FormatException on a non-numeric string, so FinYear must hold a numeric year when
            // this branch runs.
            if (Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016)
            {
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            }
            // The same admin test as above now grants three extra reports (56, 58, 64), so an
            // ordinary user in this profile sees neither value 2 nor these three.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin || SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                lstReportType.Items.Add(new ListItem("Mismatch Report", "56"));
                lstReportType.Items.Add(new ListItem("Deduction Audit Report", "58"));
                lstReportType.Items.Add(new ListItem("Challan Unutilised", "64"));
            }
            // Every user in this profile gets Challan Remittance (57). Because it is added after
            // the admin-only items, it always sits last among this branch's additions.
            lstReportType.Items.Add(new ListItem("Challan Remittance Report", "57"));
        }
        else if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.SaraltdsViewDeducteeWise])
        {
            // The SaraltdsViewDeducteeWise profile keeps 2, 3, 5, 6, 7, 23, 28, 29 and 40, 41 for
            // most users. It then tailors the list further by role.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("8"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("9"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("10"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("11"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
            // IsBranchAdmin is tested before IsSuperAdmin, so a user carrying both flags takes
            // only this branch. That user loses 2, 3, 5, 6, 7, 23, 28 and 29 and never receives
            // the super-admin additions below.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin)
            {
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("2"));
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("3"));
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("5"));
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("7"));
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("23"));
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("28"));
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("29"));
                // A branch admin gets eReturn Information (30) back as an appended item after
                // their removals.
                lstReportType.Items.Add(new ListItem("eReturn Information", "30"));
            }
            else if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                // A super admin keeps every item the profile left and gains 30 to 33, with Traces
                // entries 61 and 62 added too for later years.
                lstReportType.Items.Add(new ListItem("eReturn Information", "30"));
                lstReportType.Items.Add(new ListItem("Deductions Other Than 194A", "31"));
                lstReportType.Items.Add(new ListItem("TAN Information", "32"));
                lstReportType.Items.Add(new ListItem("Deductions With DTAA Flags", "33"));
                // FinYear is passed through Common.ConvertToInt and compared with 2019. For
                // example, a FinYear of 2019 adds 61 and 62, while 2018 does not.
                if (Common.ConvertToInt(SessionHelper.Current.FinYear) >= 2019)
                {
                    lstReportType.Items.Add(new ListItem("Traces Report", "61"));
                    lstReportType.Items.Add(new ListItem("Traces Password Import", "62"));
                }
            }
            // These seven additions (65, 68, 69, 70, 77, 78, 79) apply to every user in this
            // profile whatever their role. They are appended after any role-specific items.
            lstReportType.Items.Add(new ListItem("Shortfall in TDS as per ITD request", "65"));
            lstReportType.Items.Add(new ListItem("Branch Hierarchy", "68"));
            lstReportType.Items.Add(new ListItem("Manual Deductions Challan Not Paid", "69"));
            lstReportType.Items.Add(new ListItem("Customer wise Interest Paid Details", "70"));

            lstReportType.Items.Add(new ListItem("Deductions for 194C Defaults", "77"));
            lstReportType.Items.Add(new ListItem("197 Certificate - Incomplete", "78"));
            lstReportType.Items.Add(new ListItem("CD and DD Information", "79"));
            // LoadDataAuditType is called only under this license, after the list has been built.
            // Whatever it prepares is therefore absent for every other profile.
            LoadDataAuditType();
        }
        else if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.SarnativeReconciliation])
        {
            // The SarnativeReconciliation profile removes the same set of values as the
            // ViewTracesReport profile. It adds nothing and does not depend on the user's role.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
        }
        else if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ClearTrax])
        {
            // The ClearTrax profile clears the whole 0 to 29 range plus 40 to 43 and 53 to 55,
            // then offers its own reports. Value 45 is not in this removal list, so it stays if
            // present.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("2"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("3"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("5"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("7"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("8"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("9"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("10"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("11"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("23"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("28"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("29"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
            // These five ClearTrax reports (34, 35, 36, 37, 76) are appended for every user in the
            // profile.
            lstReportType.Items.Add(new ListItem("URN Details", "34"));
            lstReportType.Items.Add(new ListItem("Daily Import", "35"));
            lstReportType.Items.Add(new ListItem("Records with 197 certificate", "36"));
            lstReportType.Items.Add(new ListItem("Higher Rate Wrongly Selected", "37"));
            lstReportType.Items.Add(new ListItem("Form 27Q - Deductions", "76"));
            // Only a super admin also gets value 38 under ClearTrax.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                lstReportType.Items.Add(new ListItem("Deducted Amount On Given Date", "38"));
            }
        }
        // From here on, each block is a separate if rather than part of the chain. It runs after
        // whichever chain branch applied, so its removals stack on that branch's result, and
        // anything it adds comes after the chain's additions. For example, a license with both
        // SaraltdsViewDeducteeWise and VerifyPan first gets the deductee-wise list, then loses 0
        // to 27 again, leaving the appended items and anything not named here.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.VerifyPan])
        {
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("2"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("3"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("5"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("7"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("8"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("9"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("10"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("11"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("23"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            // Value 28 is skipped in this run, so under VerifyPan it survives unless another block
            // removes it.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("29"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
            // Verify PAN (39) is appended for every user with this flag.
            lstReportType.Items.Add(new ListItem("Verify PAN", "39"));
        }
        // One block serves both StarTrax and StarTax. The shared removals and TAN Information run
        // once, and the nested checks below then add each product's own reports. A license with
        // both flags gets both sets.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.StarTrax]
            || ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.StarTax])
        {
            // Values 2, 3 and 28 are not removed here, so they survive under these flags unless
            // another block takes them out.
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("5"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("7"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("8"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("9"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("10"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("11"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("23"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("29"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
            // TAN Information (32) is appended once for either flag. Other branches, such as the
            // super-admin deductee-wise one and the BGL block, append it as well.
            lstReportType.Items.Add(new ListItem("TAN Information", "32"));
            // The StarTax-only reports (46 to 49 and 59) are appended here.
            if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.StarTax])
            {
                lstReportType.Items.Add(new ListItem("Challan Report", "46"));
                lstReportType.Items.Add(new ListItem("Challan Not Created", "47"));
                lstReportType.Items.Add(new ListItem("Vendor Payment", "48"));
                lstReportType.Items.Add(new ListItem("Payment and TDS Report", "49"));
                lstReportType.Items.Add(new ListItem("Deduction Manual Entered of Form 24Q ", "59"));
                // LoadSections is reached only when StarTax is set. It runs after that product's
                // items have been added.
                LoadSections();
            }
            // The StarTrax check is separate from the StarTax check above, so with both flags the
            // StarTrax items follow the StarTax ones in the list.
            if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.StarTrax])
            {
                lstReportType.Items.Add(new ListItem("Required Amount", "44"));
                // Value 45 is removed only for StarTrax, not for StarTax alone. Because removal
                // looks up by value, the "44" appended just before is unaffected.
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
                lstReportType.Items.Add(new ListItem("Remittance Detail", "50"));
                lstReportType.Items.Add(new ListItem("Reconciliation of Deductions", "66"));
                lstReportType.Items.Add(new ListItem("Challan Reconciliation", "67"));
            }
        }
        // The BGLIntegration block removes 0, 1, 4 to 27, 29, 41, 45 and 53 to 55. It leaves 2, 3,
        // 28, 40, 42 and 43 in place unless an earlier step removed them.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.BGLIntegration])
        {
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("5"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("7"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("8"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("9"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("10"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("11"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("23"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("29"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
            lstReportType.Items.Add(new ListItem("TAN Information", "32"));
            // TAN Information (32) and the Form 24Q register (52) are appended for every user with
            // this flag.
            lstReportType.Items.Add(new ListItem("Deduction Register(Form24Q)", "52"));
            // LoadBGLCodes is called only under BGLIntegration, after the list has been adjusted.
            LoadBGLCodes();
        }
        // The Challan281 block empties 0 to 31, 40 to 43, 45 and 53 to 55. Its one report, 60, is
        // then appended after anything earlier blocks added.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.Challan281])
        {
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("2"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("3"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("5"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("7"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("8"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("9"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("10"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("11"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("23"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("28"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("29"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("30"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("31"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
            lstReportType.Items.Add(new ListItem("Challan Details ITNS 281", "60"));
        }
        // Any one of the four Traces flags enters this block. Its removal list is the same as
        // Challan281's, except that 45 is conditional.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.TracesIntegration]
            || ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.TracesCompliance]
            || ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.TracesReconciliation]
            || ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.TracesAnalytics])
        {
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("0"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("1"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("2"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("3"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("4"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("5"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("6"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("7"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("8"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("9"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("10"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("11"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("12"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("13"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("14"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("15"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("16"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("17"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("18"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("19"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("20"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("21"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("22"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("23"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("24"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("25"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("26"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("27"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("28"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("29"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("30"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("31"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("40"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("41"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("42"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("43"));
            // Value 45 is kept only when TracesReconciliation is among the flags. For example, a
            // license with TracesCompliance alone loses 45, while one with TracesCompliance and
            // TracesReconciliation keeps it.
            if (!ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.TracesReconciliation])
            {
                lstReportType.Items.Remove(lstReportType.Items.FindByValue("45"));
            }
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("53"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("54"));
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("55"));
            // A super admin under any Traces flag gets the Traces Report (61) and Password Import
            // (62) entries appended.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                lstReportType.Items.Add(new ListItem("Traces Report", "61"));
                lstReportType.Items.Add(new ListItem("Traces Password Import", "62"));
            }
        }
        // This last rule depends on the role as well as the license. Value 71 is removed only when
        // the CustomerInterestDetails flag is off and the user is a super admin. Any other user
        // keeps 71 if the list still has it at this point.
        if (!ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.CustomerInterestDetails]
            && SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
        {
            lstReportType.Items.Remove(lstReportType.Items.FindByValue("71"));
        }
    }
    #endregion
}
