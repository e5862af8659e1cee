using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Jalsano.TDS.BusinessObjects;
using Jalsano.TDS.DataAccess;

namespace Jalsano.TDS.BusinessLayer
{
    public class ImportExportFacade
    {
        /// <summary>The deductees of the month that starts on the given day, each PAN checked for its form.</summary>
        public DataSet VerifyPAN(DateTime monthStart)
        {
            return Db.AsDataSet(Db.Query(
                "SELECT DISTINCT d.PAN, d.CustomerName, b.Code AS BranchCode, " +
                "CASE WHEN d.PAN GLOB '[A-Z][A-Z][A-Z][A-Z][A-Z][0-9][0-9][0-9][0-9][A-Z]' THEN 'Valid' ELSE 'Invalid' END AS Status " +
                "FROM Deduction d JOIN Branch b ON b.ID = d.BranchID " +
                "WHERE date(d.DeductionDate) >= date(@p0) AND date(d.DeductionDate) < date(@p0, '+1 month') ORDER BY d.PAN",
                monthStart));
        }
    }
}

namespace Jalsano.TDS.BusinessLayer.Facade
{
    internal static class Sql
    {
        // A deduction as one line of a text report.
        public const string DeductionLine =
            "SELECT b.Code || '|' || ifnull(d.AccountNo, '') || '|' || ifnull(d.CustomerName, '') || '|' || ifnull(d.PAN, '') || '|' || " +
            "ifnull(s.Name, '') || '|' || strftime('%d/%m/%Y', d.DeductionDate) || '|' || printf('%.2f', d.AmountPaid) || '|' || " +
            "printf('%.2f', d.TDSAmount) AS DATA FROM Deduction d JOIN Branch b ON b.ID = d.BranchID LEFT JOIN Section s ON s.ID = d.SectionID ";

        // The rows whose date column falls in the month that starts on the day given as @p0.
        public static string InMonth(string column)
        {
            return "date(" + column + ") >= date(@p0) AND date(" + column + ") < date(@p0, '+1 month')";
        }

        public const string FormName = "CASE {0} WHEN 1 THEN '24Q' WHEN 2 THEN '26Q' ELSE '27Q' END";
    }

    public class TdsDataFacade
    {
        public List<ZOROBranch> GetZOROBranches()
        {
            return Db.Query<ZOROBranch>("SELECT ID, Name FROM Branch WHERE BranchType IN ('ZO', 'RO') ORDER BY Name");
        }

        /// <summary>The deductions imported in a month of a calendar year.</summary>
        public List<string> GetTextReportData(short month, int year)
        {
            return Db.Lines(Sql.DeductionLine + "WHERE " + Sql.InMonth("d.ImportDate") + " ORDER BY d.ID", new DateTime(year, month, 1));
        }

        /// <summary>The remittances (challans) paid on a day.</summary>
        public List<string> GetTextReportData(DateTime day)
        {
            return Db.Lines(
                "SELECT b.Code || '|' || c.BSRCode || '|' || ifnull(c.SerialNo, '') || '|' || strftime('%d/%m/%Y', c.PaidDate) || '|' || " +
                "printf('%.2f', c.Amount) AS DATA FROM Challan c JOIN Branch b ON b.ID = c.BranchID " +
                "WHERE date(c.PaidDate) = date(@p0) ORDER BY c.ID", day);
        }

        /// <summary>The deductions made between two days that no challan has remitted yet.</summary>
        public List<string> GetTextReportData(DateTime from, DateTime to)
        {
            return Db.Lines(Sql.DeductionLine + "WHERE d.ChallanID IS NULL AND date(d.DeductionDate) BETWEEN date(@p0) AND date(@p1) ORDER BY d.ID", from, to);
        }

        /// <summary>The deductions of a day that carry a URN: one line each (type 1), or a line a branch.</summary>
        public DataTable URNInformation(int type, DateTime day)
        {
            if (type == 1)
                return Db.Query(
                    "SELECT d.URN || '|' || b.Code || '|' || ifnull(d.PAN, '') || '|' || ifnull(d.CustomerName, '') || '|' || " +
                    "printf('%.2f', d.AmountPaid) || '|' || printf('%.2f', d.TDSAmount) AS DATA " +
                    "FROM Deduction d JOIN Branch b ON b.ID = d.BranchID " +
                    "WHERE d.URN IS NOT NULL AND date(d.DeductionDate) = date(@p0) ORDER BY d.URN", day);
            return Db.Query(
                "SELECT b.Code || '|' || COUNT(*) || '|' || printf('%.2f', SUM(d.AmountPaid)) || '|' || printf('%.2f', SUM(d.TDSAmount)) AS DATA " +
                "FROM Deduction d JOIN Branch b ON b.ID = d.BranchID " +
                "WHERE d.URN IS NOT NULL AND date(d.DeductionDate) = date(@p0) GROUP BY b.Code ORDER BY b.Code", day);
        }

        /// <summary>The challans paid in a month of a financial year.</summary>
        public DataSet RemittanceDetail(int month, int financialYear)
        {
            return Db.AsDataSet(Db.Query(
                "SELECT b.Code AS BranchCode, b.Name AS BranchName, c.BSRCode, c.SerialNo, strftime('%d/%m/%Y', c.PaidDate) AS PaidDate, " +
                "printf('%.2f', c.Amount) AS Amount FROM Challan c JOIN Branch b ON b.ID = c.BranchID " +
                "WHERE " + Sql.InMonth("c.PaidDate") + " ORDER BY c.PaidDate, c.ID",
                new DateTime(month < 4 ? financialYear + 1 : financialYear, month, 1)));
        }

        /// <summary>
        /// The deductions of a month whose TDS is not the amount paid at the rate: every branch for a
        /// super admin, the branch and the branches under it for a branch admin, else the branch alone.
        /// </summary>
        public DataSet GetMismatchDetailsSB(bool isSuperAdmin, bool isBranchAdmin, int month, int branchId)
        {
            return Db.AsDataSet(Db.Query(
                "SELECT b.Code AS BranchCode, d.AccountNo, d.CustomerName, d.PAN, s.Name AS Section, printf('%.2f', d.AmountPaid) AS AmountPaid, " +
                "printf('%.2f', d.TDSRate) AS TDSRate, printf('%.2f', d.TDSAmount) AS TDSAmount, " +
                "printf('%.2f', d.AmountPaid * d.TDSRate / 100) AS ExpectedTDS " +
                "FROM Deduction d JOIN Branch b ON b.ID = d.BranchID LEFT JOIN Section s ON s.ID = d.SectionID " +
                "WHERE " + Sql.InMonth("d.DeductionDate") + " AND round(d.AmountPaid * d.TDSRate / 100, 2) <> round(d.TDSAmount, 2) " +
                "AND (@p1 = 1 OR b.ID = @p3 OR (@p2 = 1 AND b.ParentID = @p3)) ORDER BY b.Code, d.ID",
                Db.MonthStart(month), isSuperAdmin ? 1 : 0, isBranchAdmin ? 1 : 0, branchId));
        }

        /// <summary>The challans paid in a month beside the TDS of the deductions they remit; a super admin sees every branch.</summary>
        public DataSet GetChallanRemitanceSB(bool isSuperAdmin, int month, int branchId)
        {
            return Db.AsDataSet(Db.Query(
                "SELECT b.Code AS BranchCode, c.BSRCode, c.SerialNo, strftime('%d/%m/%Y', c.PaidDate) AS PaidDate, " +
                "printf('%.2f', c.Amount) AS ChallanAmount, " +
                "printf('%.2f', ifnull((SELECT SUM(d.TDSAmount) FROM Deduction d WHERE d.ChallanID = c.ID), 0)) AS TDSDeducted " +
                "FROM Challan c JOIN Branch b ON b.ID = c.BranchID " +
                "WHERE " + Sql.InMonth("c.PaidDate") + " AND (@p1 = 1 OR b.ID = @p2) ORDER BY c.PaidDate, c.ID",
                Db.MonthStart(month), isSuperAdmin ? 1 : 0, branchId));
        }

        /// <summary>
        /// The audited changes of a month, for the branches under the signed-in branch (branch 1 is
        /// the main branch and sees all) and under the chosen zonal or regional office (-1: all).
        /// The flag is passed as false by the page and changes nothing here.
        /// </summary>
        public List<AuditTrailSB> GetAuditDetailSB(int month, int branchId, bool flag, int chosenBranchId)
        {
            const string under = "(b.ID = {0} OR b.ParentID = {0} OR b.ParentID IN (SELECT ID FROM Branch WHERE ParentID = {0}))";
            return Db.Query<AuditTrailSB>(
                "SELECT b.Code AS BranchCode, b.TAN, p.Name AS ROName, a.AuditStatus, a.AuditDate AS LastAuditDate, a.EditedBy, " +
                "d.ID AS RecordSerialNo, d.AccountNo, d.CustomerName, d.PAN, " + string.Format(Sql.FormName, "d.FormID") + " AS Form, " +
                "os.Name AS OriginalSection, s.Name AS LastModifiedSection, a.OriginalAmountPaid AS OriginalPaymentMade, " +
                "d.AmountPaid AS LastModifiedPaymentMade, a.OriginalTDSRate, d.TDSRate AS LastModifiedTDSRate, " +
                "a.OriginalTDSAmount, d.TDSAmount AS LastModifiedTDSAmount " +
                "FROM AuditTrail a JOIN Deduction d ON d.ID = a.DeductionID JOIN Branch b ON b.ID = d.BranchID " +
                "LEFT JOIN Branch p ON p.ID = b.ParentID LEFT JOIN Section s ON s.ID = d.SectionID " +
                "LEFT JOIN Section os ON os.ID = a.OriginalSectionID " +
                "WHERE " + Sql.InMonth("a.AuditDate") + " AND (@p1 = 1 OR " + string.Format(under, "@p1") + ") " +
                "AND (@p2 = -1 OR " + string.Format(under, "@p2") + ") ORDER BY a.AuditDate, a.ID",
                Db.MonthStart(month), branchId, chosenBranchId);
        }

        /// <summary>Each section's TDS deducted and remitted in the given months ("4,5,6") of the financial year.</summary>
        public DataTable GetTDSReconciliationReport(string months)
        {
            return Db.Query(
                "SELECT ifnull(s.Name, '') AS Section, COUNT(*) AS Deductions, printf('%.2f', SUM(d.TDSAmount)) AS TDSDeducted, " +
                "printf('%.2f', SUM(CASE WHEN d.ChallanID IS NULL THEN 0 ELSE d.TDSAmount END)) AS TDSRemitted, " +
                "printf('%.2f', SUM(CASE WHEN d.ChallanID IS NULL THEN d.TDSAmount ELSE 0 END)) AS NotRemitted " +
                "FROM Deduction d LEFT JOIN Section s ON s.ID = d.SectionID " +
                "WHERE date(d.DeductionDate) >= date(@p0) AND date(d.DeductionDate) < date(@p0, '+1 year') " +
                "AND ',' || @p1 || ',' LIKE '%,' || CAST(strftime('%m', d.DeductionDate) AS INTEGER) || ',%' " +
                "GROUP BY s.Name ORDER BY s.Name", Db.YearStart(), months);
        }
    }

    public class TDSRateFacade
    {
        public List<TDSRate> GetBGLCodeFENNORIX()
        {
            return Db.Query<TDSRate>("SELECT ID AS BGLCodeID, Code AS BGLCode FROM BGLCode ORDER BY Code");
        }

        /// <summary>The sections that deductions use.</summary>
        public List<TDSRate> GetTaxSectionUsed()
        {
            return Db.Query<TDSRate>(
                "SELECT DISTINCT s.ID AS SectionID, s.Name AS SectionName FROM Section s JOIN Deduction d ON d.SectionID = s.ID ORDER BY s.Name");
        }
    }

    public class DeductionFacade
    {
        public DataTable GetCountries()
        {
            return Db.Query("SELECT COUNTRYNAME, COUNTRYCODE FROM Country ORDER BY COUNTRYNAME");
        }

        /// <summary>The Form 24Q deductions of a month that were (manual = 1) or were not entered by hand.</summary>
        public DataSet GetDeductionDetailManualEntered(int month, int manual)
        {
            return Db.AsDataSet(Db.Query(
                "SELECT b.Code AS BranchCode, d.AccountNo, d.CustomerName, d.PAN, s.Name AS Section, " +
                "strftime('%d/%m/%Y', d.DeductionDate) AS DeductionDate, printf('%.2f', d.AmountPaid) AS AmountPaid, " +
                "printf('%.2f', d.TDSRate) AS TDSRate, printf('%.2f', d.TDSAmount) AS TDSAmount " +
                "FROM Deduction d JOIN Branch b ON b.ID = d.BranchID LEFT JOIN Section s ON s.ID = d.SectionID " +
                "WHERE d.FormID = 1 AND d.IsManual = @p1 AND " + Sql.InMonth("d.DeductionDate") + " ORDER BY d.DeductionDate, d.ID",
                Db.MonthStart(month), manual));
        }
    }

    public class TextImportFacade
    {
        /// <summary>Form 3CD clause 34(a) (1): TDS by TAN and section; 34(b) (2): the statements filed.</summary>
        public DataSet GetForm3CDData(int clause)
        {
            if (clause == 1)
                return Db.AsDataSet(Db.Query(
                    "SELECT b.TAN, s.Name AS Section, printf('%.2f', SUM(d.AmountPaid)) AS AmountPaid, printf('%.2f', SUM(d.TDSAmount)) AS TDSDeducted, " +
                    "printf('%.2f', SUM(CASE WHEN d.ChallanID IS NULL THEN 0 ELSE d.TDSAmount END)) AS TDSRemitted " +
                    "FROM Deduction d JOIN Branch b ON b.ID = d.BranchID LEFT JOIN Section s ON s.ID = d.SectionID " +
                    "GROUP BY b.TAN, s.Name ORDER BY b.TAN, s.Name"));
            return Db.AsDataSet(Db.Query(
                "SELECT b.TAN, " + string.Format(Sql.FormName, "e.FormID") + " AS Form, e.Quarter, " +
                "strftime('%d/%m/%Y', e.FiledDate) AS FiledDate, e.AckNo FROM EReturn e JOIN Branch b ON b.ID = e.BranchID " +
                "ORDER BY b.TAN, e.FormID, e.Quarter"));
        }

        /// <summary>Every branch as "code-name", separated by commas.</summary>
        public string GetBranchCodes()
        {
            return string.Join(",", Db.Lines("SELECT Code || '-' || Name FROM Branch ORDER BY Code"));
        }
    }

    public class MISReportFacade
    {
        /// <summary>Each branch's TDS deducted in a month and not yet remitted.</summary>
        public DataSet GetRequiredAmountForReport(int month)
        {
            return Db.AsDataSet(Db.Query(
                "SELECT b.Code AS BranchCode, b.Name AS BranchName, printf('%.2f', SUM(d.TDSAmount)) AS RequiredAmount " +
                "FROM Deduction d JOIN Branch b ON b.ID = d.BranchID " +
                "WHERE d.ChallanID IS NULL AND " + Sql.InMonth("d.DeductionDate") + " GROUP BY b.Code, b.Name ORDER BY b.Code",
                Db.MonthStart(month)));
        }
    }

    public class DeductorFacade
    {
        public DataTable GetDeductorTANForCSI()
        {
            return Db.Query("SELECT DISTINCT TAN FROM Branch WHERE ifnull(TAN, '') <> '' ORDER BY TAN");
        }

        public DataTable GetDeductorContactDetails()
        {
            return Db.Query("SELECT DISTINCT TAN AS TANLIST FROM Branch WHERE ifnull(TAN, '') <> '' ORDER BY TAN");
        }
    }

    public class DeducteeFacade
    {
        /// <summary>The PANs of the non-salary deductions (Form 16A) of a quarter of the financial year.</summary>
        public DataTable GetPanListForForm16Generation(int quarter)
        {
            return Db.Query(
                "SELECT DISTINCT d.PAN AS PANLIST FROM Deduction d WHERE d.FormID <> 1 AND ifnull(d.PAN, '') <> '' " +
                "AND date(d.DeductionDate) >= date(@p0) AND date(d.DeductionDate) < date(@p0, '+1 year') AND " + Db.Quarter + " = @p1 " +
                "ORDER BY d.PAN", Db.YearStart(), quarter);
        }
    }

    public class AcknowledgementFacade
    {
        /// <summary>Code, ID, form, quarter and TAN of the branches with a valid e-return; 0 or "ALL" leaves a filter out.</summary>
        public DataTable GetBranchesWithValidEreturn(string branchCode, int formId, int quarter)
        {
            return Db.Query(
                "SELECT DISTINCT b.Code, b.ID, e.FormID, e.Quarter, b.TAN FROM EReturn e JOIN Branch b ON b.ID = e.BranchID " +
                "WHERE e.IsValid = 1 AND (@p0 = 'ALL' OR b.Code = @p0) AND (@p1 = 0 OR e.FormID = @p1) AND (@p2 = 0 OR e.Quarter = @p2) " +
                "ORDER BY b.Code, e.FormID, e.Quarter", branchCode, formId, quarter);
        }

        public DataTable GetLatestAckno(int branchId, int formId, int quarter)
        {
            return Db.Query(
                "SELECT AckNo FROM EReturn WHERE BranchID = @p0 AND FormID = @p1 AND Quarter = @p2 AND IsValid = 1 " +
                "ORDER BY FiledDate DESC, ID DESC LIMIT 1", branchId, formId, quarter);
        }
    }

    public class EReturnFacade
    {
        /// <summary>
        /// Table 0: the challans of a branch's e-return with the branch's TRACES login and a random
        /// key for each row; table 1: its three largest deductees (PAN, TDS).
        /// </summary>
        public DataSet GetTraceValidationData(int branchId, int formId, int quarter)
        {
            const string ofReturn = "JOIN EReturn e ON e.ID = c.EReturnID WHERE e.BranchID = @p0 AND e.FormID = @p1 AND e.Quarter = @p2 ";
            return Db.AsDataSet(
                Db.Query(
                    "SELECT c.BSRCode AS BSRCODE, c.PaidDate AS CHALLANPAIDDATE, c.SerialNo AS SERIALNO, c.Amount AS CHALLANTOTAL, " +
                    "c.EReturnID AS CHALLANERETURNID, b.TRACESACNAME, b.TRACESACPWD, lower(hex(randomblob(2))) AS RVAL " +
                    "FROM Challan c JOIN Branch b ON b.ID = c.BranchID " + ofReturn + "ORDER BY c.PaidDate, c.ID",
                    branchId, formId, quarter),
                Db.Query(
                    "SELECT d.PAN, printf('%.2f', SUM(d.TDSAmount)) AS TotalDeducted FROM Deduction d JOIN Challan c ON c.ID = d.ChallanID " +
                    ofReturn + "GROUP BY d.PAN ORDER BY SUM(d.TDSAmount) DESC LIMIT 3",
                    branchId, formId, quarter));
        }
    }

    public class CompanyFacade
    {
        public DataTable GETCOMPANYBRANCHESFORTRACES()
        {
            return Db.Query("SELECT ID, Code AS BranchCode FROM Branch ORDER BY Code");
        }

        /// <summary>Stores each imported login on the branch with its code; false when none was stored.</summary>
        public bool SaveTracesDetailsInCompany(DataTable imported, DataTable branches)
        {
            int stored = 0;
            foreach (DataRow login in imported.Rows)
            {
                var branch = branches.AsEnumerable().FirstOrDefault(b => Convert.ToString(b["BranchCode"]) == Convert.ToString(login["BranchCode"]).Trim());
                if (branch != null)
                    stored += Db.Execute("UPDATE Branch SET TRACESACNAME = @p0, TRACESACPWD = @p1 WHERE ID = @p2",
                        login["TRACESACNAME"], login["TRACESACPWD"], branch["ID"]);
            }
            return stored > 0;
        }
    }
}
