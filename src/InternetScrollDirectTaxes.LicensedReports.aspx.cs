/*
 * Trims the report choices in lstReportType to match the license features enabled for the
 * session's financial year and the signed-in user's admin role. ShowOrRemoveReportsBasedOnLicense
 * builds two comma-separated strings of report IDs, one to drop and one to append, then passes
 * them to RemoveReports and AddReports. Removal acts on items already in the list, matched by
 * value. Additions are created as new items whose display text comes from GetReportNameDictionary.
 * Some feature branches also call loaders such as LoadCountries or LoadSections along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

using Jalsano;
using Jalsano.Framework;
using Jalsano.WebLicense;

public partial class Reports_InternetScrollDirectTaxes : BasePage
{
    /// <summary>
    /// Checks each license access control in a fixed order. Most matching blocks assign rather than
    /// append to reportToRemove, so the last matching feature decides the removal list, and
    /// reportToAdd keeps the value from the last block that assigned it. Example: with both Reports
    /// and UploadCustomerMaster licensed, the Reports strings are discarded and the
    /// UploadCustomerMaster ones are used.
    /// </summary>
    private void ShowOrRemoveReportsBasedOnLicense()
    {
        // Both strings start empty so the final checks can skip the list calls when no feature
        // matched.
        string reportToRemove = String.Empty;
        string reportToAdd = String.Empty;

        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ManualChallanMaintenance])
        {
            reportToRemove = "0,1,4,6,12,13,14,22,23,24,26,40,41,42,43,45,51,53,54,55,";
            // The extra removals apply only when the selected branch is neither the parent branch
            // nor branch ID 1.
            if (SessionHelper.Current.SelectedBranchID != SessionHelper.Current.ParentBranchID && SessionHelper.Current.SelectedBranchID != 1)
                reportToRemove += "25,27,";

            // Strings that later code appends to must end in a comma, because += concatenates
            // directly; this one is assigned whole, and AddReports accepts it with or without a
            // trailing comma.
            reportToAdd = "51";
        }
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.FormSixteenA])
        {
            reportToRemove = "15,16,17,18,19,20,25,26,27,40,41,42,43,45,53,54,55,";    
            // Only super admins get an add list here; for other users reportToAdd keeps whatever
            // an earlier block set, such as 51 from the ManualChallanMaintenance block.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                reportToAdd = "61,62,72,73,74";
            }          
        }
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.Reports])
        {
            reportToRemove = "0,1,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,20,22,24,25,27,40,41,42,43,45,";
            reportToAdd = "57,";
            // Users who are neither branch admin nor super admin also lose report 2.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin == false && SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin == false)
                reportToRemove += "2,";
            // From financial year 2016 onward report 26 is removed as well.
            if (Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016)
                reportToRemove += "26,";
            // Appended after the base "57,", so for admins the add string reads "57,56,58,64,".
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin || SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
                reportToAdd += "56,58,64,";
        }
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ChallanCorrection])
        {
            reportToRemove = "0,1,4,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,24,25,26,27,42,42,45,53,54,55,";
            reportToAdd = "65,68,69,70,";
            // Branch admin is checked first, so a user flagged as both branch admin and super
            // admin gets only the branch-admin additions.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin)
            {
                reportToRemove += "2,3,5,6,7,23,28,29,";
                reportToAdd += "30,";
            }
            else if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                reportToAdd += "30,31,32,33,";
                // For a super admin in 2015 or later, the add list ends as
                // "65,68,69,70,30,31,32,33,61,62,77,78,79,".
                if (Common.ConvertToInt(SessionHelper.Current.FinYear) >= 2015)
                {
                    reportToAdd += "61,62,77,78,79,";
                }
            }
            // Called whenever ChallanCorrection is licensed, whatever the user's role.
            LoadDataAuditType();

        }
        // Only the removal list is replaced; reportToAdd from earlier blocks is kept.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ReportType])
            reportToRemove = "15,16,17,18,19,20,21,25,26,27,40,41,42,43,45,53,54,55,";
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.UploadCustomerMaster])
        {
            reportToRemove = "0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,40,41,42,43,53,54,55,";
            reportToAdd = "34,35,36,37,76,";
            // These loaders run whenever this feature is licensed, before the role check.
            LoadCountries();
            LoadTaxRate();
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            {
                reportToAdd += "38,";
            }
        }
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.DownloadCustomerMaster])
        {
            // Only the removal list is replaced; any earlier reportToAdd survives.
            reportToRemove = "0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,39,40,41,42,43,45,53,54,55,";
        }
        // Entered when either ManualPayment or RequiredAmt is on, and each inner check then
        // appends its own IDs. With both on, the add list becomes
        // "32,46,47,48,49,59,44,50,66,67,".
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ManualPayment] || ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.RequiredAmt])
        {
            reportToRemove = "0,1,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,29,40,41,42,43,53,54,55,";
            reportToAdd = "32,";
            if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.RequiredAmt])
            {
                reportToAdd += "46,47,48,49,59,";
                LoadSections();
            }

            if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ManualPayment])
            {
                // Report 45 is removed only when ManualPayment is licensed.
                reportToRemove += "45,";
                reportToAdd += "44,50,66,67,";
            }
        }
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.BGLCode])
        {
            reportToRemove = "0,1,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,29,41,45,53,54,55,";
            reportToAdd = "32,52,";
            LoadBGLCodes();
        }
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.Declaration])
        {
            reportToRemove = "0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,40,41,42,43,45,53,54,55,";
            reportToAdd = "60,";
        }
        // In this block and the three that follow, users who are not super admins keep the
        // reportToAdd set by earlier blocks; only the removal list is always replaced.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.CallerDesktopModule])
        {
            reportToRemove = "0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,40,41,42,43,45,53,54,55,";

            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
                reportToAdd = "61,62,";
        }
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.TeamViewerSystemInformation])
        {
            reportToRemove = "0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,40,41,42,43,45,53,54,55,";

            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
                reportToAdd = "61,62,";
        }

        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ExtraReports])
        {
            reportToRemove = "0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,41,42,43,53,54,55,";

            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
                reportToAdd = "61,62,";
        }

        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ReconciliationReport])
        {
            reportToRemove = "0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,40,41,42,43,45,53,54,55,";

            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
                reportToAdd = "61,62,63,75,";
        }

        // Appends to the removal list built so far instead of replacing it, and only for super
        // admins when DeductionPartyDetailsReport is not licensed.
        if (!ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.DeductionPartyDetailsReport])
        {
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
                reportToRemove += "63,71,";
        }

        bool IncludeTracesReport = false;
        // The setting is optional: a missing key leaves the flag false, and only the exact value
        // "1" turns it on.
        if (ConfigurationManager.AppSettings["EnableTracesReport"] != null)
            IncludeTracesReport = ConfigurationManager.AppSettings["EnableTracesReport"] == "1" ? true : false;
        // Runs after every feature block, so for a super admin with the setting on, it discards
        // all other additions and leaves only 61 and 62.
        if (IncludeTracesReport && SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
            reportToAdd = "61,62,";

        // Removals run before additions. An ID in both strings, such as 51 under
        // ManualChallanMaintenance, is first removed from the existing items and then added back
        // as a new item.
        if (reportToRemove != "")
            RemoveReports(reportToRemove);
        if (reportToAdd != "")
            AddReports(reportToAdd);


    }

    private void RemoveReports(string reportToRemove)
    {
        // Drops one trailing comma so Split does not yield an empty last entry; "2,26," becomes
        // "2,26", giving the IDs 2 and 26.
        reportToRemove = (reportToRemove.EndsWith(",") ? reportToRemove.Substring(0, reportToRemove.Length - 1) : reportToRemove);

        // Distinct skips IDs repeated in the string, and each ID is matched against item values,
        // not positions.
        foreach (string reportID in reportToRemove.Split(',').Distinct())
            lstReportType.Items.Remove(lstReportType.Items.FindByValue(reportID));
    }

    private void AddReports(string reportToAdd)
    {
        // Builds a fresh name map on each call.
        Dictionary<int, string> dicReport = GetReportNameDictionary();

        reportToAdd = (reportToAdd.EndsWith(",") ? reportToAdd.Substring(0, reportToAdd.Length - 1) : reportToAdd);

        // Items are appended in string order after the entries that remain, with the ID string as
        // value and the mapped name as text. An ID missing from the dictionary makes
        // FirstOrDefault return a default pair, whose Value is null.
        foreach (string reportID in reportToAdd.Split(',').Distinct())
            lstReportType.Items.Add(new ListItem(dicReport.FirstOrDefault(x => x.Key == Common.ConvertToInt(reportID)).Value, reportID));
    }

    private Dictionary<int, string> GetReportNameDictionary()
    {
        // Has an entry for every ID that the add strings in ShowOrRemoveReportsBasedOnLicense can
        // produce; most IDs that appear only in removal strings have none.
        Dictionary<int, string> ReportNameDict = new Dictionary<int, string>()
             {
                 {30,"eReturn Information"},
                 {31,"Deductions Other Than 194A"},
                 {32,"TAN Information"},
                 {33,"Deductions With DTAA Flags"},
                 {34,"URN Details"},
                 {35,"Daily Import"},
                 {36,"Records with 197 certificate"},
                 {37,"Higher Rate Wrongly Selected"},
                 {38,"Deducted Amount On Given Date"},
                 {44,"Required Amount"},
                 {46,"Challan Report"},
                 {47,"Challan Not Created"},
                 {48,"Vendor Payment"},
                 {49,"Payment and TDS Report"},
                 {50,"Remittance Detail"},
                 {51,"Swachh Bharat Cess"},
                 {52,"Deduction Register(Form24Q)"},
                 {56,"Mismatch Report"},
                 {57,"Challan Remittance Report"},
                 {58,"Deduction Audit Report"},
                 {59,"Deduction Manual Entered of Form 24Q "},
                 {60,"Challan Details ITNS 281"},
                 {61,"Traces Report"},
                 {62,"Traces Password Import"},
                 {63,"TAN list for TDS Certificate Extraction"},
                 {64,"Challan Unutilised"},
                 {65,"Shortfall in TDS as per ITD request"},
                 {66,"Reconciliation of Deductions"},
                 {67,"Challan Reconciliation"},
                 {68,"Branch Hierarchy"},
                 {69,"Manual Deductions Challan Not Paid"},
                 {70,"Customer wise Interest Paid Details"},
                 {71,"PAN list for Form16A Generation"},
                 {72,"Short Deduction Details"},
                 {73,"No PAN in Deductions"},
                {74,"TDS deducted but having Form15G/15H records"},
                {75,"TDS Reconciliation Report"},
                {76,"Form 27Q - Deductions"},
                {77,"Deductions for 194C Defaults"},
                {78,"197 Certificate - Incomplete"},
                 {79,"CD and DD Information"}
             };
        // A new dictionary is returned each time, so a caller can change it without affecting
        // later calls.
        return ReportNameDict;
    }
}
